/*
 * Appends timestamped lines to log.txt in the program directory; the tests read the file back to
 * check that failures were logged.
 */
using System;
using System.IO;

namespace FileSearch.Utility
{
    /// <summary>
    /// 日志处理
    /// </summary>
    internal static class LogHandler
    {
        /// <summary>
        /// 日志文件（程序目录下的 log.txt）
        /// </summary>
        public static readonly string kLogFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");

        /// <summary>
        /// 在日志文件末尾追加一行带时间的记录
        /// </summary>
        /// <param name="pMessage">记录内容</param>
        public static void mLogRecord(string pMessage)
        {
            // AppendAllText creates the file if it is missing, and opens and closes it on every
            // call. Hours use the 24-hour HH format.
            File.AppendAllText(kLogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + pMessage + Environment.NewLine);
        }
    }
}
