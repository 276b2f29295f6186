/*
 * Appends timestamped lines to a text file named after the current day, in a Log folder under the
 * application base directory, which DirectoryHelper creates if needed on every call.
 */
using System;
using System.IO;

namespace Common
{
    /// <summary>
    /// 日志帮助类
    /// </summary>
    public class LogHelper
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 写日志：把时间和内容作为一行，追加到程序目录下 Log 文件夹里当天的文本文件
        /// </summary>
        /// <param name="msg">日志内容</param>
        public static void WriteLog(string msg)
        {
            string dir = DirectoryHelper.GetPhysicalDirAndCreate(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string path = Path.Combine(dir, DateTime.Now.ToString("yyyyMMdd") + ".txt");
            // The shared lock lets only one thread in this process append at a time.
            lock (locker)
            {
                File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + msg + Environment.NewLine);
            }
        }
    }
}
