/* Stand-in for in_mp3_wrapper.dll, the native tag reader that WinampDLLWrapper calls: it hands
   on to TagLib's C binding. Each answer is a malloc'd copy, which Mono frees. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <taglib/tag_c.h>

int isDLLUsable(void)
{
    return 1;
}

char *getMP3Info(const char *filename, const char *key)
{
    char number[32] = "";
    char *text = NULL;
    char *result;
    char *path = strdup(filename);
    char *c;
    TagLib_File *file;

    /* A Windows path's backslashes are this system's slashes. */
    for (c = path; *c != '\0'; c++)
        if (*c == '\\')
            *c = '/';
    taglib_set_strings_unicode(1);
    taglib_set_string_management_enabled(0);
    file = taglib_file_new(path);
    free(path);
    if (file != NULL && taglib_file_is_valid(file))
    {
        TagLib_Tag *tag = taglib_file_tag(file);
        const TagLib_AudioProperties *props = taglib_file_audioproperties(file);

        if (strcmp(key, "Title") == 0)
            text = taglib_tag_title(tag);
        else if (strcmp(key, "Artist") == 0)
            text = taglib_tag_artist(tag);
        else if (strcmp(key, "Album") == 0)
            text = taglib_tag_album(tag);
        else if (strcmp(key, "Genre") == 0)
            text = taglib_tag_genre(tag);
        else if (strcmp(key, "Track") == 0 && taglib_tag_track(tag) > 0)
            sprintf(number, "%u", taglib_tag_track(tag));
        else if (strcmp(key, "Year") == 0 && taglib_tag_year(tag) > 0)
            sprintf(number, "%u", taglib_tag_year(tag));
        else if (strcmp(key, "Length") == 0 && props != NULL)
            sprintf(number, "%d", taglib_audioproperties_length(props) * 1000);
        else if (strcmp(key, "Bitrate") == 0 && props != NULL)
            sprintf(number, "%d", taglib_audioproperties_bitrate(props));
    }
    result = strdup(text != NULL ? text : number);
    if (text != NULL)
        taglib_free(text);
    if (file != NULL)
        taglib_file_free(file);
    return result;
}
