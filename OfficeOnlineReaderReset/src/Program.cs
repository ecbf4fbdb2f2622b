/*
 * Waits three seconds, launches the reader executable found in the current directory, preferring
 * the 2007 build, then exits without waiting for it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace OfficeOnlineReaderReset
{
    class Program
    {
        static void Main(string[] args)
        {
            Thread.Sleep(3000);
            Process proc = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();

            string editor = "OfficeOnlineReader2007.exe";
            // The lookup uses the current directory, not the folder holding this program.
            if ( !File.Exists(Environment.CurrentDirectory + Path.DirectorySeparatorChar + editor)) editor = "OfficeOnlineReader.exe";

            startInfo.FileName = Path.Combine(Environment.CurrentDirectory, editor);
            startInfo.WindowStyle = ProcessWindowStyle.Normal;
            startInfo.WorkingDirectory = Environment.CurrentDirectory + Path.DirectorySeparatorChar;
            proc.StartInfo = startInfo;
            proc.StartInfo.UseShellExecute = false;
            proc.Start(); //起動

            // Exits with code 0 while the started reader keeps running.
            Environment.Exit(0);
        }
    }
}
