/*
 * Runs the search flow. It shows a text box, searches playlists for the text that comes back and
 * lists the results. Every result entry shares id 100, so a picked playlist is found again by its
 * title. Its songs are then listed as 200 plus the song's Id, with "<Play All>" at 200 alone. The
 * chosen playlist is kept in _selectedPlaylist for Play All.
 */
using System;
using System.Collections.Generic;
using SoundBox.NET;
using BluetoothDevice;

namespace SoundBox.NET.Plugins.BluetoothPlugin
{
    class PlaylistBrowserHandler : IDeviceMenuHandler
    {
        private Playlist _selectedPlaylist = null;

		#region IDeviceMenuHandler Members

		public void OnMenuItemSelected(BluetoothDeviceBase device, DeviceMenuItem item)
		{
			switch(item.Id)
			{
				case BrowserControls.Search:
					device.DisplayTextInputBox("Search", "");

					// The search runs on whatever WaitForInput returns after the input box is
					// shown.
					string keywords = device.WaitForInput();

					List<Playlist> results = DirectXMediaPlayer.GetInstance().SearchPlaylists(keywords);

					DeviceMenu menu = new DeviceMenu("Results");

					foreach (Playlist playlist in results)
					{
						// All result entries share one id, and the title tells them apart. Two
						// playlists with the same title resolve to whichever one
						// GetPlaylistIndexByTitle returns.
						menu.AddMenuItem(BrowserControls.PlaylistResultEntryBase, playlist.Title, this);
					}

					device.DisplayMenu(menu);

					break;

				default:
				{
					// Result entries reach this default branch, because their ids are not case
					// labels.
					if(item.Id == BrowserControls.PlaylistResultEntryBase)
					{
						int playlistIndex = DirectXMediaPlayer.GetInstance().GetPlaylistIndexByTitle(item.Title);
						_selectedPlaylist = DirectXMediaPlayer.GetInstance().Playlists[playlistIndex];

						DeviceMenu resultMenu = new DeviceMenu("Results");
                        resultMenu.AddMenuItem(BrowserControls.SongResultEntryBase, "<Play All>", this);

						foreach(Song song in _selectedPlaylist.Songs)
						{
							resultMenu.AddMenuItem(BrowserControls.SongResultEntryBase + song.Id, song.Title, this);
						}

						device.DisplayMenu(resultMenu);
					}
					else if(item.Id >= BrowserControls.SongResultEntryBase)
					{
                        // "<Play All>" is told apart by its title, since its id 200 is also the
                        // base for song entries.
                        if (item.Title == "<Play All>")
                        {
                            DirectXMediaPlayer.GetInstance().PlayPlaylist(_selectedPlaylist);

                            device.DisplayCurrentMenu();
                        }
                        else
                        {
                            // Subtracting the base gives back the song's Id, not its position in
                            // the list. For example, id 207 plays song 7.
                            DirectXMediaPlayer.GetInstance().Play(item.Id - BrowserControls.SongResultEntryBase);

                            device.DisplayCurrentMenu();
                        }
                    }

					break;
				}
			}
            
			return;
		}

		public void OnBackButtonPress(BluetoothDeviceBase device)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion
	}
}
