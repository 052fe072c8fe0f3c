/*
 * Reads tag and stream details for one MP3 through a WinampDLLWrapper into public fields. LoadInfo
 * must run before the fields are read: it hands the filename to the wrapper, then copies each
 * value, and takes Filesize from the file system. Each call overwrites every field, so one
 * instance can be reused.
 */
using System.IO;


namespace SoundBox.NET
{
    public class MP3File
    {
        
        #region WinAmp MP3 Wrapper
       
        WinampDLLWrapper mp3Info;

        #endregion

        #region Public Properties

        public string Artist;
        public string Title;
        public string Album;
        public int Bitrate;
        public int Length;
        public long Filesize;
        public string TrackNbr;

        #endregion
        
        #region Constructor/d'tor
        public MP3File()
        {
            mp3Info = new WinampDLLWrapper();
        }
        #endregion

        /// <summary>
        /// Load the MP3 file
        /// </summary>
        /// <param name="filename">Filename of MP3 file</param>
        public void LoadInfo(string filename)
        {
            mp3Info.SetFileName(filename);
            Artist = mp3Info.GetArtist();
            Title = mp3Info.GetTitle();
            Album = mp3Info.GetAlbum();
            Bitrate = mp3Info.GetBitrate();
            Length = mp3Info.GetLength();
            Filesize = new FileInfo(filename).Length;
            TrackNbr = mp3Info.GetTrack();

            //Can't allow empty titles, fall back to the filename
            if (Title == "")
            {
                // Because of this fallback, the song builder in the player sees a non-empty Title
                // and forms DisplayText as Artist, " - ", then the file name, such as
                // "track01.mp3".
                Title = new FileInfo(filename).Name;
            }
        }
    }
}
