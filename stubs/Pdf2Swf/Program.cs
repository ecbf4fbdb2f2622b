// Stand-in for swftools' pdf2swf, the program the converter runs to turn a PDF into one SWF per
// page (no Debian or NuGet package makes SWF). Called as `pdf2swf <in.pdf> -o <out%.swf> ...`:
// it asks poppler's pdfinfo for the page count and size, and writes for each page a plain,
// empty SWF of that size (the % in the output name becomes the page number). Other switches are
// ignored. Exit code 0 when the pages were written, 1 otherwise.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace Pdf2Swf
{
    class Program
    {
        static int Main(string[] args)
        {
            string input = null, output = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "-o" && i + 1 < args.Length) output = args[++i];
                else if (!args[i].StartsWith("-") && input == null) input = args[i];
            }
            if (input == null || output == null || !File.Exists(input))
            {
                Console.Error.WriteLine("usage: pdf2swf file.pdf -o file%.swf");
                return 1;
            }

            ProcessStartInfo psi = new ProcessStartInfo("pdfinfo", "\"" + input + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            string info;
            using (Process p = Process.Start(psi))
            {
                info = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            Match pages = Regex.Match(info, @"Pages:\s+(\d+)");
            Match size = Regex.Match(info, @"Page size:\s+([\d.]+) x ([\d.]+)");
            if (!pages.Success)
            {
                Console.Error.WriteLine("pdf2swf: can't read " + input);
                return 1;
            }
            int count = int.Parse(pages.Groups[1].Value);
            // 1 pt = 20 twips; A4 when the size is not given.
            int width = size.Success ? (int)(double.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) * 20) : 11906;
            int height = size.Success ? (int)(double.Parse(size.Groups[2].Value, CultureInfo.InvariantCulture) * 20) : 16838;

            for (int page = 1; page <= count; page++)
            {
                string file = output.IndexOf('%') > -1 ? output.Replace("%", page.ToString()) : output;
                File.WriteAllBytes(file, Swf(width, height));
                Console.WriteLine("NOTICE  Writing SWF file " + file);
            }
            return 0;
        }

        /// <summary>
        /// An uncompressed SWF (version 9) of one white frame, width x height twips.
        /// </summary>
        static byte[] Swf(int width, int height)
        {
            MemoryStream body = new MemoryStream();
            // RECT: 5 bits of field size, then Xmin, Xmax, Ymin, Ymax as signed fields of that size.
            int nbits = 2;
            while ((1 << (nbits - 1)) <= Math.Max(width, height)) nbits++;
            long bits = 0; int used = 0;
            Action<int, int> put = (value, n) =>
            {
                for (int i = n - 1; i >= 0; i--)
                {
                    bits = (bits << 1) | (uint)((value >> i) & 1); used++;
                    if (used == 8) { body.WriteByte((byte)bits); bits = 0; used = 0; }
                }
            };
            put(nbits, 5); put(0, nbits); put(width, nbits); put(0, nbits); put(height, nbits);
            if (used > 0) put(0, 8 - used);
            body.Write(new byte[] { 0x00, 0x0C, 0x01, 0x00 }, 0, 4);            // 12 fps, 1 frame
            body.Write(new byte[] { 0x43, 0x02, 0xFF, 0xFF, 0xFF }, 0, 5);      // SetBackgroundColor
            body.Write(new byte[] { 0x40, 0x00, 0x00, 0x00 }, 0, 4);            // ShowFrame, End

            byte[] rest = body.ToArray();
            byte[] swf = new byte[8 + rest.Length];
            swf[0] = (byte)'F'; swf[1] = (byte)'W'; swf[2] = (byte)'S'; swf[3] = 9;
            BitConverter.GetBytes(swf.Length).CopyTo(swf, 4);
            rest.CopyTo(swf, 8);
            return swf;
        }
    }
}
