/*
 * Keeps a titled position, in seconds, inside one song file and replays it through the single
 * shared player. Play finds the song by exact filename in the player's library, starts it, then
 * seeks; if no library song has that filename, nothing happens.
 */
namespace SoundBox.NET
{
    public class Bookmark
    {
        private string _filename;
        private int _position;
        private string _title;

        public Bookmark()
        {

        }

        public Bookmark(string title, string filename, int position)
        {
            _title = title;
            _filename = filename;
            _position = position;
        }

        public string Filename
        {
            get { return _filename; }
            set { _filename = value; }
        }

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public string Title
        {
            get { return _title;  }
            set { _title = value; }
        }

        

        public void Play()
        {
            DirectXMediaPlayer dxPlayer = DirectXMediaPlayer.GetInstance();
            Song s = dxPlayer.GetSongByFilename(_filename);
            if (s != null)
            {
                dxPlayer.Play(s);
                // The seek must come after Play, because Play stops and reopens the file, which
                // would discard a position set earlier.
                dxPlayer.CurrentTrackPosition = this._position;
            }
        }


    }
}
