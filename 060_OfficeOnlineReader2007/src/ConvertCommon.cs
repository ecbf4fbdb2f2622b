using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using LogicLayer.Model;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// 转换线程共用：文档目录、文件名，以及运行外部转换程序
    /// </summary>
    public class ConvertCommon
    {
        // 设置在第一次用到时读一次（Mono 里用过 System.Web 的 HttpUtility 后 AppSettings 就读不到了）
        private static readonly string FileRoot = ConfigurationSettings.AppSettings["FileRoot"];
        private static readonly int TimeOut = ConfigurationSettings.AppSettings["ConvertTimeOut"] == null ? 300 : int.Parse(ConfigurationSettings.AppSettings["ConvertTimeOut"]);

        /// <summary>
        /// 文档所在目录：FileRoot + TempFileName（TempFileName 里的 \ 按本机目录分隔符处理）
        /// </summary>
        public static string DocDir(FlexPaperInfo fpi)
        {
            string fileRoot = (fpi.FileRoot != null && fpi.FileRoot != "") ? fpi.FileRoot : FileRoot;
            return Path.Combine(fileRoot, fpi.TempFileName.Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// 保存的文件名，IsCompress=1 时 FilePath 是加密的
        /// </summary>
        public static string RealFileName(FlexPaperInfo fpi)
        {
            return fpi.IsCompress == 1 ? HostControler.RijndaelHelper.DecryptDES(fpi.FilePath) : fpi.FilePath;
        }

        /// <summary>
        /// 运行外部程序，等它结束（超过 ConvertTimeOut 秒则结束它），返回它的输出；退出码不为0时抛出异常
        /// </summary>
        public static string Run(string fileName, string arguments)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(fileName, arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (Process proc = Process.Start(startInfo))
            {
                Task<string> output = proc.StandardOutput.ReadToEndAsync();
                Task<string> error = proc.StandardError.ReadToEndAsync();
                if (!proc.WaitForExit(TimeOut * 1000))
                {
                    proc.Kill();
                    throw new TimeoutException(fileName + " 超时（" + TimeOut + "秒）");
                }
                if (proc.ExitCode != 0) throw new Exception(fileName + " 退出码 " + proc.ExitCode + "：" + error.Result);
                return output.Result;
            }
        }
    }
}
