/*
 * Opens the first present USB device interface whose device path contains one of two vendor IDs.
 * It enumerates the interfaces with SetupAPI, reads each detail path and opens that path with
 * CreateFile. The handle is wrapped in a read-write FileStream stored in the inherited fileStream,
 * and isConnected is set. The device information list is destroyed on every return after it is
 * created, and false comes back when no matching interface opens.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// USB port pipe communications object.
    /// </summary>
    public class USBPipe : CommBase
    {
        public override string ConnectionString
        {
            get
            {
                return "DIAGNOSTIC INTERFACE USB\r\n";
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public USBPipe()
        {
        }

        /// <summary>
        /// Opens the USB port pipe.
        /// </summary>
        /// <returns>True if the connection was opened.</returns>
        public override bool Connect()
        {
            uint memberIndex = 0;

            // The device interface class queried by both SetupDiGetClassDevs and
            // SetupDiEnumDeviceInterfaces; DIGCF_DEVICEINTERFACE makes the call read it as an
            // interface class.
            Guid gClsid = new Guid("{0xa5dcbf10, 0x6530, 0x11d2, {0x90, 0x1f, 0x00, 0xc0, 0x4f, 0xb9, 0x51, 0xed}}");
            IntPtr hDevInfo = SetupDiGetClassDevs(ref gClsid, IntPtr.Zero, IntPtr.Zero, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE);
            if (hDevInfo.ToInt64() == INVALID_HANDLE_VALUE)
                return false;

            SP_DEVICE_INTERFACE_DATA deviceInterfaceData = new SP_DEVICE_INTERFACE_DATA();
            deviceInterfaceData.cbSize = (uint)Marshal.SizeOf(deviceInterfaceData);
            while (SetupDiEnumDeviceInterfaces(hDevInfo, IntPtr.Zero, ref gClsid, memberIndex, ref deviceInterfaceData))
            {
                SP_DEVINFO_DATA devInfoData = new SP_DEVINFO_DATA();
                devInfoData.cbSize = (uint)Marshal.SizeOf(devInfoData);

                SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData = new SP_DEVICE_INTERFACE_DETAIL_DATA();

                // cbSize must equal the native header size of the detail structure, not its
                // managed size: 8 in a 64-bit process because of padding, and for example 4 + 2 =
                // 6 in a 32-bit Unicode process.
                if (IntPtr.Size == 8) // for 64 bit operating systems
                    deviceInterfaceDetailData.cbSize = 8;
                else // for 32 bit systems
                    deviceInterfaceDetailData.cbSize = 4 + (uint)Marshal.SystemDefaultCharSize;

                uint nRequiredSize = 0;
                uint nBytes = 255;
                if (SetupDiGetDeviceInterfaceDetail(hDevInfo, ref deviceInterfaceData, ref deviceInterfaceDetailData, nBytes, out nRequiredSize, ref devInfoData))
                {
                    // The match ignores case, so a path holding VID_1203 also matches, and paths
                    // without either ID fall through to the next member.
                    if (deviceInterfaceDetailData.DevicePath.IndexOf("vid_1203", StringComparison.OrdinalIgnoreCase) != -1 || deviceInterfaceDetailData.DevicePath.IndexOf("vid_1BD8", StringComparison.OrdinalIgnoreCase) != -1)
                    {
                        // Asks for read and write access, lets others read and write, and opens
                        // only an existing device.
                        SafeFileHandle handle = CreateFile(deviceInterfaceDetailData.DevicePath, 0xC0000000, 3, IntPtr.Zero, 3, FILE_ATTRIBUTE_NORMAL, IntPtr.Zero);
                        // An invalid handle does not end the search; the loop moves on to the next
                        // interface.
                        if (!handle.IsInvalid)
                        {
                            try
                            {
                                fileStream = new FileStream(handle, FileAccess.ReadWrite);
                                isConnected = true;
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                                SetupDiDestroyDeviceInfoList(hDevInfo);
                                return false;
                            }

                            SetupDiDestroyDeviceInfoList(hDevInfo);
                            return isConnected;
                        }
                    }
                }

                memberIndex++;
            }

            SetupDiDestroyDeviceInfoList(hDevInfo);

            return false;
        }
    }
}
