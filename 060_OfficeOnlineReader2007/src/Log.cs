using System;
using System.Configuration;
using System.IO;
using System.Text;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 转换程序日志：每天一个文件，写在 LogFileRoot 下，同时输出到控制台
    /// </summary>
    public class Log
    {
        private static object m_Lock = new object();
        private static readonly string LogFileRoot = ConfigurationSettings.AppSettings["LogFileRoot"] == null ? AppDomain.CurrentDomain.BaseDirectory : ConfigurationSettings.AppSettings["LogFileRoot"];

        public static void AddWinLog(string type, string message, string detail)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2} {3}", DateTime.Now, type, message, detail);
            lock (m_Lock)
            {
                Directory.CreateDirectory(LogFileRoot);
                File.AppendAllText(Path.Combine(LogFileRoot, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), line + Environment.NewLine, Encoding.UTF8);
                Console.WriteLine(line);
            }
        }
    }
}
