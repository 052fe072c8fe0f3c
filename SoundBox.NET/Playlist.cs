/*
 * Holds a playlist's id, title, song list, folder path, modification time and cover flag, and
 * orders playlists by title by default. Two comparers give other orders: one reads each playlist
 * folder's creation time from disk, and the other compares only the in-memory LastModified values.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace SoundBox.NET
{
    public class Playlist : IComparable<Playlist>
    {
        // Fields
        private string _title;
        private List<Song> _songs;
        private string _directory;
        private DateTime _lastModified;
        private bool _hasCoverImage;
        private int _id;

        // Constructors
        public Playlist()
        {
            // Songs starts as an empty list, so a new playlist can be enumerated at once, though
            // the setter can still replace it.
            _songs = new List<Song>();
        }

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

        public List<Song> Songs
        {
            get
            {
                return _songs;
            }
            set
            {
                _songs = value;
            }
        }

        public string Directory
        {
            get
            {
                return _directory;
            }
            set
            {
                _directory = value;
            }
        }

        public DateTime LastModified
        {
            get
            {
                return _lastModified;
            }
            set
            {
                _lastModified = value;
            }
        }

        public bool HasCoverImage
        {
            get
            {
                return _hasCoverImage;
            }
            set
            {
                _hasCoverImage = value;
            }
        }

        public int CompareTo(Playlist other)
        {
            // Ordinary string comparison; a null Title on this instance throws, while a null title
            // on the other makes this one sort after it.
            return Title.CompareTo(other.Title);
        }
    }

    public class SortByCreatedDate : IComparer<Playlist>
    {
        #region IComparer<Playlist> Members

        public int Compare(Playlist x, Playlist y)
        {
            // Directory here is System.IO.Directory, not the playlist property. Every comparison
            // queries the file system twice, so sorting many playlists repeats this often.
            DateTime dateX = Directory.GetCreationTime(x.Directory);
            DateTime dateY = Directory.GetCreationTime(y.Directory);

            return dateX.CompareTo(dateY);
        }

        #endregion
    }

    public class SortByModifiedDate : IComparer<Playlist>
    {
        #region IComparer<Playlist> Members

        public int Compare(Playlist x, Playlist y)
        {
            // Uses the stored value, not the folder timestamp, so an unset date is
            // DateTime.MinValue and sorts first.
            return x.LastModified.CompareTo(y.LastModified);
        }

        #endregion
    }
}
