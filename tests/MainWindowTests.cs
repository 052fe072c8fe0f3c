/*
 * Tests the main window end to end. It starts the window on an STA thread with its own message
 * loop, runs a library refresh through the shared player and settings, and reads the window's
 * private controls with Harness.Field to check them against the player's songs and playlists.
 * Harness.Player outlives every window, so Close strips this window's handlers from the player's
 * delegate fields before closing it. The finally block resets AutoStart, stops playback and
 * restores Random mode, so later tests find the shared state as before.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SoundBox.NET.Tests
{
    public class MainWindowTests
    {
        private readonly DirectXMediaPlayer player = Harness.Player;
        /// <summary>
        /// The settings object is reached by reflection, through the static Default property of the
        /// app assembly's SoundBox.NET.SoundsNET type; its indexer is written before Start so the
        /// new window sees the values.
        /// </summary>
        private readonly System.Configuration.ApplicationSettingsBase settings = (System.Configuration.ApplicationSettingsBase)
            typeof(frmMain).Assembly.GetType("SoundBox.NET.SoundsNET").GetProperty("Default").GetValue(null);

        /// <summary>
        /// The window as Program starts it, on its own thread with a message loop.
        /// </summary>
        private static frmMain Start()
        {
            // form is assigned on the window thread, so the WaitFor below polls until both the
            // form and its handle exist; without a handle the later Invoke calls have nothing to
            // marshal to.
            frmMain form = null;
            Thread window = new Thread(() => { form = new frmMain(); Application.Run(form); });
            // Windows Forms needs an STA thread, and IsBackground keeps this thread from holding
            // the test process open.
            window.SetApartmentState(ApartmentState.STA);
            window.IsBackground = true;
            window.Start();
            Assert.True(Harness.WaitFor(() => form != null && form.IsHandleCreated));
            return form;
        }

        /// <summary>
        /// The player outlives the window: the window's handlers are taken off its events.
        /// </summary>
        private void Close(frmMain form)
        {
            // Every non-public instance delegate field of DirectXMediaPlayer is scanned, and only
            // invocations whose Target is this form are removed, so other subscribers such as the
            // harness keep their handlers and later player events never reach a closed window.
            foreach (FieldInfo field in typeof(DirectXMediaPlayer).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                Delegate handlers = (Delegate)field.GetValue(player);
                foreach (Delegate handler in handlers.GetInvocationList().Where(h => h.Target == form))
                    handlers = Delegate.Remove(handlers, handler);
                // Delegate.Remove returns a new delegate, or null once the last handler is gone,
                // so the result has to be written back into the field.
                field.SetValue(player, handlers);
            }
            // Close runs on the window's own thread, which ends its Application.Run.
            form.Invoke(new MethodInvoker(form.Close));
        }

        [Fact]
        public void TheWindowShowsTheRefreshedLibraryAndAutoStartsAfterARefreshWithNothingNew()
        {
            // Only Red gets a cover image, so the test expects Red's row to use image index 1 and
            // Blue's row index 0.
            string root = Harness.MakeLibrary();
            using (Bitmap cover = new Bitmap(8, 8))
                cover.Save(Path.Combine(root, "Red", "cover.jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
            Harness.Refresh(Path.Combine(root, "Green"), false); // no playlists, as at a first start
            // With Library.xml deleted from the startup folder, the window has no saved library
            // file, and the test expects Red to be reported as new.
            File.Delete(Path.Combine(Application.StartupPath, "Library.xml"));
            settings["LibraryRootFolder"] = root;
            settings["AutoStart"] = true; // a song starts during the refresh, before the window has rows

            frmMain form = Start();
            try
            {
                string info;
                // Each refresh's summary text is taken from Harness.Refreshes, waiting up to 20
                // seconds for it.
                Assert.True(Harness.Refreshes.TryTake(out info, 20000));
                Assert.Contains("New: Red\r\n", info);
                Assert.True(Harness.WaitFor(() => player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Running));
                // The same summary text must also be shown in a message box.
                Assert.True(Harness.WaitFor(() => Harness.MessageBoxes.Contains(info)), "no summary box");
                Assert.Equal("3 playlists, 6 songs", ((ToolStripStatusLabel)Harness.Field(form, "statusToolStripLabel")).Text);
                Assert.Equal(player.Songs.Select(s => s.DisplayText), ((ListView)Harness.Field(form, "lvMusic")).Items.Cast<ListViewItem>().Select(i => i.Text));
                ListView playlists = (ListView)Harness.Field(form, "lvPlaylists");
                // Rows are indexed by playlist Id, so this relies on each playlist's Id equalling
                // its row index.
                Assert.Equal(1, playlists.Items[player.Playlists.Single(p => p.Title == "Red").Id].ImageIndex);
                Assert.Equal(0, playlists.Items[player.Playlists.Single(p => p.Title == "Blue").Id].ImageIndex);

                ChoiceRotater rotator = (ChoiceRotater)Harness.Field(form, "playModeRotator");
                MethodInfo click = typeof(ChoiceRotater).GetMethod("linkLabel_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                // The rotator's private click handler is called on the UI thread until it shows
                // Ordered, and choosing Ordered must switch the player to Sequential.
                form.Invoke(new MethodInvoker(() => { while (rotator.SelectedChoice != "Ordered") click.Invoke(rotator, new object[] { null, null }); }));
                Assert.Equal(DirectXMediaPlayer.PlayMode.Sequential, player.Mode);

                player.Stop();
                // The second refresh comes from the menu item; nothing changed on disk, so its
                // summary is empty, yet AutoStart must still start a song.
                form.Invoke(new MethodInvoker(((ToolStripMenuItem)Harness.Field(form, "refreshToolStripMenuItem")).PerformClick));
                Assert.True(Harness.Refreshes.TryTake(out info, 20000));
                Assert.Equal("", info);
                Assert.True(Harness.WaitFor(() => player.GetCurrentState() == DirectXMediaPlayer.PlayerState.Running), "auto start played nothing");
            }
            finally
            {
                settings["AutoStart"] = false;
                player.Stop();
                player.Mode = DirectXMediaPlayer.PlayMode.Random;
                Close(form);
            }
        }
    }
}
