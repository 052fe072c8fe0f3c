/*
 * Tests playback through the shared player without listening to audio. Harness.Started records
 * songs as they start and Harness.LastStarted gives the latest, so the tests wait on those. Play
 * starts a look-ahead thread, _cacheNextSongThread, that chooses and prepares the next song, and
 * tests join it before PlayNextSong so the choice is ready. Tests that switch to Sequential or
 * turn on caching put back Random and stop playback at the end, because the player is shared with
 * every other test.
 */
using System.IO;
using System.Linq;
using SoundBox.NET.Plugins;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class PlayingTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;

        private Song Play(string title)
        {
            // Single throws unless exactly one song has this title.
            Song song = player.Songs.Single(s => s.Title == title);
            player.Play(song);
            // Waits until the harness has seen this song start, not just until Play returns.
            Assert.True(Harness.WaitFor(() => Harness.LastStarted() != null && Harness.LastStarted().Title == title));
            return song;
        }

        /// <summary>
        /// Lets the look-ahead that Play starts choose the next song.
        /// </summary>
        private void LookAhead()
        {
            ((System.Threading.Thread)Harness.Field(player, "_cacheNextSongThread")).Join();
        }

        [Fact]
        public void APlaylistPlaysItsSongsInOrderThenGoesRandom()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            // Started is locked because playback adds to it; clearing it lets Take(3) see only
            // this playlist's songs.
            lock (Harness.Started) Harness.Started.Clear();

            player.PlayPlaylist(player.Playlists.Single(p => p.Title == "Blue"));

            // A fourth start is awaited so that, once Blue's three songs are done, the mode can be
            // checked as back to Random.
            Assert.True(Harness.WaitFor(() => Harness.Started.Count >= 4, 15000));
            Assert.Equal(new[] { "Morning", "Noon", "Night" }, Harness.Started.Take(3).Select(s => s.Title));
            Assert.Equal(DirectXMediaPlayer.PlayMode.Random, player.Mode);
            player.Stop();
        }

        [Fact]
        public void OrderedModePlaysTheNextSongInLibraryOrderAndWraps()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            player.Mode = DirectXMediaPlayer.PlayMode.Sequential;

            // Sequential order steps from Songs[1] to Songs[2], and from the last song it wraps to
            // Songs[0].
            player.Play(player.Songs[1]);
            LookAhead();
            player.PlayNextSong();
            Assert.Same(player.Songs[2], player.CurrentSong);
            player.Play(player.Songs.Last());
            LookAhead();
            player.PlayNextSong();
            Assert.Same(player.Songs[0], player.CurrentSong);

            player.Mode = DirectXMediaPlayer.PlayMode.Random;
            player.Stop();
        }

        [Fact]
        public void TransportPausesResumesSeeksStopsAndGoesBack()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            Play("Morning");
            Song night = Play("Night");

            // Pause toggles: the first call pauses, the second resumes, and the third pauses again
            // so the seek to position 1 happens while paused.
            player.Pause();
            Assert.Equal(DirectXMediaPlayer.PlayerState.Paused, player.GetCurrentState());
            player.Pause();
            Assert.Equal(DirectXMediaPlayer.PlayerState.Running, player.GetCurrentState());
            player.Pause();
            player.CurrentTrackPosition = 1;
            Assert.Equal(1, player.CurrentTrackPosition);
            player.Resume();
            Assert.Equal(DirectXMediaPlayer.PlayerState.Running, player.GetCurrentState());
            // Stop resets the position to 0.
            player.Stop();
            Assert.Equal(DirectXMediaPlayer.PlayerState.Stopped, player.GetCurrentState());
            Assert.Equal(0, player.CurrentTrackPosition);

            // Previous goes back to Morning, the song played before Night.
            player.PlayPreviousSong();
            Assert.Equal("Morning", player.CurrentSong.Title);
            player.Stop();
        }

        [Fact]
        public void AMissingFileIsSkippedForTheNextSongAndPreviousGoesToTheSongBeforeIt()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            player.Mode = DirectXMediaPlayer.PlayMode.Sequential;
            player.Play(player.Songs[0]);
            LookAhead();
            Song noon = player.Songs[1];
            File.Delete(noon.Filename);

            // Play returns false for the deleted file and moves on to the following song in order,
            // Songs[2]; Previous then skips the missing song and returns to Songs[0].
            Assert.False(player.Play(noon));
            Assert.Same(player.Songs[2], player.CurrentSong);
            player.PlayPreviousSong();
            Assert.Same(player.Songs[0], player.CurrentSong);
            player.Mode = DirectXMediaPlayer.PlayMode.Random;
            player.Stop();
        }

        [Fact]
        public void ANetworkSongIsCopiedIntoTheCacheBeforeItPlaysAndTheNextOneInTheBackground()
        {
            // Under MONO_IOMAP a \\server\share path is the folder /server/share.
            Harness.Refresh(Harness.MakeLibrary(), false);
            Harness.Mp3(Path.Combine(Harness.Work, "share", "a.mp3"), "Far", "Away", 1);
            Harness.Mp3(Path.Combine(Harness.Work, "share", "b.mp3"), "Further", "Away", 2);
            // A leading backslash plus Work with slashes turned round gives a double backslash;
            // for example a Work of /tmp/w gives \\tmp\w\share\.
            string share = @"\" + Harness.Work.Replace('/', '\\') + @"\share\";
            player.CacheFolder = Path.Combine(Harness.Work, "cache");
            player.CacheNetworkFiles = true;
            Song far = new Song { Filename = share + "a.mp3", Title = "Far" };
            Song further = new Song { Filename = share + "b.mp3", Title = "Further" };
            player.AddSongToLibrary(ref far);
            player.AddSongToLibrary(ref further);
            player.Mode = DirectXMediaPlayer.PlayMode.Sequential;

            player.Play(far);
            LookAhead();

            // The started file must be the cached copy under CacheFolder, ending in the share's
            // path. The look-ahead has also copied b.mp3 beside it.
            string cached = Harness.LastStarted().Filename;
            Assert.StartsWith(player.CacheFolder, cached);
            Assert.EndsWith(@"\share\a.mp3", cached);
            Assert.True(File.Exists(cached));
            Assert.True(File.Exists(cached.Replace("a.mp3", "b.mp3")));
            // A path that isn't on a share is returned unchanged.
            Assert.Equal("plain.mp3", player.CacheNetworkFile("plain.mp3"));
            File.Delete(cached);
            Directory.Delete(Path.Combine(Harness.Work, "share"), true);
            // With both the share and the cached copy gone, caching gives "".
            Assert.Equal("", player.CacheNetworkFile(far.Filename));

            // The share can no longer be reached: the look-ahead passes over its songs, and finds
            // no next song when there is nothing else.
            Directory.Delete(player.CacheFolder, true);
            // With 8 songs, Songs[5] is the last folder song; the two share songs after it can't
            // be reached, so the look-ahead must pass over them and wrap round to Songs[0] within
            // 10 seconds.
            player.Play(player.Songs[5]);
            Assert.True(((System.Threading.Thread)Harness.Field(player, "_cacheNextSongThread")).Join(10000));
            player.PlayNextSong();
            Assert.Same(player.Songs[0], player.CurrentSong);
            // Refreshing an empty folder leaves only the two unreachable songs, so Play fails and
            // the look-ahead must still end.
            Harness.Refresh(Directory.CreateDirectory(Path.Combine(Harness.Work, "empty")).FullName, false);
            player.AddSongToLibrary(ref far);
            player.AddSongToLibrary(ref further);
            Assert.False(player.Play(far));
            Assert.True(((System.Threading.Thread)Harness.Field(player, "_cacheNextSongThread")).Join(10000));
            player.CacheNetworkFiles = false;
            player.Mode = DirectXMediaPlayer.PlayMode.Random;
            player.Stop();
        }

        [Fact]
        public void PluginSettingsKeepTheLastValueAndReadUnknownNamesAsEmpty()
        {
            // Setting the same name twice keeps the last value, and an unknown name reads as "".
            PluginSettings settings = new PluginSettings();
            settings["Hour"] = "7";
            settings["Hour"] = "8";

            Assert.Equal("8", settings["Hour"]);
            Assert.Equal("", settings["Nothing"]);
        }

        [Fact]
        public void TheRotatorWrapsRoundAndTellsOfEachChange()
        {
            ChoiceRotater rotater = new ChoiceRotater();
            rotater.SetChoices(new System.Collections.Generic.List<string> { "Random", "Album", "Ordered" });
            int changes = 0;
            rotater.ChoiceChanged += () => changes++;
            // The private click handler is called directly with a null sender and null arguments.
            var click = typeof(ChoiceRotater).GetMethod("linkLabel_LinkClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // Starting from Random, two clicks reach Ordered and a third wraps back to Random;
            // each click raises ChoiceChanged, so changes counts 3.
            click.Invoke(rotater, new object[] { null, null });
            click.Invoke(rotater, new object[] { null, null });
            Assert.Equal("Ordered", rotater.SelectedChoice);
            click.Invoke(rotater, new object[] { null, null });
            Assert.Equal("Random", rotater.SelectedChoice);
            Assert.Equal(3, changes);
        }
    }
}
