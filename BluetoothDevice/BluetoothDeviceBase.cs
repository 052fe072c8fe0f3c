/*
 * Base class for a device reached through a CommLine serial port, with menus driven from the
 * program. The constructor starts a background thread that checks the device every
 * ReconnectInterval seconds, reopens the port when it stops answering, and calls OnDeviceConnected
 * once it answers again. DisplayMenu sends the commands a subclass builds in
 * CreateDeviceMenuCommand and keeps replaced menus on a stack for DisplayPreviousMenu. Subclasses
 * report selections through OnMenuItemSelected, which runs the item's handler on a new thread.
 * They report typed text through OnInputRecieved, which WaitForInput polls for.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;

using JH.CommBase;

namespace BluetoothDevice
{
	public enum DeviceInputType
	{
		None,
		MessageBox,
		YesNo,
		OnOff,
		Percent,
		RadioButtons,
		Real,
		Integer,
		PhoneNumber,
		Date,
		Time,
		String,
		NumericAuthentication,
		TimedFeedback,
		Information,
		Form
	}

	public delegate void DeviceMenuItemSelectedHandler(int itemIndex);
	public delegate void DeviceResponseHandler();
	public delegate void DeviceRootMenuSelectedHandler();

	public interface IDeviceMenuHandler
	{
		void OnMenuItemSelected(BluetoothDeviceBase device, DeviceMenuItem item);
		void OnBackButtonPress(BluetoothDeviceBase device);
	}

	public abstract class BluetoothDeviceBase : CommLine
	{
		protected string _comPort;
		protected override string PortName { get { return _comPort; } }
		private int _transmitDelay;

		

		
		
		//----
		// menu variables
		//----

		protected DeviceMenu _currentMenu;
		/// <summary>
		/// Holds the menus replaced by DisplayMenu, newest on top, so DisplayPreviousMenu can go
		/// back; OnDeviceRootMenuSelected empties it.
		/// </summary>
		private Stack<DeviceMenu> _menuStack;

		//----
		// input variables
		//----

		private string _lastInput;


		//----
		// device variables
		//----

		private bool _deviceAvailable;
		/// <summary>
		/// Seconds between availability checks; 0 makes the reconnect thread finish its current
		/// pass and exit.
		/// </summary>
		private int _reconnectInterval;
		private Thread _reconnectThread;


		//----
		// events
		//----
		public event DeviceRootMenuSelectedHandler DeviceRootMenuSelected;





		protected BluetoothDeviceBase(string comPortName)
		{
			_deviceAvailable = false;
			_reconnectInterval = 30;

			// Milliseconds waited before each command is sent.
			_transmitDelay = 250;

			_comPort = comPortName;
			_menuStack = new Stack<DeviceMenu>();

			// A background thread, so the program can still exit when Finalize is never called.
			_reconnectThread = new Thread(ReconnectDevice);
			_reconnectThread.IsBackground = true;
			_reconnectThread.Start();
		}

		public void Finalize()
		{
			if (Online)
				Close();

			try
			{
				_reconnectThread.Abort();
			}
			catch (Exception)
			{
			}
		}

		public int ReconnectInterval
		{
			get { return _reconnectInterval; }
			set { _reconnectInterval = value; }
		}

		public int TransmitDelay
		{
			get { return _transmitDelay; }
			set { _transmitDelay = value; }
		}

		private void ReconnectDevice()
		{
			while (true)
			{
				if (CheckDeviceAvailable() == false)
				{
					// The device no longer answers, so it stays unavailable unless it is found again.
					_deviceAvailable = false;
					bool result = false;
					try
					{
						result = Open();
					}
					catch
					{
						result = false;
					}

					if (result == true)
					{
						// An open port is not enough: the device must also answer before
						// OnDeviceConnected runs, otherwise the port is closed again and the next
						// pass retries.
						if (CheckDeviceAvailable())
						{
							OnDeviceConnected();
							_deviceAvailable = true;
						}
						else
						{
							Close();
							_deviceAvailable = false;
						}
					}
				}
				else
					_deviceAvailable = true;

				// With the default of 30 the thread sleeps 30 * 1000 = 30000 ms; a new value set
				// meanwhile is used from the next pass.
				if (_reconnectInterval == 0)
					break;
				Thread.Sleep(_reconnectInterval * 1000);
			}

		}


		//-----
		// menu methods
		//-----

		protected abstract List<String>  CreateDeviceMenuCommand(DeviceMenu menu);

		public abstract bool CheckDeviceAvailable();

		public bool DeviceAvailable
		{
			get { return _deviceAvailable; }
		}

		public abstract void OnDeviceConnected();
		public abstract void AddAccessoryEntry(string entry);
		public abstract void DisplayMessageBox(string message);
		public abstract void DisplayTextInputBox(string title, string prompt);

		protected void OnDeviceRootMenuSelected()
		{
			// Resets navigation so the next DisplayMenu starts with an empty stack instead of
			// pushing the old menu.
			_currentMenu = null;
			_menuStack.Clear();

			if (DeviceRootMenuSelected != null)
				DeviceRootMenuSelected();
			else
				throw new Exception("DeviceRootMenuSelected event hook is null!!");
		}

		protected void OnMenuItemSelected(int selectedItem)
		{
			// The caller returns at once while the handler may block, for example in WaitForInput,
			// and input can still arrive through OnInputRecieved.
			Thread ht = new Thread(OnMenuItemSelectedHelper);
			ht.Start(selectedItem);
		}

		private void OnMenuItemSelectedHelper(object objSelectedItem)
		{
			int selectedItem = (int)objSelectedItem;
			

			_currentMenu.ActiveItem = selectedItem;
			
			// Selection numbers are 1-based: item 1 is Items[0], and ActiveItem keeps the 1-based
			// number.
			DeviceMenuItem mi = _currentMenu.Items[selectedItem - 1];

			if (mi.MenuHandler != null)
			{
				mi.MenuHandler.OnMenuItemSelected(this, mi);
			}
			else
			{
				MessageBox.Show("current item has no menuhandler!!!");
				// Falls back to the handler of the whole menu.
				_currentMenu.MenuHandler.OnMenuItemSelected(this, mi);
			}
		}

		public void DisplayCurrentMenu()
		{
			TransmitMenu(_currentMenu);
		}
		
		public void DisplayMenu(DeviceMenu menu)
		{
			// A null current menu is not pushed, so the first menu shown after a root reset leaves
			// nothing to go back to.
			if (_currentMenu != null)
				_menuStack.Push(_currentMenu);

			_currentMenu = menu;
			TransmitMenu(menu);
		}
		
		public void DisplayPreviousMenu()
		{
			// With an empty stack the current menu stays and nothing is sent.
			if (_menuStack.Count == 0)
				return;

			_currentMenu = _menuStack.Pop();
			DisplayCurrentMenu();
		}


		//-----
		// device commands
		//-----

		protected void TransmitCommand(string command)
		{
			Debug.WriteLine("SENT: " + command);

			// delay a little bit before sending command
			Sleep(_transmitDelay);
			


			try
			{
				// A CommPortException is only logged, and Flush still runs, so the next command is
				// still sent.
				Send(command);
			}
			catch (CommPortException e)
			{
				Debug.WriteLine(e.Message);
			}

			Flush();
		}

		protected void TransmitMenu(DeviceMenu menu)
		{
			// Commands go out in list order, each after TransmitDelay, so a menu of 4 commands
			// takes at least 4 * 250 = 1000 ms by default.
			List<string> commands = CreateDeviceMenuCommand(menu);

			foreach (string command in commands)
				TransmitCommand(command);
		}




		public string WaitForInput()
		{
			// Clearing first means only input that arrives after this call is returned; the check
			// runs every 500 ms with no timeout.
			_lastInput = null;
			while (_lastInput == null)
			{
				Thread.Sleep(500);
			}

			return _lastInput;
		}

		protected void OnInputRecieved(string input)
		{
			_lastInput = input;
		}
	}
}
