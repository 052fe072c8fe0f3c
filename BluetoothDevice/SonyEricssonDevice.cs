/*
 * Drives a phone over a serial port with AT commands: it turns menu and dialog requests into
 * command strings, and turns received lines into root-menu, menu-selection and text-input
 * callbacks. On connect it turns echo off with ATE0, then registers an accessory entry under the
 * service name given to the constructor. Each incoming line goes through OnRxLine, which drops
 * echoes and acknowledgements and then dispatches on the line's prefix. CreateDeviceMenuCommand
 * splits a menu into several commands, each sized against MAX_COMMAND_SIZE.
 */
using System;
using JH.CommBase;
using System.Text;
using System.Diagnostics;
using System.Collections.Generic;

using BluetoothDevice;

namespace BluetoothDevice
{
	public class SonyEricssonDevice : BluetoothDeviceBase
	{
		private const int MAX_COMMAND_SIZE = 200;
		private string _serviceName;

		public SonyEricssonDevice(string comPortName, string serviceName) : base(comPortName)
		{
			_serviceName = serviceName;
		}

		~SonyEricssonDevice()
		{}

		/// <summary>
		/// Echo may still be on before ATE0 is sent, so the echoed "AT" is accepted as a reply, as
		/// well as "OK". A CommPortException is reported as false instead of being thrown.
		/// </summary>
		public override bool CheckDeviceAvailable()
		{
			string response = null;

			try
			{
				response = Transact("AT");
				if (response == "OK" || response == "AT")
					return true;

				return false;
			}
			catch (JH.CommBase.CommPortException)
			{}

			return false;
		}

		public override void OnDeviceConnected()
		{
			TransmitCommand("ATE0");
			AddAccessoryEntry(_serviceName);
		}
		
		public override void AddAccessoryEntry(string serviceName)
		{
			TransmitCommand("AT*EAM=\"" + serviceName + "\"");
		}
		
		public override void DisplayMessageBox(string message)
		{
			TransmitCommand("AT*EAID=1,2,\"" + message + "\",20");
		}

		public override void DisplayTextInputBox(string title, string prompt)
		{
			TransmitCommand("AT*EAID=11,2,\"" + title + "\",\"" + prompt + "\",50");
		}

		public void ExecuteATCommand(string cmd)
		{
			TransmitCommand(cmd);
		}
		
		protected override void OnRxLine(string response)
		{
			// Blank lines, OK and the echoes of AT and ATE0 raise no event, so they return before
			// logging.
			if (response == "" || response == "OK" || response == "AT" || response == "ATE0")
				return;
				
			System.Diagnostics.Debug.WriteLine("Response: " + response);

			if (response == "*EAAI")
			{
				OnDeviceRootMenuSelected();
			}
			else if(response.StartsWith("*EAMI", StringComparison.Ordinal))
			{
				// Substring(7) skips the five-character prefix plus two more characters, so
				// "*EAMI: 3" yields 3. A value of 0 goes back to the previous menu.
				int selectedMenuItem = int.Parse(response.Substring(7));
				if (selectedMenuItem == 0)
				{
					DisplayPreviousMenu();
				}
				else
				{
					OnMenuItemSelected(selectedMenuItem);
				}
			}
			else if (response.StartsWith("*EAII", StringComparison.Ordinal))
			{
				string sResp = response.Substring(7);

				if (sResp == "0")
				{
					// Display the menu we started in
					DisplayCurrentMenu();
				}
				else
				{
					// The reply is split at its first comma. The part after the comma, with its
					// surrounding quotes trimmed, is passed on as the entered text.
					string command = sResp.Substring(0, sResp.IndexOf(','));
					string info = sResp.Substring(sResp.IndexOf(',') + 1);
					OnInputRecieved(info.Trim('\"'));
				}
			}
		}

		protected override List<string> CreateDeviceMenuCommand(DeviceMenu menu)
		{
			if (menu == null)
				throw new Exception("DeviceMenu cannot be null!");
			
			int totalNumItems;
			// Only the first 15 items are sent; any later items are ignored.
			totalNumItems = Math.Min(15, menu.Items.Count);

			List<string> lstCommands = new List<string>();
			// The header holds the title, then 1 for a root menu or 3 for a submenu, then the
			// active item.
			string newCmd = "AT*EASM=\"" + menu.Title + "\"";
			if (menu.IsRootMenu)
				newCmd += ",1,";
			else
				newCmd += ",3,";
			
			newCmd += menu.ActiveItem.ToString() + ",";
			StringBuilder sbMenu = new StringBuilder();

			// Top menu
			int itemsInCommand = 0;
			int firstCommandItemIndex = -1;
			int i;
			// Walks items from last to first so the top command keeps the tail of the list; it
			// stops at the first item that would push the command past MAX_COMMAND_SIZE, counting
			// 5 extra characters for quotes, comma and trailing flag. -1 means every item fits.
			for (i = totalNumItems-1; i > -1; i--)
			{
				if (sbMenu.Length + newCmd.Length + menu.Items[i].Title.Length + 5 > MAX_COMMAND_SIZE)
				{
					firstCommandItemIndex = i;
					break;
				}
				
				sbMenu.Insert(0, "\"" + FormatMenuItem(menu.Items[i].Title) + "\",");
				itemsInCommand++;
			}

			newCmd += itemsInCommand.ToString() + ",";
			lstCommands.Add(newCmd + sbMenu.ToString() + "1");

			if (firstCommandItemIndex == -1)
				return lstCommands;

			itemsInCommand = 0;
			sbMenu = new StringBuilder();
			// The remaining items go into commands with a fixed "bb" header and flag 0, starting
			// from the item that did not fit and working down to item 0. Each command is inserted
			// at the front of the list, so the list runs from the first items to the last and ends
			// with the top command.
			for (i = firstCommandItemIndex; i > -1; i--)
			{
				if (sbMenu.Length + "AT*EASM=\"bb\",3,1,".Length + menu.Items[i].Title.Length + 5 > MAX_COMMAND_SIZE)
				{
					string command = "AT*EASM=\"bb\",3,1,"
						+ itemsInCommand.ToString() + "," + sbMenu.ToString() + "0";
					lstCommands.Insert(0, command);
					sbMenu = new StringBuilder();
					itemsInCommand = 0;
				}

				sbMenu.Insert(0, "\"" + FormatMenuItem(menu.Items[i].Title) + "\",");
				itemsInCommand++;
			}

			if (itemsInCommand > 0)
			{
				string command = "AT*EASM=\"bb\",3,1,"
					+ itemsInCommand.ToString() + "," + sbMenu.ToString() + "0";
				lstCommands.Insert(0, command);
			}
			
			foreach (string cmd in lstCommands)
			{
				Debug.WriteLine(cmd.Length);
			}

			return lstCommands;
		}

		/// <summary>
		/// Commas, backslashes, double quotes and underscores become spaces, and apostrophes are
		/// dropped, so a title cannot break the quoted list. The result is then cut to 20
		/// characters. For example, "A,B_C" becomes "A B C".
		/// </summary>
		private string FormatMenuItem(string item)
		{
			item = item.Replace(",", " ");
			item = item.Replace("\\", " ");
			item = item.Replace("\"", " ");
			item = item.Replace("'", "");
			item = item.Replace("_", " ");
			if (item.Length > 20)
			{
				item = item.Substring(0, 20);
			}
			return item;
		}
	}
}
