/*
 * Runs the bookmark submenu. It lists the player's bookmarks, adds the current song at its current
 * position, and after a bookmark is picked offers Play or Delete for it. The picked bookmark is
 * kept in _selectedBookmark between calls, so Play and Delete act on the one last chosen from the
 * list.
 */
using System;
using BluetoothDevice;
using SoundBox.NET;

namespace SoundBox.NET.Plugins.BluetoothPlugin
{
	class BookmarksHandler : IDeviceMenuHandler
	{
		private Bookmark _selectedBookmark = null;

		public void OnMenuItemSelected(BluetoothDeviceBase device, DeviceMenuItem item)
		{
			switch(item.Id)
			{
				case BookmarkControls.BookmarkMenu:
					DeviceMenu bookmarkMenu = new DeviceMenu("Bookmarks");

					bookmarkMenu.AddMenuItem(BookmarkControls.AddBookmark, "<Add>", this); 

					int index = 0;
					foreach(Bookmark bookmark in  DirectXMediaPlayer.GetInstance().Bookmarks)
					{
						// For example, the third bookmark gets id 102. Later, 102 - 100 gives back
						// index 2, which only finds the same bookmark while the list order is
						// unchanged.
						bookmarkMenu.AddMenuItem(BookmarkControls.SelectBookmarkBase + index, bookmark.Title, this); 
						index ++;
					}

					device.DisplayMenu(bookmarkMenu);

					break;

				default:
					break;
				

				case BookmarkControls.AddBookmark:

					// With nothing playing, no bookmark is added and the menu is just shown again.
					Song s = DirectXMediaPlayer.GetInstance().CurrentSong;

					if(s != null)
					{
						Bookmark newBookmark = new Bookmark(s.Title, s.Filename, DirectXMediaPlayer.GetInstance().CurrentTrackPosition);
						DirectXMediaPlayer.GetInstance().AddBookmark(newBookmark);
					}
					
					device.DisplayCurrentMenu();
					break;

				case BookmarkControls.RemoveBookmark:
					
					if(this._selectedBookmark != null)
					{
						DirectXMediaPlayer.GetInstance().RemoveBookmark(this._selectedBookmark);
					}

                    device.DisplayCurrentMenu();
					break;
			}
			
			// Bookmark entries and Play fall to the switch's default, so they are handled here
			// after it.
			if(item.Id >= BookmarkControls.SelectBookmarkBase)
			{
				this._selectedBookmark = DirectXMediaPlayer.GetInstance().Bookmarks[item.Id - BookmarkControls.SelectBookmarkBase];

				DeviceMenu menu = new DeviceMenu("Options");

				menu.AddMenuItem(BookmarkControls.PlayBookmark, "Play", this);
				menu.AddMenuItem(BookmarkControls.RemoveBookmark, "Delete", this);

				device.DisplayMenu(menu);
			}
			else if(item.Id == BookmarkControls.PlayBookmark)
			{
				if(this._selectedBookmark != null)
				{
					this._selectedBookmark.Play();
				}

                device.DisplayCurrentMenu();
			}

			return;

		}

		public void OnBackButtonPress(BluetoothDeviceBase device)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
