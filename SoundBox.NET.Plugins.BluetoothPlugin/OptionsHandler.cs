/*
 * Handles the Options submenu: volume steps, the play mode choice, a clock and disconnect. Volume
 * goes through the winmm waveOut calls with a zero handle, on a 0-10 scale where each step is
 * 0x1999 of the 16-bit channel range. The Play Mode submenu marks the player's current mode, and
 * choosing an entry sets the shared player's Mode.
 */
using System;
using System.Runtime.InteropServices;
using BluetoothDevice;
using SoundBox.NET;


namespace SoundBox.NET.Plugins.BluetoothPlugin
{
    class OptionsHandler : IDeviceMenuHandler
    {

		#region IDeviceMenuHandler Members

		public void OnBackButtonPress(BluetoothDeviceBase device)
		{
		}

		public void OnMenuItemSelected(BluetoothDeviceBase device, DeviceMenuItem item)
		{
			switch(item.Id)
			{
				case OptionsControls.OptionsMenu:
					DeviceMenu menu = new DeviceMenu("Options");

					menu.AddMenuItem(OptionsControls.VolumeUp, "Volume +", this);
					menu.AddMenuItem(OptionsControls.VolumeDown, "Volume -", this);
                    menu.AddMenuItem(OptionsControls.PlayMode, "Play Mode", this);
					menu.AddMenuItem(OptionsControls.Time, "Clock", this);
					menu.AddMenuItem(OptionsControls.Disconnect, "Disconnect", this);

					device.DisplayMenu(menu);

					break;

				case OptionsControls.VolumeUp: 
					// The cap at 10 keeps 0x1999 * x within 16 bits: 10 gives 65530, but 11 would
					// give 72083.
					uint x = (uint)GetVolume();

					if(x == 10)
					{
						device.DisplayMessageBox("System is already at maximum volume");
						// Returns with the message box showing and without redrawing the menu.
						return;
					}

					x += 1;
					
					SetVolume((int)x);
					
					device.DisplayCurrentMenu();

					break;

				case OptionsControls.VolumeDown:
					// Checked before subtracting because y is unsigned, so 0 - 1 would wrap to a
					// huge value.
					uint y = (uint)GetVolume();

					if(y == 0)
					{
						device.DisplayMessageBox("System is already at minimum volume");
						return;
					}

					y -= 1;
					
					SetVolume((int)y);

					device.DisplayCurrentMenu();

					break;

				case OptionsControls.Shutdown:
					device.DisplayCurrentMenu();
					break;

				case OptionsControls.Disconnect:
					// Only closes the device. No menu is shown afterwards.
					device.Close();
					break;

				case OptionsControls.Time:
					// A 12-hour clock with an AM/PM designator.
					device.DisplayMessageBox(DateTime.Now.ToString("hh:mm:ss tt"));
					break;

                case OptionsControls.PlayMode:
                    DeviceMenu pmode = new DeviceMenu("Play Mode");
                    pmode.AddMenuItem(OptionsControls.PlayModeRandom, "Random", this);
                    pmode.AddMenuItem(OptionsControls.PlayModePlaylist, "Playlist", this);

                    // ActiveItem 2 matches the second item added, "Playlist", which sets Album
                    // mode below. Any other mode marks "Random".
                    if (DirectXMediaPlayer.GetInstance().Mode == DirectXMediaPlayer.PlayMode.Album)
                    {
                        pmode.ActiveItem = 2;
                    }
                    else
                    {
                        pmode.ActiveItem = 1;
                    }

                    device.DisplayMenu(pmode);

                    break;

                case OptionsControls.PlayModeRandom:
                    DirectXMediaPlayer.GetInstance().Mode = DirectXMediaPlayer.PlayMode.Random;
                    device.DisplayPreviousMenu();
                    break;

                case OptionsControls.PlayModePlaylist:
                    DirectXMediaPlayer.GetInstance().Mode = DirectXMediaPlayer.PlayMode.Album;
                    device.DisplayPreviousMenu();
                    break;
			}
		}

		#endregion

		#region Volume Adjustment
		[DllImport("winmm.dll")]
		public static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

		[DllImport("winmm.dll")]
		public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

		/// <summary>
		/// Integer division rounds down. For example, a low word of 0x8000 (32768) / 6553 gives 5,
		/// and 0xFFFF set elsewhere reads back as 10.
		/// </summary>
		private int GetVolume()
		{
			// next 2 lines get the current system volume level
			uint CurrVol = 0;
			waveOutGetVolume(IntPtr.Zero, out CurrVol);

			// Calculate the volume value that will be changed
			ushort CalcVol = (ushort) (CurrVol & 0x0000ffff);

			CalcVol /= 0x1999; // over 10 parts

			return CalcVol;
		}

		private void SetVolume(int x)
		{
			int volume = (0x1999 * x);

			// The same level goes into both words, so both channels match. For example, x = 5
			// gives 32765 = 0x7FFD and the value 0x7FFD7FFD.
			uint NewVolumeAllChannels = (uint) (volume & 0x0000ffff) | ((uint) volume << 16);

			waveOutSetVolume(IntPtr.Zero, NewVolumeAllChannels);
		}

		#endregion


    }
}
