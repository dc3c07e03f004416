using System;
using System.IO;
using System.Windows.Forms;

namespace Evritra.MelneVo.Common
{
    /// <summary>
    /// 日志级别, written with each log line as its priority.
    /// </summary>
    public enum LogLevel
    {
        Exception = 1,
    }

    /// <summary>
    /// 日志: appends dated lines to Log\AppShop_yyyyMMdd.log beside the program; a failed write is dropped.
    /// </summary>
    public static class Logging
    {
        private static readonly object lockWrite = new object();

        public static void WriteLog(string message)
        {
            WriteLog(message, "General", 0);
        }

        public static void WriteLog(string message, string category, int priority)
        {
            try
            {
                string directory = Path.Combine(Application.StartupPath, "Log");
                Directory.CreateDirectory(directory);
                string file = Path.Combine(directory, "AppShop_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
                string line = string.Format("{0} [{1}:{2}] {3}{4}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), category, priority, message, Environment.NewLine);
                lock (lockWrite)
                {
                    File.AppendAllText(file, line);
                }
            }
            catch
            {
            }
        }
    }
}
