/*
 * Drives the converter's workers on generated inputs and checks the files they leave behind. A
 * docx built as a zip becomes a PDF, a hand-written PDF becomes one SWF per page plus a JPEG
 * thumbnail, a zip's entries become a tree of node codes, and URLs become a sitemap. NewDir gives
 * each test its own temp folder, and Zip and Pdf write the inputs from plain text. The last two
 * tests start the converter executable and its reset helper under mono as separate processes. They
 * judge the results by console output or by a file the started program writes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using OfficeOnlineReader2007;
using Xunit;

namespace Tests.Converter
{
    /// <summary>
    /// The converter's workers called directly (their queue reads stop at the licence), and the
    /// converter and its restart helper started as programs.
    /// </summary>
    public class ConverterTests
    {
        static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "conv_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Arguments come in name/text pairs; a name ending in "/" with empty text makes a folder
        /// entry.
        /// </summary>
        static void Zip(string file, params string[] nameAndText)
        {
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
                for (int i = 0; i < nameAndText.Length; i += 2)
                    using (StreamWriter w = new StreamWriter(zip.CreateEntry(nameAndText[i]).Open()))
                        w.Write(nameAndText[i + 1]);
        }

        /// <summary>A PDF of the given number of A4 pages.</summary>
        static void Pdf(string file, int pages)
        {
            // Object 1 is the catalog, object 2 the page tree, and objects from 3 onward the
            // pages, so page i is object 3 + i.
            List<string> objs = new List<string>();
            objs.Add("<< /Type /Catalog /Pages 2 0 R >>");
            objs.Add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pages).Select(i => (3 + i) + " 0 R")) + "] /Count " + pages + " >>");
            // Every page gets the A4 MediaBox of 595 by 842 points.
            for (int i = 0; i < pages; i++) objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>");
            StringBuilder sb = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                // Each offset is taken before its object is written; ASCII output makes character
                // counts equal byte offsets, which the xref table needs.
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            // The table has one entry per object plus the free entry 0; for 2 pages that is
            // objects 1 to 4, so the section header is "0 5".
            sb.Append("xref\n0 ").Append(objs.Count + 1).Append("\n0000000000 65535 f \n");
            // Offsets are padded to ten digits, the fixed width of an xref entry.
            foreach (int o in offsets) sb.Append(o.ToString("0000000000")).Append(" 00000 n \n");
            // startxref points back at the offset of the xref keyword recorded above.
            sb.Append("trailer\n<< /Size ").Append(objs.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllText(file, sb.ToString(), Encoding.ASCII);
        }

        [Fact]
        public void OfficeDocumentBecomesPdfUnderTheNameTheQueueExpects()
        {
            string dir = NewDir();
            string docx = Path.Combine(dir, "ABC123.docx");
            Zip(docx,
                "[Content_Types].xml", "<?xml version=\"1.0\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>",
                "_rels/.rels", "<?xml version=\"1.0\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"r1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>",
                "word/document.xml", "<?xml version=\"1.0\"?><w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body><w:p><w:r><w:t>Hello</w:t></w:r></w:p></w:body></w:document>");

            // DealPdf names the PDF after the lowercased stored name.
            string pdf = Path.Combine(dir, "abc123.pdf");
            // The PDF path is the lowercased name the queue looks for, while the source keeps its
            // upper-case name.
            ConvertToPdf_OpenOffice.ConvertPdf(docx, pdf);

            Assert.StartsWith("%PDF", File.ReadAllText(pdf));
            // On a case-sensitive file system this shows that no PDF was written under the
            // source's casing.
            Assert.False(File.Exists(Path.Combine(dir, "ABC123.pdf")));
        }

        [Fact]
        public void PdfBecomesOneSwfPerPageAndAThumbnail()
        {
            string dir = NewDir();
            string pdf = Path.Combine(dir, "doc.pdf");
            Pdf(pdf, 2);

            // The return value is the page count, and each page is written as prefix plus page
            // number, so page 2 is guid2.swf.
            Assert.Equal(2, ConvertToSwf.ConvertSwf(pdf, dir, "guid"));
            ConvertToSwf.ConvertPic(pdf, Path.Combine(dir, "pic.jpg"));

            FlashInfo2 page = new FlashInfo2(Path.Combine(dir, "guid2.swf"));
            // The frame size follows the page's MediaBox of 595 by 842.
            Assert.Equal(595, page.Width);
            Assert.Equal(842, page.Height);
            byte[] jpg = File.ReadAllBytes(Path.Combine(dir, "pic.jpg"));
            // FF D8 is the start-of-image marker that every JPEG begins with.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2).ToArray());
        }

        [Fact]
        public void BrokenPdfFailsTheConversion()
        {
            string dir = NewDir();
            string pdf = Path.Combine(dir, "bad.pdf");
            File.WriteAllText(pdf, "not a pdf");

            // Any exception type counts; the only requirement is that the conversion does not
            // succeed.
            Assert.ThrowsAny<Exception>(() => ConvertToSwf.ConvertSwf(pdf, dir, "guid"));
        }

        [Fact]
        public void CompressedSwfIsReadByFlashInfoOnly()
        {
            string dir = NewDir();
            string pdf = Path.Combine(dir, "doc.pdf");
            Pdf(pdf, 1);
            ConvertToSwf.ConvertSwf(pdf, dir, "p");
            byte[] fws = File.ReadAllBytes(Path.Combine(dir, "p1.swf"));
            // CWS: the same 8-byte header, then the rest as a zlib stream.
            MemoryStream cws = new MemoryStream();
            // Bytes 3 to 7 of the uncompressed header, the version and file length, are copied
            // after the new signature.
            cws.Write(new byte[] { (byte)'C', (byte)'W', (byte)'S' }, 0, 3);
            cws.Write(fws, 3, 5);
            // DeflateStream writes raw deflate data, so the two zlib header bytes are written by
            // hand before it.
            cws.Write(new byte[] { 0x78, 0x9C }, 0, 2);
            // leaveOpen keeps cws usable after the deflater is disposed, and disposing flushes the
            // last block before ToArray reads it.
            using (DeflateStream z = new DeflateStream(cws, CompressionMode.Compress, true)) z.Write(fws, 8, fws.Length - 8);
            string swf = Path.Combine(dir, "c.swf");
            File.WriteAllBytes(swf, cws.ToArray());

            // FlashInfo inflates the body and still finds the page height of 842.
            Assert.Equal(842, new FlashInfo(swf).Height);
            Assert.ThrowsAny<Exception>(() => new FlashInfo2(swf));
        }

        [Fact]
        public void ArchiveEntriesGetFiveDigitsPerLevel()
        {
            string dir = NewDir();
            string zip = Path.Combine(dir, "a.zip");
            // c.txt is stored before a.txt, yet a.txt receives the first child code below.
            Zip(zip, "b.txt", "1", "dir/", "", "dir/c.txt", "2", "dir/a.txt", "3");

            // Each level adds five digits: the top entries get 00001 and 00002, and dir's children
            // get 00002 followed by five digits of their own.
            var mulu = ConvertToRARMulu.GetMulu(zip, Path.Combine(dir, "7"), 7);

            Assert.Equal(new[] { "00001:b.txt", "00002:dir", "0000200001:a.txt", "0000200002:c.txt" },
                mulu.Select(m => m.NodeCode + ":" + m.Title).OrderBy(s => s).ToArray());
            // The number passed in becomes the DocID of every entry.
            Assert.All(mulu, m => Assert.Equal(7, m.DocID));

            // An archive that holds no folder entries gives the same tree.
            string zip2 = Path.Combine(dir, "b.zip");
            Zip(zip2, "b.txt", "1", "dir/c.txt", "2");
            // The dir node is made from the path of dir/c.txt alone.
            Assert.Equal(new[] { "00001:b.txt", "00002:dir", "0000200001:c.txt" },
                ConvertToRARMulu.GetMulu(zip2, Path.Combine(dir, "8"), 8).Select(m => m.NodeCode + ":" + m.Title).OrderBy(s => s).ToArray());
        }

        [Fact]
        public void SiteMapListsTheUrlsPerHost()
        {
            // This writes book_google.xml into a folder named after the host, h, under the base
            // directory.
            OfficeOnlineReader2007.SiteMap.CreateSiteMapTxt.Instance.createSiteXml_google(
                new List<string> { "http://h/p-1.html", "http://h/d-1.html?a=1&b=2" }, "h", "book");

            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "h", "book_google.xml"));
            Assert.Contains("<loc>http://h/p-1.html</loc>", xml);
            // The & in a query string is escaped as &amp; inside loc.
            Assert.Contains("<loc>http://h/d-1.html?a=1&amp;b=2</loc>", xml);
        }

        [Fact]
        public void ConverterStartsAndStopsAtTheLicence()
        {
            string dir = NewDir();
            // The converter runs under mono in a fresh working folder, so anything it writes
            // relative to that folder stays there.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfficeOnlineReader2007.exe") + "\"");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                StringBuilder output = new StringBuilder();
                // Output lines arrive on another thread, so the appends take a lock.
                p.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
                p.BeginOutputReadLine();
                // Polls up to 100 × 100 ms = 10 s for the line that shows the Book SWF worker has
                // been reached.
                for (int i = 0; i < 100 && !output.ToString().Contains("ConvertToSwf_Book"); i++) Thread.Sleep(100);
                // SIGTERM asks for a normal shutdown, which must finish within 20 s and print the
                // closing message.
                Process.Start("kill", "-TERM " + p.Id).WaitForExit();
                Assert.True(p.WaitForExit(20000));
                string log = output.ToString();
                Assert.Contains("DealThread转换程序已经开启", log);
                // The PDF worker's read is expected to fail with a "not licensed" message in its
                // log line.
                Assert.Matches(@"\[ConvertToPdf_Book\] 读取数据失败 .*not licensed", log);
                Assert.Contains("DealThread转换程序已经关闭", log);
            }
        }
            [Fact]
        public void ResetStartsTheConverterOfItsFolder()
        {
            string dir = NewDir();
            string marker = Path.Combine(dir, "started.txt");
            // A converter that only leaves a file behind.
            var options = new System.CodeDom.Compiler.CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(dir, "OfficeOnlineReader2007.exe") };
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options,
                "class P { static void Main() { System.IO.File.WriteAllText(\"started.txt\", System.Environment.CurrentDirectory); } }");
            Assert.Empty(compiled.Errors);

            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "OfficeOnlineReaderReset.exe") + "\"");
            psi.WorkingDirectory = dir;
            psi.UseShellExecute = false;
            // The helper itself must exit within 20 s.
            using (Process p = Process.Start(psi)) Assert.True(p.WaitForExit(20000));
            // The marker can appear after the helper exits, so it is polled for up to 10 s.
            for (int i = 0; i < 100 && !File.Exists(marker); i++) Thread.Sleep(100);

            // The program wrote its current directory, so this shows it was started in dir; a
            // trailing "/" is trimmed before comparing.
            Assert.Equal(dir, File.ReadAllText(marker).TrimEnd('/'));
        }
    }
}
