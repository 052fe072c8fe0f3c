namespace SoundBox.NET
{
    /// <summary>
    /// A song record holding tag data and the file it came from; no field is checked, so any may
    /// stay null or zero.
    /// </summary>
    public class Song
    {
        // Fields

        private string _title;
        private string _artist;
        private string _displayText;

        private string _filename;
        private int _length;
        private int _bitrate;
        private int _id;

        // Constructors
        public Song()
        {
        }

        /// <summary>
        /// Copies each field through its property, so the new Song shares no state beyond the
        /// immutable strings.
        /// </summary>
        public Song(Song toCopy)
        {
            Title = toCopy.Title;
            Artist = toCopy.Artist;
            Filename = toCopy.Filename;
            Length = toCopy.Length;
            Bitrate = toCopy.Bitrate;
            Id = toCopy.Id;
            DisplayText = toCopy.DisplayText;
        }

        /// <summary>
        /// Gets or Sets the song's id
        /// </summary>
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or Sets the song's title
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        /// <summary>
        /// Gets or Sets the song's artist
        /// </summary>
        public string Artist
        {
            get
            {
                return _artist;
            }
            set
            {
                _artist = value;
            }
        }

        /// <summary>
        /// Text shown for the song; it is stored separately and never built from Title or Artist
        /// here.
        /// </summary>
        public string DisplayText
        {
            get
            {
                return _displayText;
            }
            set
            {
                _displayText = value;
            }
        }

        /// <summary>
        /// Gets or Sets the song's filename
        /// </summary>
        public string Filename
        {
            get
            {
                return _filename;
            }
            set
            {
                _filename = value;
            }
        }

        /// <summary>
        /// Gets or Sets the song's length in seconds
        /// </summary>
        public int Length
        {
            get
            {
                return _length;
            }
            set
            {
                _length = value;
            }
        }

        /// <summary>
        /// Gets or Sets the song's bitrate in bits per second
        /// </summary>
        public int Bitrate
        {
            get
            {
                return _bitrate;
            }
            set
            {
                _bitrate = value;
            }
        }
    }
}
