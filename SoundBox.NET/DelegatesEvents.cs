/*
 * Callback signatures for the player's events. Refresh handlers run on the worker thread the
 * refresh starts, and the position tick runs on the timer thread, not on the caller's thread.
 */
namespace SoundBox.NET
{
    //Delegates for various events

    public delegate void LibraryRefreshBeginHandler(int nbrPlaylists);
    public delegate void LibraryRefreshCompletedHandler(string info);
    public delegate void LibraryRefreshProgressHandler(string currentPlaylist);

    public delegate void PlaylistAddedHandler(Playlist newPlaylist);
    public delegate void PlaylistRemovedHandler(Playlist removedPlaylist);
    public delegate void PlaylistStartedHandler();

    public delegate void SongStartedHandler(Song song);

    /// <summary>
    /// newText is newPosition as mm:ss; for example, 125 seconds gives 02:05.
    /// </summary>
    public delegate void TrackPositionChangedHandler(int newPosition, string newText);

    public delegate void ChoiceChangedHandler();

}
