/*
 * Declarations of the native HID library that both modes drive: the lock-mode request and reply
 * calls and the HID Talk report calls, with the types they pass across. Here the library is the
 * stand-in built from stubs/RTKHIDLib.c.
 */
using System;
using System.Runtime.InteropServices;

namespace USBDongleTool.Dll
{
    /// <summary>
    /// Selects which workflow the native library serves.
    /// </summary>
    public enum MUTUAL_TYPE
    {
        USBLOCK = 0,
    }

    /// <summary>
    /// Kind of request sent by RTKHIDSendRequest.
    /// </summary>
    public enum REQUEST_TYPE
    {
        REQ_COMMAND_WITH_COMPLETE = 0,
    }

    /// <summary>
    /// IDs of the dongle to enumerate and the report IDs its frames use.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct USB_DONGLE_SETTINGS
    {
        public ushort vid;
        public ushort pid;
        public byte featureReportId;
        public byte inReportId;
    }

    /// <summary>
    /// One report collection of a HID device: how many report IDs it holds, and the IDs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HID_REPORT
    {
        public ushort IdNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ReportIDs;
    }

    /// <summary>
    /// One entry of the device table that RTKHIDTalkGetDevices fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct HID_DEVICE_INFO
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string DevicePathName;
        public ushort ReportNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public HID_REPORT[] Report;
        public ushort InputReportByteLength;
        public ushort OutputReportByteLength;
        public ushort FeatureReportByteLength;
    }

    public static class ImportLib
    {
        private const string DLL_NAME = "RTKHIDLib.dll";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void HIDReportCallbackDelegate(IntPtr pBuf, uint len);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void HIDReportErrCallbackDelegate(int reason);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void HIDInputDelegate(IntPtr pBuf, ushort len);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKSeMutualType(MUTUAL_TYPE type);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDEnumDevice(USB_DONGLE_SETTINGS settings);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDOpenDevice();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDRegisterErrCallback(HIDReportErrCallbackDelegate callback);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDUnRegisterCallback();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDUnRegisterErrCallback();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDCloseDevice();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDClearListenEvent();

        /// <summary>
        /// Sends one command frame; the reply is handed to callback before the call returns.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDSendRequest(REQUEST_TYPE type, byte commandId, IntPtr pCmd, uint cmdLen,
            HIDReportCallbackDelegate callback, byte eventId, bool isWait, uint timeout);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkDetectDevices();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkGetDeviceNumber();

        /// <summary>
        /// Copies the device table into pDevices, which holds RTKHIDTalkGetDeviceNumber entries.
        /// </summary>
        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkGetDevices(IntPtr pDevices);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkInputRegisterCallback(HIDInputDelegate callback);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public static extern int RTKHIDTalkStartListen(string devicePathName);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkStopListen();

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkSetOutputReport(IntPtr pData, ushort outSize, ushort inSize);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkGetFeature(IntPtr pData, ushort size, ushort inSize);

        [DllImport(DLL_NAME, CallingConvention = CallingConvention.Cdecl)]
        public static extern int RTKHIDTalkSetFeature(IntPtr pData, ushort size, ushort inSize);
    }
}
