/*
 * Tests the Bluetooth plug-in over Harness.Phone, a pseudo-terminal that plays the phone. Answer
 * sends the phone's side of the protocol and returns the plug-in's next line with the expected
 * prefix: *EAAI opens the root menu, *EAMI: n chooses item n, and *EAII returns typed text. Most
 * tests start from a fresh library made with Harness.Refresh and check the player's state after
 * each choice. Others create new plug-in instances on a port that doesn't exist and read private
 * fields by reflection. The nested Device class reaches a device's menu commands and its
 * availability check without any port.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using BluetoothDevice;
using SoundBox.NET.Plugins;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class BluetoothTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;
        private readonly Phone phone = Harness.Phone;

        /// <summary>
        /// xUnit builds a new instance for each test, so this wait runs before every test, and a
        /// failure lists every line the phone has received.
        /// </summary>
        public BluetoothTests()
        {
            // A phone missed at the start is found again at the reconnect interval (a minute).
            Assert.True(Harness.WaitFor(() => phone.All.Contains("AT*EAM=\"Radiobox\""), 70000), string.Join("|", phone.All));
        }

        /// <summary>
        /// The seven root items in order: *EAMI: 1 is Now Playing, 2 Play Next, 4 Pause, 5 Search,
        /// 6 Bookmarks and 7 Options.
        /// </summary>
        private const string RootMenu = "AT*EASM=\"RadioBox\",1,1,7,\"Now Playing\",\"Play Next\",\"Play Previous\",\"Pause\",\"Search\",\"Bookmarks\",\"Options\",1";

        [Fact]
        public void ThePluginGreetsThePhoneWhenItAnswers()
        {
            List<string> lines = phone.All.ToList();
            // All keeps the lines in the order they arrived, so their indexes give the order the
            // plug-in sent them.
            Assert.True(lines.IndexOf("AT") < lines.IndexOf("ATE0"));
            Assert.True(lines.IndexOf("ATE0") < lines.IndexOf("AT*EAM=\"Radiobox\""));
        }

        [Fact]
        public void TheRootMenuAndItsChoicesReachThePlayer()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            // Clearing the private current song makes Now Playing report that nothing plays,
            // whatever earlier tests left.
            typeof(DirectXMediaPlayer).GetField("_currentSong", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player, null);
            int started = Harness.Started.Count;

            Assert.Equal(RootMenu, phone.Answer("*EAAI"));
            Assert.Equal("AT*EAID=1,2,\"Nothing is playing\",20", phone.Answer("*EAMI: 1", "AT*EAID"));
            // Play Next starts one song, counted through Started, and the root menu comes back
            // with its second field changed from 1 to 2, the item just chosen.
            Assert.StartsWith("AT*EASM=\"RadioBox\",1,2,7,", phone.Answer("*EAMI: 2"));
            Assert.Equal(started + 1, Harness.Started.Count);
            Song song = player.CurrentSong;

            string nowPlaying = phone.Answer("*EAMI: 1", "AT*EAID");
            // The songs last 1 or 2 s, so the position reads 00:0 followed by one digit, and the
            // song's length follows after a slash.
            Assert.StartsWith("AT*EAID=1,2,\"" + song.DisplayText + " (00:0", nowPlaying);
            Assert.EndsWith("/" + DirectXMediaPlayer.SecondsToMinsSecs(song.Length) + ")\",20", nowPlaying);

            Assert.StartsWith("AT*EASM=\"RadioBox\",1,4,7,", phone.Answer("*EAMI: 4"));
            Assert.Equal(DirectXMediaPlayer.PlayerState.Paused, player.GetCurrentState());
            player.Stop();
        }

        [Fact]
        public void ASearchListsPlaylistsThenTheirSongsAndPlaysThem()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            phone.Answer("*EAAI");

            // Search opens an input box, AT*EAID=11, and the phone answers it with the typed text
            // in *EAII.
            Assert.Equal("AT*EAID=11,2,\"Search\",\"\",50", phone.Answer("*EAMI: 5", "AT*EAID"));
            Thread.Sleep(500); // a person types after the input box shows
            // BLU finds Blue although the case differs, and no other playlist of the library.
            Assert.Equal("AT*EASM=\"Results\",3,1,1,\"Blue\",1", phone.Answer("*EAII: 1,\"BLU\""));
            // A chosen playlist lists <Play All> and then its songs by track, so item 3 plays Noon
            // and item 1 plays the playlist from Morning.
            Assert.Equal("AT*EASM=\"Results\",3,1,4,\"<Play All>\",\"Morning\",\"Noon\",\"Night\",1", phone.Answer("*EAMI: 1"));
            phone.Answer("*EAMI: 3");
            Assert.Equal("Noon", player.CurrentSong.Title);
            phone.Answer("*EAMI: 1");
            Assert.Equal("Blue", player.CurrentPlaylist.Title);
            Assert.Equal("Morning", player.CurrentSong.Title);

            // The 101st song of a library is found and played like any other.
            while (player.Songs.Count < 100)
            {
                Song filler = new Song { Filename = "filler.mp3", Title = "Filler" };
                player.AddSongToLibrary(ref filler);
            }
            Harness.Mp3(Path.Combine(Harness.Work, "Purple", "01 Dusk.mp3"), "Dusk", "Purples", 1);
            Playlist purple = new Playlist { Title = "Purple", Directory = Path.Combine(Harness.Work, "Purple") };
            purple.Songs.Add(player.AddSongToLibrary(Path.Combine(purple.Directory, "01 Dusk.mp3")));
            player.AddPlaylistToLibrary(ref purple, false);
            phone.Answer("*EAAI");
            phone.Answer("*EAMI: 5", "AT*EAID");
            Thread.Sleep(500);
            // The playlist whose only song lies past the first hundred is still found by name.
            Assert.Equal("AT*EASM=\"Results\",3,1,1,\"Purple\",1", phone.Answer("*EAII: 1,\"PURPLE\""));
            phone.Answer("*EAMI: 1");
            // Item 1 of the results opened Purple, and item 2, the first after <Play All>, is
            // Dusk.
            phone.Answer("*EAMI: 2");
            Assert.Equal("Dusk", player.CurrentSong.Title);
            player.Stop();
        }

        [Fact]
        public void ABookmarkIsAddedAtTheSongsPositionThenPlayedAndDeleted()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            // Emptied so that the Bookmarks menu starts with only <Add>.
            player.Bookmarks.Clear();
            player.Play(player.Songs.Single(s => s.Title == "Night"));
            phone.Answer("*EAAI");

            // Bookmarks is root item 6, and its item 1, <Add>, bookmarks the playing song.
            Assert.Equal("AT*EASM=\"Bookmarks\",3,1,1,\"<Add>\",1", phone.Answer("*EAMI: 6"));
            phone.Answer("*EAMI: 1");
            Assert.Equal("Night", player.Bookmarks.Single().Title);
            phone.Answer("*EAMI: 0");
            Assert.Equal("AT*EASM=\"Bookmarks\",3,1,2,\"<Add>\",\"Night\",1", phone.Answer("*EAMI: 6"));
            // Another song plays first, so that playing the bookmark is seen to switch back to
            // Night.
            player.Play(player.Songs.Single(s => s.Title == "Noon"));
            // Item 2 is the Night bookmark, and choosing it opens Play and Delete.
            Assert.Equal("AT*EASM=\"Options\",3,1,2,\"Play\",\"Delete\",1", phone.Answer("*EAMI: 2"));

            phone.Answer("*EAMI: 1");
            Assert.Equal("Night", player.CurrentSong.Title);
            phone.Answer("*EAMI: 2");
            Assert.Empty(player.Bookmarks);
            player.Stop();
        }

        [Fact]
        public void VolumeStepsStopAtTheirEndsWithAMessage()
        {
            phone.Answer("*EAAI");
            phone.Answer("*EAMI: 7");
            string reply;
            int steps = 0;
            // Each step answers with a menu until the volume reaches its end, where an AT*EAID
            // message comes instead. steps grows only on a menu reply, and at most 13 lines are
            // sent.
            while ((reply = phone.Answer("*EAMI: 1", "AT*EA")).StartsWith("AT*EASM") && steps++ < 12) { }
            Assert.Equal("AT*EAID=1,2,\"System is already at maximum volume\",20", reply);
            steps = 0;
            while ((reply = phone.Answer("*EAMI: 2", "AT*EA")).StartsWith("AT*EASM") && steps++ < 12) { }
            Assert.Equal("AT*EAID=1,2,\"System is already at minimum volume\",20", reply);
            // From maximum, ten steps down gave menus and the eleventh gave the message.
            Assert.Equal(10, steps);
        }

        [Fact]
        public void PlayModeOptionsSetThePlayersMode()
        {
            // Random is set first, so that choosing item 2 can be seen to change the mode.
            player.Mode = DirectXMediaPlayer.PlayMode.Random;
            phone.Answer("*EAAI");
            phone.Answer("*EAMI: 7");
            // Options item 3 opens Play Mode, and its second field marks the current mode, 1 for
            // Random.
            Assert.Equal("AT*EASM=\"Play Mode\",3,1,2,\"Random\",\"Playlist\",1", phone.Answer("*EAMI: 3"));
            phone.Answer("*EAMI: 2");
            // The menu's Playlist item sets the Album mode, shown next as field 2.
            Assert.Equal(DirectXMediaPlayer.PlayMode.Album, player.Mode);
            Assert.Equal("AT*EASM=\"Play Mode\",3,2,2,\"Random\",\"Playlist\",1", phone.Answer("*EAMI: 3"));
            phone.Answer("*EAMI: 1");
            Assert.Equal(DirectXMediaPlayer.PlayMode.Random, player.Mode);
        }

        [Fact]
        public void AStartingSongIsShownOnThePhone()
        {
            Harness.Refresh(Harness.MakeLibrary(), false);
            // Lines the phone received earlier are dropped, so Next can only return one sent after
            // this song starts.
            phone.Clear();
            player.Play(player.Songs.Single(s => s.Title == "Leaf"));
            Assert.Equal("AT*EAID=1,2,\"Leaf\",20", phone.Next("AT*EAID"));
            player.Stop();
        }

        [Fact]
        public void TheReconnectIntervalInMinutesKeepsItsFraction()
        {
            // A second instance of the plug-in's type, so the shared one keeps its port and its
            // settings.
            IPlugin plugin = (IPlugin)Activator.CreateInstance(Harness.Plugin("Bluetooth Plugin").GetType());
            plugin.Settings["COM Port"] = "/nonexistent";
            plugin.Settings["Notify On Song Change"] = "False";
            plugin.Settings["Reconnect Interval"] = "2.5";

            plugin.Initialize();

            object device = Harness.Field(plugin, "_device");
            // 2.5 minutes becomes 150 seconds: 2.5 × 60, with the half kept.
            Assert.Equal(150, device.GetType().GetProperty("ReconnectInterval").GetValue(device));
            ((IDisposable)plugin).Dispose();
        }

        [Fact]
        public void AReplacedOrDisposedDeviceStopsReconnectingAndLetsTheProgramExit()
        {
            IPlugin plugin = (IPlugin)Activator.CreateInstance(Harness.Plugin("Bluetooth Plugin").GetType());
            plugin.Settings["COM Port"] = "/nonexistent";
            plugin.Initialize();
            // _reconnectThread is declared on the device's base class, and Field can't reach it,
            // so it is read through BaseType.
            Func<Thread> reconnect = () => { object device = Harness.Field(plugin, "_device");
                return (Thread)device.GetType().BaseType.GetField("_reconnectThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(device); };
            Thread first = reconnect();
            // A background thread does not keep the process alive at exit.
            Assert.True(first.IsBackground);

            // A second Initialize replaces the device, and the first device's thread must end
            // within 5 s.
            plugin.Initialize();
            Assert.True(first.Join(5000));
            Thread second = reconnect();
            ((IDisposable)plugin).Dispose();
            Assert.True(second.Join(5000));
        }

        [Fact]
        public void APhoneThatStopsAnsweringIsNoLongerAvailable()
        {
            Device device = new Device();
            device.ReconnectInterval = 0;
            // ReconnectDevice is private to BluetoothDeviceBase, so it is called by reflection,
            // one check per call, outside its thread.
            MethodInfo check = typeof(BluetoothDeviceBase).GetMethod("ReconnectDevice", BindingFlags.NonPublic | BindingFlags.Instance);
            device.Answers = true;
            check.Invoke(device, null);
            Assert.True(device.DeviceAvailable);

            device.Answers = false;
            check.Invoke(device, null);
            Assert.False(device.DeviceAvailable);
            device.Finalize();
        }

        /// <summary>
        /// A device on no port: what it would send is read back from the commands it builds.
        /// </summary>
        private class Device : SonyEricssonDevice
        {
            public Device() : base("/nonexistent", "Radiobox")
            {
            }

            /// <summary>
            /// What CheckDeviceAvailable reports, set by the test in place of a phone's answer.
            /// </summary>
            public bool Answers;

            /// <summary>
            /// Exposes the protected CreateDeviceMenuCommand so that commands can be read without a
            /// port.
            /// </summary>
            public List<string> Commands(DeviceMenu menu)
            {
                return CreateDeviceMenuCommand(menu);
            }

            public override bool CheckDeviceAvailable()
            {
                return Answers;
            }
        }

        [Fact]
        public void ALongMenuIsSplitIntoSeveralCommandsInItsOrder()
        {
            Device device = new Device();
            DeviceMenu menu = new DeviceMenu("Results");
            // Fifteen long titles are too many for a single command.
            for (int i = 1; i <= 15; i++)
                menu.AddMenuItem(i, "Song number " + i.ToString("00") + " long title", null);

            List<string> commands = device.Commands(menu);

            Assert.True(commands.Count > 1);
            // Every command but the last is headed bb, and the last carries the menu's own title.
            Assert.All(commands.Take(commands.Count - 1), c => Assert.StartsWith("AT*EASM=\"bb\",3,1,", c));
            Assert.StartsWith("AT*EASM=\"Results\",3,1,", commands.Last());
            string items = string.Join("", commands);
            for (int i = 1; i < 15; i++)
                Assert.True(items.IndexOf("Song number " + i.ToString("00")) < items.IndexOf("Song number " + (i + 1).ToString("00")));
            // Titles are cut to 20 characters: "Song number 01 long " is 20, ending in a space.
            Assert.Contains("\"Song number 01 long \"", items);
            // A one-item menu fits in a single command.
            Assert.Single(device.Commands(new DeviceMenu("Short") { Items = { new DeviceMenuItem("One", 1, null) } }));

            // All but the first item fit in the top command: the first goes in a command before it.
            DeviceMenu eight = new DeviceMenu("Menu");
            for (int i = 1; i <= 8; i++)
                eight.AddMenuItem(i, "Menu item " + i + " of eight", null);
            commands = device.Commands(eight);
            // "Menu item 1 of eight" is exactly 20 characters, so nothing is cut. The first item
            // goes alone in a bb command ending in 0, and the other seven go in the Menu command.
            Assert.Equal("AT*EASM=\"bb\",3,1,1,\"Menu item 1 of eight\",0", commands[0]);
            Assert.Equal(2, commands.Count);
        }
    }
}
