/*
 * Creates and extracts archives in two ways: by running the WinRAR executable as a hidden process
 * with built command-line arguments, or in process through SharpZipLib's zip streams. The RAR
 * methods find the executable either from the registry or from the WinRAR_Path app setting, block
 * until the process ends, and rethrow failures. The zip methods copy data in 2048-byte chunks and
 * swallow most errors, so an archive or an extraction can end up partial without any exception.
 * Decompress uses IsInsideFolder to drop entries whose resolved path would fall outside the target
 * folder.
 */
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Microsoft.Win32;

namespace OfficeOnlineReader2007
{
    /// <summary>
    /// Every member is static and the class keeps no state, so the methods can be called in any
    /// order.
    /// </summary>
    public class FileCompression
    {
        public FileCompression()
        {
        }
       
        /// <summary>
        /// WinRar压缩
        /// </summary>
        /// <param name="rarPatch">Rar所在目录</param>
        /// <param name="rarFiles">要压缩的文件或目录</param>
        /// <param name="patch">rar存放路径</param>
        /// <param name="rarName">Rar名称</param>
        public static void RARsave(string rarPatch, string rarFiles, string patch, string rarName)
        {
            try
            {
                string fPath;
                // Reads the default value of WinRAR's registered open command; if the key is
                // absent, key is null and the next line throws, and the catch rethrows that.
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"Applications\\WinRAR.exe\\Shell\\Open\\Command");
                object obj = key.GetValue("");
                // The Substring below drops the first character and the last six, so a value
                // shaped like "C:\W\WinRAR.exe" "%1" becomes C:\W\WinRAR.exe.
                fPath = obj.ToString();
                key.Close();
                //获取Rar程序路径  
                fPath = fPath.Substring(1, fPath.Length - 7);
                //压缩路径，要压缩到的目录，并设置压缩包的文件名  
                if (!Directory.Exists(patch))//文件夹不存在创建一个，否则RAR会首先创建这个文件夹  
                    Directory.CreateDirectory(patch);

                //调用WindRAR压缩文件命令行 :添加 -ep1参数，不会包含客户端目录  
                //参数解释 
                //Usage:     winrar <command> -<switch 1> -<switch N> <archive> <files...> <@listfiles...> <path_to_extract>   
                // a       Add files to archive    *压缩文件 
                // <files>           Files to compress //要压缩的文件 
                // -ep1     Exclude base folder from names //不包含文件夹 
                // -o       Overwrite mode   //覆盖 
                // -r          Recurse subdirectories  //参数用于递归目录 
                // <archive>     File name of archive  //要生成的文件 
                string cmdAgrs = string.Format(" a -ep1 -o \"{0}\\{1}\"  \"{2}\"  -r", patch, rarName, rarFiles);
                //创建并配置进程的运行实例  
                System.Diagnostics.ProcessStartInfo sartInfo = new System.Diagnostics.ProcessStartInfo();
                // The archive is named as patch\rarName in the arguments, so it lands in patch;
                // rarPatch only sets the directory against which a relative rarFiles is resolved.
                sartInfo.FileName = fPath;
                sartInfo.Arguments = cmdAgrs;
                sartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;//隐藏运行  
                sartInfo.WorkingDirectory = rarPatch;
                System.Diagnostics.Process objProcess = new System.Diagnostics.Process();
                objProcess.StartInfo = sartInfo;
                objProcess.Start();
                // WaitForExit without a timeout blocks the caller until WinRAR ends; the exit code
                // is not read, so a failed compression still returns normally.
                objProcess.WaitForExit();// 等待返回值  
                objProcess.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// 压缩文件
        /// </summary>
        /// <param name="rarPath">文件路径</param>
        /// <param name="rarName">存放路径</param>
        /// <returns></returns>
        public static bool RAR(string path, string rarPath, string rarName, ref string cmd)
        {
            // WaitForExit with no timeout returns only after the process has ended, so HasExited
            // is then true and the method returns true whenever it does not throw.
            bool RarHasExited = false;
            // Because cmd is a ref parameter, the caller sees it cleared at once and then holds
            // the full argument string, even if starting the process later throws.
            cmd = "";
            try
            {
                // The configured path is trimmed and quoted so a path with spaces still launches;
                // a missing WinRAR_Path setting makes Trim throw, which is rethrown.
                string fPath = string.Format("\"{0}\"", System.Configuration.ConfigurationSettings.AppSettings["WinRAR_Path"].Trim());
                // A .url file from the process's current directory is added to every archive as a
                // further file argument, beside the requested path.
                string systemPath = System.Environment.CurrentDirectory + "\\calveno.url";// 压缩后默认包含个快捷方式，告诉客户从哪里买的
                // -o+ overwrites existing entries; a relative rarName resolves against rarPath,
                // which becomes the working directory below.
                cmd = string.Format(" a  -ep1 -o+ \"{0}\" \"{1}\" \"{2}\"", rarName, path, systemPath);
                //创建并配置进程的运行实例  
                System.Diagnostics.ProcessStartInfo sartInfo = new System.Diagnostics.ProcessStartInfo();
                sartInfo.FileName = fPath;
                sartInfo.Arguments = cmd;
                sartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;//隐藏运行  
                sartInfo.WorkingDirectory = rarPath;
                System.Diagnostics.Process objProcess = new System.Diagnostics.Process();
                objProcess.StartInfo = sartInfo;
                objProcess.Start();
                objProcess.WaitForExit();// 等待返回值  
                if (objProcess.HasExited)
                {
                    RarHasExited = true;
                }
                objProcess.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
            return RarHasExited;
        }

        /// <summary>
        /// Compresses the files with default compression level.
        ///  使用默认压缩级别压缩文件。
        /// </summary>
        /// <param name="filenames">The filenames.文件名</param>
        /// <param name="GzipFileName">Name of the gzip file.Gzip格式的文件名</param>
        public static void Compress(List<FileInfo> fileNames, string GzipFileName, int CompressionLevel, int SleepTimer, bool isReplace)
        {
            // File.Create replaces any existing file at GzipFileName; it runs before the try, so a
            // failure here reaches the caller.
            ZipOutputStream s = new ZipOutputStream(File.Create(GzipFileName));
            try
            {
                s.SetLevel(CompressionLevel);//0 - store only to 9 - means best compression    
                foreach (FileInfo file in fileNames)
                {
                    FileStream fs = null;
                    try
                    {
                        // Read access is requested with sharing, so read-only or in-use files open;
                        // files that still cannot be opened are left out without notice.
                        fs = file.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    }
                    catch
                    { continue; }
                    // size serves as both the request length and the loop flag: it starts at 2048
                    // so the first Read runs, each later Read asks for no more than the previous
                    // one returned, and a return of 0 at end of file ends the loop.
                    byte[] buffer = new byte[2048];
                    int size = 2048;
                    // Entries carry only the file name, so files from different folders are stored
                    // flat at the archive root.
                    ZipEntry entry = new ZipEntry(Path.GetFileName(file.Name));
                    // Stamps the entry with the earlier of the creation and last-write times; for
                    // example, created at 10:00 and last written at 09:00 gives 09:00.
                    entry.DateTime = file.CreationTime > file.LastWriteTime ? file.LastWriteTime : file.CreationTime;
                    s.PutNextEntry(entry);
                    while (size > 0)
                    {
                        size = fs.Read(buffer, 0, size);
                        if (size > 0)
                        { s.Write(buffer, 0, size); }

                    }
                    fs.Close();
                    // Pauses SleepTimer milliseconds after each file added, so the whole run takes
                    // that much longer per file.
                    System.Threading.Thread.Sleep(SleepTimer);
                }
            }
            catch
            { }
            finally
            {
                // Finish writes the zip directory even after an error was swallowed above, so the
                // archive stays readable with the entries completed so far; Close then releases
                // the output file.
                s.Finish();
                s.Close();
            }
        }
        /// <summary>
        /// 解压rar
        /// </summary>
        /// <param name="rarfilepath"></param>
        /// <param name="filepath"></param>
        public static bool DecompressRar(string rarfilepath, string filepath)
        {
            bool RarHasExited = false;
            try
            {
                // Unlike in RAR, the configured path is not trimmed here.
                string fPath = string.Format("\"{0}\"", System.Configuration.ConfigurationSettings.AppSettings["WinRAR_Path"]);
                // X extracts with the stored paths into filepath; no WorkingDirectory is set, so
                // relative paths resolve against the current directory.
                string cmd = " X \"" + rarfilepath + "\" \"" + filepath + "\"";
                //Usage:     winrar <command> -<switch 1> -<switch N> <archive> <files...> <@listfiles...> <path_to_extract\>     
                // x       Extract files with full path    
                //创建并配置进程的运行实例  
                System.Diagnostics.ProcessStartInfo sartInfo = new System.Diagnostics.ProcessStartInfo();
                sartInfo.FileName = fPath;
                sartInfo.Arguments = cmd;
                sartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;//隐藏运行  
                System.Diagnostics.Process objProcess = new System.Diagnostics.Process();
                objProcess.StartInfo = sartInfo;
                objProcess.Start();
                objProcess.WaitForExit();// 等待返回值  
                // As in RAR, the result is true whenever the method returns rather than throws.
                if (objProcess.HasExited)
                {
                    RarHasExited = true;
                }
                objProcess.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
            return RarHasExited;
        }

        /// <summary>
        /// Decompresses the gzip file.
        ///  解压缩Gzip文件。
        /// </summary>
        /// <param name="GzipFile">The gzip file.</param>
        /// <param name="targetPath">The target path.</param>
        public static void Decompress(string GzipFile, string targetPath)
        {
            string GZipDir = targetPath;

            if (!Directory.Exists(GZipDir))
                Directory.CreateDirectory(GZipDir);

            string extractDir = GZipDir;

            int size;
            byte[] buffer = new byte[2048];
            // Outer failures, such as a missing or corrupt archive, end extraction silently and
            // leave any files already written.
            try
            {
                ZipEntry entry = null;
                using (ZipInputStream s = new ZipInputStream(File.OpenRead(GzipFile)))
                {
                    while ((entry = s.GetNextEntry()) != null)
                    {
                        // Each entry name is joined to the target folder and checked; names such
                        // as ..\x, or absolute ones that resolve outside the folder, are skipped
                        // without notice.
                        if (!IsInsideFolder(extractDir, extractDir + Path.DirectorySeparatorChar + entry.Name))
                        {
                            continue;
                        }
                        if (entry.IsDirectory)
                        {
                            if (!Directory.Exists(extractDir + Path.DirectorySeparatorChar + entry.Name))
                            {
                                try
                                {
                                    Directory.CreateDirectory(extractDir + Path.DirectorySeparatorChar + entry.Name);
                                }
                                catch
                                { }
                            }
                        }
                        else
                        {
                            // A failure while writing one entry is swallowed, and extraction moves
                            // on to the next entry.
                            try
                            {
                                // An entry with an empty name is skipped.
                                if (entry.Name != string.Empty)
                                {
                                    // The parent folders are created for each file because an
                                    // archive may list files without separate directory entries.
                                    Directory.CreateDirectory(Path.GetDirectoryName(extractDir + Path.DirectorySeparatorChar + entry.Name));
                                    // File.Create overwrites an existing file of the same name.
                                    using (FileStream streamWriter = File.Create(extractDir + Path.DirectorySeparatorChar + entry.Name))//创建文件
                                    {
                                        while (true)
                                        {//写入文件
                                            // Read on ZipInputStream returns only the current
                                            // entry's data and 0 at its end, so this loop copies
                                            // exactly one entry.
                                            size = s.Read(buffer, 0, buffer.Length);
                                            if (size > 0)
                                            {
                                                streamWriter.Write(buffer, 0, size);
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                        streamWriter.Close();
                                    }
                                }
                            }
                            catch
                            { }
                        }
                    }
                    s.Close();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resolves both paths to full form and tests whether target lies under baseDir.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string target)
        {
            try
            {
                // Appending the separator stops prefix matches on sibling folders: with base
                // C:\out the root is C:\out\, so C:\outside\a.txt fails while C:\out\a.txt passes;
                // an empty base means the current directory.
                string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(target);
                // The comparison ignores case, so C:\OUT\a.txt also counts as inside C:\out.
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                // A path that cannot be resolved, for example one with invalid characters, counts
                // as outside, so its entry is skipped.
                return false;
            }
        }
    }
}
