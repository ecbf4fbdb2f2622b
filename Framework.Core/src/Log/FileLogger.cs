/*
 * Appends timestamped log lines to one text file per category per day. Info and Error both go
 * through Write. Write reads the LogPath setting on every call, creates the directory if needed
 * and appends under a lock. Subclasses only change the category that prefixes the file name, which
 * is followed by the eight-digit year, month and day.
 */
using System;
using System.Configuration;
using System.IO;

namespace Framework.Core.Log
{
    /// <summary>
    /// 文件日志：写入 LogPath 设置的目录（默认为程序目录下的 Log），每类每天一个文件
    /// </summary>
    public class FileLogger : ILogger
    {
        /// <summary>
        /// The field is static in the base class, so one lock is shared by every FileLogger and
        /// subclass instance in the process. It does not coordinate writes from other processes.
        /// </summary>
        private static readonly object sync = new object();

        protected virtual string Category
        {
            get { return "Business"; }
        }

        public void Info(object message)
        {
            Write("INFO", message);
        }

        public void Error(object message)
        {
            Write("ERROR", message);
        }

        private void Write(string level, object message)
        {
            string dir = ConfigurationManager.AppSettings["LogPath"];
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            string file = Path.Combine(dir, Category + DateTime.Now.ToString("yyyyMMdd") + ".log");
            lock (sync)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + level + " " + message + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// 工作流日志
    /// </summary>
    public class WFFileLogger : FileLogger
    {
        protected override string Category
        {
            get { return "WorkFlow"; }
        }
    }

    /// <summary>
    /// 系统管理日志
    /// </summary>
    public class SMFileLogger : FileLogger
    {
        protected override string Category
        {
            get { return "SystemManage"; }
        }
    }
}
