/*
 * Plain data for device menus: a DeviceMenu holds a title, an ordered list of DeviceMenuItem
 * entries, the active item number and a fallback handler, and AddMenuItem appends items in display
 * order.
 */
using System.Collections.Generic;


namespace BluetoothDevice
{
    public struct DeviceMenuItem
    {
        public string Title;
        public int Id;
        public IDeviceMenuHandler MenuHandler;

        public DeviceMenuItem(string title, int id, IDeviceMenuHandler handler)
        {
            Title = title;
            Id = id;
            MenuHandler = handler;
        }
    }

    public class DeviceMenu
    {
        public string Title;
        public List<DeviceMenuItem> Items;
        public int ActiveItem;
        public bool IsRootMenu;

        /// <summary>
        /// Used for an item whose own MenuHandler is null.
        /// </summary>
        public IDeviceMenuHandler MenuHandler;

        public DeviceMenu(string title)
            : this(title, false)
        {
        }

        public DeviceMenu(string title, bool isRootMenu)
        {
            Title = title;
            IsRootMenu = isRootMenu;

            // 1-based, matching the selection numbers in BluetoothDeviceBase, where item n is
            // Items[n - 1].
            ActiveItem = 1;
            Items = new List<DeviceMenuItem>();
        }

        public void AddMenuItem(int id, string title, IDeviceMenuHandler handler)
        {
            DeviceMenuItem mi = new DeviceMenuItem(title, id, handler);
            Items.Add(mi);
        }


	}
}
