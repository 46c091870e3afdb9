/*
 * Byte layouts of the dongle's command frames and reply events. A frame starts with the report ID,
 * the command ID and the payload length; a reply starts with COMMON_EVT_DATA and is followed by the
 * command's own event struct.
 */
using System.Runtime.InteropServices;

namespace USBDongleTool.DeviceControl
{
    internal class CmdEvent
    {
        /// <summary>
        /// Frame of a command without payload (detect, lock status query, factory reset).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct NO_PAYLOAD_CMD_DATA
        {
            public byte reportID;
            public byte commandID;
            public byte payloadLength;
        }

        /// <summary>
        /// Frame of the lock command: payload is the address type, the six address bytes and the
        /// lock type (1 lock, 0 unlock).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LOCK_CMD_DATA
        {
            public byte reportID;
            public byte commandID;
            public byte payloadLength;
            public byte headsetAddrType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] headsetAddr;
            public byte lockType;
        }

        /// <summary>
        /// Header of every reply. commandStatus 1 is not accepted, 2 a parameter error.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct COMMON_EVT_DATA
        {
            public byte reportID;
            public byte eventID;
            public byte payloadLength;
            public byte commandStatus;
        }

        /// <summary>
        /// Reply of the detect command: both addresses and the headset's lock state (1 locked).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DETECT_EVT_DATA
        {
            public byte dongleAddrType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] dongleAddr;
            public byte headsetAddrType;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] headsetAddr;
            public byte lockStatus;
        }

        /// <summary>
        /// Reply of the lock command: the lock type done and its status (0 success, 1 fail,
        /// 2 timeout).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct LOCK_EVT_DATA
        {
            public byte lockType;
            public byte status;
        }

        /// <summary>
        /// Reply of the lock status query: the dongle's lock record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DONGLE_LOCK_STATUS_DATA
        {
            public byte lockStatus;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] headsetAddr;
        }
    }
}
