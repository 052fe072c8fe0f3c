/*
 * Tests the library side of the shared player. A refresh over the folders that Harness.MakeLibrary
 * writes makes a playlist for each folder, and the tests then check the status text, the refresh
 * summaries, sorting, search, playlist lookup and time formatting. Each test refreshes first, so
 * it doesn't depend on what an earlier test left in the library. The tests also require that each
 * song and playlist sits at the list index equal to its Id.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class LibraryTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;

        [Fact]
        public void FullRefreshMakesAPlaylistOfEachFolderWithItsTaggedSongs()
        {
            string info = Harness.Refresh(Harness.MakeLibrary(), false);

            Assert.Equal("3 playlists, 6 songs", player.GetStatusString());
            Assert.Contains("New: Blue\r\n", info);
            Playlist blue = player.Playlists.Single(p => p.Title == "Blue");
            Assert.Equal(new[] { "Morning", "Noon", "Night" }, blue.Songs.Select(s => s.Title));
            Assert.Equal(new[] { 2, 1, 2 }, blue.Songs.Select(s => s.Length));
            // DisplayText joins artist and title with " - ".
            Assert.Equal("The Blues - Noon", blue.Songs[1].DisplayText);
            Assert.Equal("The Blues", blue.Songs[1].Artist);
        }

        [Fact]
        public void UpdateRefreshReportsNewUpdatedAndRemovedFoldersAndKeepsIdsInStep()
        {
            string root = Harness.MakeLibrary();
            Harness.Refresh(root, false);
            Directory.Delete(Path.Combine(root, "Green"), true);
            Harness.Mp3(Path.Combine(root, "Red", "03 Spark.mp3"), "Spark", "Red Band", 3);
            Harness.Mp3(Path.Combine(root, "Yellow", "01 Sun.mp3"), "Sun", "Yellows", 1);

            // The true flag asks for an update refresh instead of a full one. Its summary lists
            // Removed, then Updated, then New, each line ending in "\r\n". Songs go from 6 to 6 -
            // 1 (Green) + 1 (Spark) + 1 (Sun) = 7.
            string info = Harness.Refresh(root, true);

            Assert.Equal("Removed: Green\r\nUpdated: Red\r\nNew: Yellow\r\n", info);
            Assert.Equal("3 playlists, 7 songs", player.GetStatusString());
            Assert.Equal(3, player.Playlists.Single(p => p.Title == "Red").Songs.Count);
            // After the removal, Ids must be renumbered so that each song sits at the index equal
            // to its Id.
            Assert.All(player.Songs, s => Assert.Same(s, player.Songs[s.Id]));
            Assert.All(player.Playlists, p => Assert.Same(p, player.Playlists[p.Id]));
            // A second update with nothing changed on disk reports nothing.
            Assert.Equal("", Harness.Refresh(root, true));
        }

        [Fact]
        public void SortingOrdersPlaylistsByTitleOrByDateCreated()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);

            // Title sorts alphabetically; Date gives Blue, Red, Green, the creation order the test
            // expects for the folders.
            player.SortPlaylists(DirectXMediaPlayer.SortType.Title);
            Assert.Equal(new[] { "Blue", "Green", "Red" }, player.Playlists.Select(p => p.Title));
            player.SortPlaylists(DirectXMediaPlayer.SortType.Date);
            Assert.Equal(new[] { "Blue", "Red", "Green" }, player.Playlists.Select(p => p.Title));
            // Sorting must renumber Ids to match the new order.
            Assert.All(player.Playlists, p => Assert.Same(p, player.Playlists[p.Id]));
        }

        [Fact]
        public void SearchIgnoresCaseAndAnEmptyTermFindsEverything()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);

            // "BLUES" matches the artist "The Blues" regardless of case; result order isn't fixed,
            // hence OrderBy.
            Assert.Equal(new[] { "Morning", "Night", "Noon" }, player.SearchSongList("BLUES").Select(s => s.Title).OrderBy(t => t));
            Assert.Equal(6, player.SearchSongList("").Count);
            Assert.Empty(player.SearchSongList("jazz"));
            // "re" matches Green and Red but not Blue.
            Assert.Equal(new[] { "Green", "Red" }, player.SearchPlaylists("re").Select(p => p.Title).OrderBy(t => t));
            Assert.Equal(3, player.SearchPlaylists("").Count);
        }

        [Fact]
        public void APlaylistIsFoundForItsSongsOnly()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            Song noon = player.Songs.Single(s => s.Title == "Noon");

            Assert.Equal("Blue", player.GetPlaylistContainingSong(noon).Title);
            Assert.Null(player.GetPlaylistContainingSong(new Song { Filename = "/elsewhere/a.mp3" }));
        }

        [Fact]
        public void SecondsShowAsMinutesAndSecondsWithinTheHour()
        {
            Assert.Equal("00:00", DirectXMediaPlayer.SecondsToMinsSecs(0));
            Assert.Equal("01:15", DirectXMediaPlayer.SecondsToMinsSecs(75));
            // 3725 seconds is 1 hour, 2 minutes and 5 seconds; only the minutes and seconds within
            // the hour are shown, giving "02:05".
            Assert.Equal("02:05", DirectXMediaPlayer.SecondsToMinsSecs(3725));
        }
    }
}
