/*
 * Extracts a PDF's text with pdftotext, and finds the first page at or after a given page whose
 * text, split on "@nts@", contains a key.
 */
using System;
using System.Diagnostics;

/// <summary>
/// PDF 全文：取出 PDF 的文字（各页以分隔符连接，由 Debian 的 pdftotext 取字），在全文中从指定页起查找关键字
/// </summary>
public class PDFParser
{
    /// <summary>
    /// PDF 的文字，页与页之间以 separator 分隔
    /// </summary>
    public static string parseUsingPDFBox(string pdfPath, string separator)
    {
        ProcessStartInfo info = new ProcessStartInfo("pdftotext", "-enc UTF-8 \"" + pdfPath + "\" -");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.StandardOutputEncoding = System.Text.Encoding.UTF8;
        using (Process process = Process.Start(info))
        {
            // Reading all output before WaitForExit keeps the child process from blocking on a
            // full pipe.
            string text = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // pdftotext ends every page with a form feed; trimming the last one avoids an empty
            // final page before the rest become separators.
            return text.TrimEnd('\f').Replace("\f", separator);
        }
    }

    /// <summary>
    /// 从第 page 页（1 起）起第一个含 key 的页号，找不到时为 0
    /// </summary>
    public static string PDFSearchTextByContent(string content, int page, string key)
    {
        string[] pages = (content ?? string.Empty).Split(new string[] { "@nts@" }, StringSplitOptions.None);
        // Pages are 1-based and a page below 1 starts at 1; e.g. "a@nts@b@nts@c", page 2, key "C"
        // returns "3".
        for (int i = Math.Max(page, 1); i <= pages.Length; i++)
        {
            if (key.Length > 0 && pages[i - 1].IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return i.ToString();
            }
        }
        return "0";
    }
}
