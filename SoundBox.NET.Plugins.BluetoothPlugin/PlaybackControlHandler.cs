/*
 * Maps playback menu ids to calls on the shared player. Skip, pause and resume redraw the current
 * menu so the phone stays on it. Now Playing shows one message box with the song text, position
 * and length.
 */
using System;
using SoundBox.NET;
using BluetoothDevice;


namespace SoundBox.NET.Plugins.BluetoothPlugin
{
    class PlaybackControlHandler : IDeviceMenuHandler
    {

		#region IDeviceMenuHandler Members

		

		public void OnMenuItemSelected(BluetoothDeviceBase device, DeviceMenuItem item)
		{
			switch(item.Id)
			{
				case PlaybackControls.NowPlaying:
				{
					DirectXMediaPlayer player = DirectXMediaPlayer.GetInstance();

					// Before any song has been played there is nothing to show but a message.
					if (player.CurrentSong == null)
					{
						device.DisplayMessageBox("Nothing is playing");
						break;
					}

					// The message reads as the song text followed by "(position/length)".
					string nowPlaying = player.CurrentSong.DisplayText + " (";

					// Position and length both go through SecondsToMinsSecs, so the two halves use
					// one format.
					nowPlaying += DirectXMediaPlayer.SecondsToMinsSecs(player.CurrentTrackPosition) + "/";
					nowPlaying += DirectXMediaPlayer.SecondsToMinsSecs(player.CurrentSong.Length) + ")";

					device.DisplayMessageBox(nowPlaying);

					break;
				}
				case PlaybackControls.PlayNext:
					DirectXMediaPlayer.GetInstance().PlayNextSong();
					device.DisplayCurrentMenu();
					break;

				case PlaybackControls.PlayPrev:
					DirectXMediaPlayer.GetInstance().PlayPreviousSong();
					device.DisplayCurrentMenu();
					break;

				case PlaybackControls.Pause:
					DirectXMediaPlayer.GetInstance().Pause();
					device.DisplayCurrentMenu();
					break;

				case PlaybackControls.Resume:
					DirectXMediaPlayer.GetInstance().Resume();
					device.DisplayCurrentMenu();
					break;
			}
		}

		public void OnBackButtonPress(BluetoothDeviceBase device)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
