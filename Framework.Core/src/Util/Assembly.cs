/*
 * Loads an assembly file by name from the application's probing folder, returning null when the
 * file is absent.
 */
using System;
using System.IO;

namespace Framework.Core.Util
{
    /// <summary>
    /// 程序集加载
    /// </summary>
    public class Assembly
    {
        /// <summary>
        /// 从程序的bin目录加载程序集文件，不存在时返回null
        /// </summary>
        public static System.Reflection.Assembly GetAssembly(string fileName)
        {
            // Under ASP.NET, RelativeSearchPath points to the bin folder; when it is unset, as in
            // a plain executable, the base directory is used instead.
            string dir = AppDomain.CurrentDomain.RelativeSearchPath;
            if (string.IsNullOrEmpty(dir))
                dir = AppDomain.CurrentDomain.BaseDirectory;
            string path = Path.Combine(dir, fileName.Trim());
            if (!File.Exists(path))
                return null;
            return System.Reflection.Assembly.LoadFrom(path);
        }
    }
}
