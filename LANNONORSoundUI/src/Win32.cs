/*
 * Declares the Windows constants, user32 and kernel32 imports, and broadcast structure used to
 * register a window for device-change notifications and to recognise arrival and removal in
 * WM_DEVICECHANGE messages.
 */
using System;
using Microsoft.VisualBasic;
using System.Runtime.InteropServices;

namespace LANNONORSoundUI
{
    public class Win32
    {
        public const int WM_DEVICECHANGE = 0x219;
        public const int DBT_DEVICEARRIVAL = 0x8000;
        public const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;
        public const int DEVICE_NOTIFY_SERVICE_HANDLE = 1;
        public const int DEVICE_NOTIFY_ALL_INTERFACE_CLASSES = 4;
        public const int DBT_DEVTYP_DEVICEINTERFACE = 5;

        /// <summary>
        /// Returns the notification handle, or zero on failure; Flags says whether the first
        /// argument is a window or a service handle.
        /// </summary>
        [DllImport("user32.DLL", EntryPoint = "RegisterDeviceNotification", SetLastError = true)]
        public static extern IntPtr RegisterDeviceNotification(IntPtr IntPtr, IntPtr NotificationFilter, int Flags);

        [DllImport("user32.DLL", EntryPoint = "UnregisterDeviceNotification", SetLastError = true)]
        public static extern IntPtr UnregisterDeviceNotification(IntPtr IntPtr);

        [DllImport("kernel32.DLL", EntryPoint = "GetLastError")]
        public static extern int GetLastError();

        public static Guid GUID_DEVINTERFACE_USB_DEVICE = new Guid("A5DCBF10-6530-11D2-901F-00C04FB951ED");

        /// <summary>
        /// Sequential layout matches the native structure; dbcc_size must hold its marshaled size,
        /// and dbcc_name is the first character of the trailing device name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public short dbcc_name;
        }
    }
}
