using System;
using System.IO;

namespace BLSoft
{
    public enum ErrorLogType
    {
        TotalError,
        library,
        Mail,
        CONSOLE,
        DBfeed,
        Error
    }

    /// <summary>
    /// Appends time-stamped lines to one log file, shared by the UI and the background workers.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object locker = new object();
        private static string logFile = "ErrorLog.log";

        /// <summary>Starts the log in fileName with the header line.</summary>
        public static void Init(string fileName, string header)
        {
            logFile = fileName;
            Write(header);
        }

        public static void Log(ErrorLogType type, string message)
        {
            Write(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + type + "\t" + message);
        }

        public static void Log(string message)
        {
            Log(ErrorLogType.Error, message);
        }

        private static void Write(string line)
        {
            lock (locker)
            {
                File.AppendAllText(logFile, line + Environment.NewLine);
            }
        }
    }
}
