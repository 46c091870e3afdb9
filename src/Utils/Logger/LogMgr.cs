/*
 * The tool's log: one file a day in the Log folder beside the program, with a timestamp and a level
 * on every line.
 */
using System;
using System.IO;

namespace Utils.Logger
{
    public enum LogLevel
    {
        DEBUG,
        INFO,
        Error,
        Warning,
        Information,
        Verbose,
    }

    public class LogMgr
    {
        private static readonly LogMgr m_instance = new LogMgr();
        private readonly object m_lock = new object();

        public static LogMgr Instance
        {
            get { return m_instance; }
        }

        /// <summary>
        /// Folder of the log files and of the lock workflow's CSV.
        /// </summary>
        public string LogFolder { get; private set; }

        private LogMgr()
        {
            LogFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
        }

        /// <summary>
        /// Appends a line to the day's log file; worker tasks and native callbacks may call it at
        /// once.
        /// </summary>
        public void WriteLog(LogLevel level, string log)
        {
            DateTime now = DateTime.Now;
            string line = string.Format("{0:yyyy/MM/dd HH:mm:ss.fff} [{1}] {2}{3}", now, level, log, Environment.NewLine);
            lock (m_lock)
            {
                Directory.CreateDirectory(LogFolder);
                File.AppendAllText(Path.Combine(LogFolder, now.ToString("yyyyMMdd") + ".log"), line);
            }
        }
    }
}
