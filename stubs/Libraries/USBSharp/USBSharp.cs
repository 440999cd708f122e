// Stand-in for USBSharpNS.USBSharp (a Windows SetupDi/HID wrapper): only the members
// MainForm.GetFirstUsbScalePath and WeighButton_Click use, listing the HID devices as Linux shows
// them (the hidraw class in sysfs). The environment variable TORSAVEL_HID_ROOT names the folder
// that stands for "/" here: its sys/class/hidraw lists the devices and its dev/ holds their device
// files (unset: the machine's own). stubs/scale/ is such a folder, with a stand-in scale.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace USBSharpNS
{
    public class USBSharp
    {
        public string DevicePathName = "";
        public string Manufacturer = "";

        private string root = "/";
        private string[] devices = new string[0];
        private string device;

        [DllImport("libc")]
        private static extern IntPtr realpath(string path, IntPtr resolved);

        [DllImport("libc")]
        private static extern void free(IntPtr p);

        public void CT_HidGuid()
        {
            root = Environment.GetEnvironmentVariable("TORSAVEL_HID_ROOT") ?? "/";
        }

        public void CT_SetupDiGetClassDevs()
        {
            string classFolder = Path.Combine(root, "sys/class/hidraw");
            devices = Directory.Exists(classFolder) ? Directory.GetFileSystemEntries(classFolder) : new string[0];
            Array.Sort(devices, StringComparer.Ordinal);
        }

        /// <summary>1 while memberIndex names a device, 0 past the last one.</summary>
        public int CT_SetupDiEnumDeviceInterfaces(int memberIndex)
        {
            device = memberIndex < devices.Length ? devices[memberIndex] : null;
            return device == null ? 0 : 1;
        }

        /// <summary>Gives the size the detail needs (the device path's length).</summary>
        public int CT_SetupDiGetDeviceInterfaceDetail(ref int requiredSize, int detailSize)
        {
            requiredSize = device == null ? 0 : Path.Combine(root, "dev", Path.GetFileName(device)).Length;
            return device == null ? 0 : 1;
        }

        /// <summary>Sets DevicePathName (dev/hidrawN) and Manufacturer (the USB device's manufacturer
        /// file, two folders up from the hidraw device's "device" link); both empty past the last device.</summary>
        public int CT_SetupDiGetDeviceInterfaceDetailx(ref int requiredSize, int detailSize)
        {
            DevicePathName = device == null ? "" : Path.Combine(root, "dev", Path.GetFileName(device));
            Manufacturer = "";
            IntPtr hidDevice = device == null ? IntPtr.Zero : realpath(Path.Combine(device, "device"), IntPtr.Zero);
            if (hidDevice != IntPtr.Zero)
            {
                string file = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Marshal.PtrToStringAnsi(hidDevice))), "manufacturer");
                free(hidDevice);
                if (File.Exists(file))
                    Manufacturer = File.ReadAllText(file).Trim();
            }
            return device == null ? 0 : 1;
        }
    }
}
