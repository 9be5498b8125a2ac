using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PS21_Configuration
{
    /// <summary>
    /// Asks Windows to tell a window (WM_DEVICECHANGE) when a device of an interface class
    /// arrives or is removed.
    /// </summary>
    class DeviceNotification
    {
        /// <summary>
        /// Message sent to the window when a device arrives or is removed.
        /// </summary>
        public const int WM_DEVICECHANGE = 0x0219;

        /// <summary>
        /// WM_DEVICECHANGE wParam: a device has arrived.
        /// </summary>
        public const int DBT_DEVICEARRIVAL = 0x8000;

        /// <summary>
        /// WM_DEVICECHANGE wParam: a device has been removed.
        /// </summary>
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        /// <summary>
        /// dbch_devicetype of a device interface broadcast.
        /// </summary>
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>
        /// RegisterDeviceNotification: the recipient is a window handle.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        /// <summary>
        /// Byte offset of dbcc_name in DEV_BROADCAST_DEVICEINTERFACE.
        /// </summary>
        private const int c_nNameOffset = 28;

        /// <summary>
        /// Header of every device broadcast.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_HDR
        {
            /// <summary>Size of the whole broadcast in bytes.</summary>
            public int dbch_size;
            /// <summary>Kind of broadcast (DBT_DEVTYP_...).</summary>
            public int dbch_devicetype;
            /// <summary>Reserved.</summary>
            public int dbch_reserved;
        }

        /// <summary>
        /// Device interface broadcast; here the filter, so the name is empty.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            /// <summary>Size of the whole broadcast in bytes.</summary>
            public int dbcc_size;
            /// <summary>DBT_DEVTYP_DEVICEINTERFACE.</summary>
            public int dbcc_devicetype;
            /// <summary>Reserved.</summary>
            public int dbcc_reserved;
            /// <summary>Device interface class.</summary>
            public Guid dbcc_classguid;
            /// <summary>First character of the device path.</summary>
            public short dbcc_name;
        }

        /// <summary>
        /// Registers a window to receive WM_DEVICECHANGE for a device interface class.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr Recipient, IntPtr NotificationFilter, int Flags);

        /// <summary>
        /// Registers the window to receive WM_DEVICECHANGE when a device of the class arrives
        /// or is removed.
        /// </summary>
        /// <param name="WindowHandle">window to tell</param>
        /// <param name="ClassGuid">device interface class</param>
        /// <param name="DeviceNotificationHandle">receives the notification handle</param>
        public static void RegisterForDeviceNotifications(IntPtr WindowHandle, Guid ClassGuid, ref IntPtr DeviceNotificationHandle)
        {
            DEV_BROADCAST_DEVICEINTERFACE Filter = new DEV_BROADCAST_DEVICEINTERFACE();
            Filter.dbcc_size = Marshal.SizeOf(Filter);
            Filter.dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE;
            Filter.dbcc_reserved = 0;
            Filter.dbcc_classguid = ClassGuid;

            IntPtr pFilter = Marshal.AllocHGlobal(Filter.dbcc_size);
            try
            {
                Marshal.StructureToPtr(Filter, pFilter, false);
                DeviceNotificationHandle = RegisterDeviceNotification(WindowHandle, pFilter, DEVICE_NOTIFY_WINDOW_HANDLE);
                if (DeviceNotificationHandle == IntPtr.Zero)
                {
                    throw new DeviceNotificationException(string.Format("{0} API (RegisterDeviceNotification) Last Error: {1}",
                                                     MethodBase.GetCurrentMethod(), Api.GetLastError()));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(pFilter);
            }
        }

        /// <summary>
        /// Tells whether a WM_DEVICECHANGE message names the device path (case-insensitive).
        /// </summary>
        /// <param name="m">the WM_DEVICECHANGE message</param>
        /// <param name="DevicePathName">device path as passed to CreateFile</param>
        /// <returns>true when the message is about that device</returns>
        public static bool DeviceNameMatch(Message m, string DevicePathName)
        {
            if (m.LParam == IntPtr.Zero)
            {
                return false;
            }

            DEV_BROADCAST_HDR Header = (DEV_BROADCAST_HDR)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_HDR));
            if (Header.dbch_devicetype != DBT_DEVTYP_DEVICEINTERFACE)
            {
                return false;
            }

            string sName = Marshal.PtrToStringAuto(new IntPtr(m.LParam.ToInt64() + c_nNameOffset));
            return string.Compare(sName, DevicePathName, StringComparison.OrdinalIgnoreCase) == 0;
        }
    }
}
