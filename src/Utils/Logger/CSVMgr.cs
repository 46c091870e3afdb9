/*
 * Records of the lock workflow in a CSV file in the log folder: a START row, the result row of each
 * Detect, Lock, Unlock and Factory Reset, and a STOP row, each with its time.
 */
using System;
using System.IO;

namespace Utils.Logger
{
    public enum CSVDetectResultType
    {
        PASS,
        FAIL,
    }

    public enum CSVLinkStatus
    {
        CONNECTED,
        DISCONNECTED,
    }

    public enum LogOperationType
    {
        LOCK,
        UNLOCK,
        FACTORY_RESET,
    }

    /// <summary>
    /// Result of a Detect: result and linkStatus hold CSVDetectResultType and CSVLinkStatus values.
    /// </summary>
    public class DetectPattern
    {
        public byte result;
        public byte linkStatus;
        public byte lockStatus;
        public byte[] dongleAddr;
        public byte[] headsetAddr;
        public uint duration;
    }

    /// <summary>
    /// Result of a Lock, Unlock or Factory Reset.
    /// </summary>
    public class OptionalActionPattern
    {
        public byte result;
        public byte[] dongleAddr;
        public byte[] headsetAddr;
        public uint duration;
    }

    public class CSVMgr
    {
        private const string CSV_HEADER = "Time,Operation,Result,Link Status,Lock Status,Dongle Address,Headset Address,Duration(ms)";
        private static readonly CSVMgr m_instance = new CSVMgr();
        private readonly object m_lock = new object();
        private StreamWriter m_writer;

        public static CSVMgr Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Path of the CSV file in the log folder.
        /// </summary>
        private string FilePath
        {
            get { return Path.Combine(LogMgr.Instance.LogFolder, "USBLockResult.csv"); }
        }

        public void UpdateGeneralHeader()
        {
            WriteRow("START");
        }

        public void UpdateDetectResult(DetectPattern pattern)
        {
            WriteRow(string.Join(",", "DETECT", (CSVDetectResultType)pattern.result, (CSVLinkStatus)pattern.linkStatus,
                pattern.lockStatus, ToHex(pattern.dongleAddr), ToHex(pattern.headsetAddr), pattern.duration));
        }

        public void UpdateOptionalActionResult(OptionalActionPattern pattern, LogOperationType operation)
        {
            WriteRow(string.Join(",", operation, (CSVDetectResultType)pattern.result, "", "",
                ToHex(pattern.dongleAddr), ToHex(pattern.headsetAddr), pattern.duration));
        }

        public void UpdateStopTime()
        {
            WriteRow("STOP");
        }

        /// <summary>
        /// Closes the file; the next row opens it again.
        /// </summary>
        public void Close()
        {
            lock (m_lock)
            {
                if (m_writer != null)
                {
                    m_writer.Close();
                    m_writer = null;
                }
            }
        }

        private void WriteRow(string row)
        {
            lock (m_lock)
            {
                if (m_writer == null)
                {
                    Directory.CreateDirectory(LogMgr.Instance.LogFolder);
                    bool isNew = !File.Exists(FilePath);
                    m_writer = new StreamWriter(FilePath, true) { AutoFlush = true };
                    if (isNew)
                    {
                        m_writer.WriteLine(CSV_HEADER);
                    }
                }
                m_writer.WriteLine("{0:yyyy/MM/dd HH:mm:ss.fff},{1}", DateTime.Now, row);
            }
        }

        private static string ToHex(byte[] addr)
        {
            return addr == null ? "" : BitConverter.ToString(addr).Replace("-", " ");
        }
    }
}
