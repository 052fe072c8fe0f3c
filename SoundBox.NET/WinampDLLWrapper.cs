using System;
using System.Runtime.InteropServices;

namespace SoundBox.NET
{   
    /// <summary>
    /// Reads MP3 tags through a native helper; call SetFileName before any getter.
    /// </summary>
    class WinampDLLWrapper
    {
        [DllImport("in_mp3_wrapper.dll")]
        private static extern bool isDLLUsable();
        [DllImport("in_mp3_wrapper.dll")]
        private static extern string getMP3Info(string filename, string metadata);

        private string _filename;

        public void SetFileName(string filename)
        {
            _filename = filename;
        }

        /// <summary>
        /// A missing or unloadable helper surfaces as an exception on first call, reported here as
        /// unusable.
        /// </summary>
        public bool IsWrapperUsable()
        {
            bool success = false;

            try
            {
                success = isDLLUsable();
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Keys shorter than 150 characters are padded with NUL characters; longer keys pass
        /// through unchanged.
        /// </summary>
        private string GetMetaData(string metadata)
        {
            // The metadata functions require that the metadata string be padded
            // to 150 chars. This pads it and requests the metadata of the
            // specified file.
            if (metadata.Length < 150)
                metadata += new String('\0', 150 - metadata.Length);

            return getMP3Info(_filename, metadata);
        }


        public string GetTitle()
        {
            return GetMetaData("Title");
        }

        public string GetArtist()
        {
            return GetMetaData("Artist");
        }

        public string GetAlbum()
        {
            return GetMetaData("Album");
        }

        public string GetTrack()
        {
            string track = GetMetaData("Track");

            // A value like "3/12" becomes "3".
            if (track.Contains("/"))
            {
                track = track.Substring(0, track.IndexOf("/")); // eliminate total track number
            }

            if (track == "")
            {
                track = "0";
            }

            return track;
        }

        public int GetLength()
        {

            string length = GetMetaData("Length");
            int result;

            if (length == "")
            {
                result = 0;
            }
            else
            {
                // Integer division drops the fraction, e.g. "215999" ms becomes 215.
                result = int.Parse(length) / 1000; // length in ms
            }
            // An empty length gives 0.
            return result; // return the length in seconds
        }

        public int GetBitrate()
        {
            // An empty value gives 0, as an empty length does; a non-numeric one makes int.Parse throw.
            string bitrate = GetMetaData("Bitrate");
            return bitrate == "" ? 0 : int.Parse(bitrate);
        }

        public string GetGenre()
        {
            return GetMetaData("Genre");
        }

        public string GetYear()
        {
            return GetMetaData("Year");
        }

    }
}
