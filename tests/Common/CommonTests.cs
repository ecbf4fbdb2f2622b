/*
 * Checks the Common library's web, mail, logging, encoding, text and list helpers. Most calls run
 * inside a hand-built HttpContext. ClientRequest plays the server side of one request: either a
 * GET from a chosen address, with an optional X-Forwarded-For header, or a multipart POST of one
 * file. It also collects whatever the response writes. Every test that sets HttpContext.Current
 * clears it again in a finally block, because the property is static and a leftover context would
 * reach the next test. Files and folders go under fresh GUID-named temp paths, so runs never share
 * output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using Common.ControlOperation;
using Common.DataOperation;
using Common.Text;
using Common.Web;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        /// <summary>A GET request from remoteAddress, with an X-Forwarded-For header when forwardedFor is set.</summary>
        internal class ClientRequest : HttpWorkerRequest
        {
            /// <summary>
            /// These are the connection address and the raw X-Forwarded-For value; a null
            /// forwardedFor means the header is not sent at all.
            /// </summary>
            readonly string remoteAddress, forwardedFor;
            /// <summary>
            /// The body stays empty for a GET, so Content-Length reports 0; only the upload
            /// constructor replaces it.
            /// </summary>
            byte[] body = new byte[0];
            /// <summary>
            /// Null for a GET; once it is set, the verb becomes POST.
            /// </summary>
            string contentType;
            public ClientRequest(string remoteAddress, string forwardedFor) { this.remoteAddress = remoteAddress; this.forwardedFor = forwardedFor; }
            /// <summary>A POST of one file in the form field <paramref name="field"/>.</summary>
            public ClientRequest(string field, string fileName, string content) : this("127.0.0.1", null)
            {
                // The boundary named here must match the "--XyZ" delimiters written into the body
                // below, or no file part is found.
                contentType = "multipart/form-data; boundary=XyZ";
                body = Encoding.UTF8.GetBytes("--XyZ\r\nContent-Disposition: form-data; name=\"" + field + "\"; filename=\"" + fileName
                    + "\"\r\nContent-Type: application/octet-stream\r\n\r\n" + content + "\r\n--XyZ--\r\n");
            }
            public override string GetKnownRequestHeader(int index)
            {
                // Only Content-Length and Content-Type are answered, both derived from the body;
                // every other known header reads as absent.
                if (index == HeaderContentLength) return body.Length.ToString();
                if (index == HeaderContentType) return contentType;
                return null;
            }
            public override byte[] GetPreloadedEntityBody() { return body; }
            /// <summary>
            /// The whole body is reported as preloaded, so the runtime has no reason to ask the
            /// worker for more of it.
            /// </summary>
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override string GetUriPath() { return "/Default.aspx"; }
            public override string GetQueryString() { return ""; }
            public override string GetRawUrl() { return "/Default.aspx"; }
            public override string GetHttpVerbName() { return contentType == null ? "GET" : "POST"; }
            public override string GetHttpVersion() { return "HTTP/1.1"; }
            public override string GetRemoteAddress() { return remoteAddress; }
            public override int GetRemotePort() { return 0; }
            public override string GetLocalAddress() { return "127.0.0.1"; }
            public override int GetLocalPort() { return 80; }
            public override string[][] GetUnknownRequestHeaders()
            {
                // Unknown headers are name/value pairs, and the forwarded address is the only one
                // ever sent.
                return forwardedFor == null ? new string[0][] : new[] { new[] { "X-Forwarded-For", forwardedFor } };
            }
            public override void SendStatus(int statusCode, string statusDescription) { }
            public override void SendKnownResponseHeader(int index, string value) { }
            public override void SendUnknownResponseHeader(string name, string value) { }
            /// <summary>
            /// Collects each chunk the response sends from memory, decoded as UTF-8, so a test can
            /// read the page output after a flush.
            /// </summary>
            public readonly StringBuilder Output = new StringBuilder();
            public override void SendResponseFromMemory(byte[] data, int length) { Output.Append(Encoding.UTF8.GetString(data, 0, length)); }
            public override void SendResponseFromFile(string filename, long offset, long length) { }
            public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
            public override void FlushResponse(bool finalFlush) { }
            public override void EndOfRequest() { }
        }

        /// <summary>
        /// Runs IP.GetIPAddress inside a context built from the two addresses and returns its
        /// answer, removing the context even when the call throws.
        /// </summary>
        static string ClientIP(string remoteAddress, string forwardedFor)
        {
            HttpContext.Current = new HttpContext(new ClientRequest(remoteAddress, forwardedFor));
            try { return IP.GetIPAddress(); }
            finally { HttpContext.Current = null; }
        }

        [Fact]
        public void GetIPAddressTakesTheClientBehindAProxyElseTheConnection()
        {
            Assert.Equal("10.1.2.3", ClientIP("10.1.2.3", null));
            Assert.Equal("192.168.0.7", ClientIP("127.0.0.1", "192.168.0.7, 10.0.0.1"));
            // A forwarded value that is no address is not believed.
            Assert.Equal("10.1.2.3", ClientIP("10.1.2.3", "unknown"));
        }

        [Fact]
        public void UploadFileAjaxSavesThePostedFileWhereAsked()
        {
            // The trailing slash lets the saved name returned in output be appended straight to
            // the folder later on.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            HttpContext.Current = new HttpContext(new ClientRequest("AttachFile", "C:\\docs\\report.pdf", "hello"));
            try
            {
                // The control's ID equals the posted form field name, which links it to the
                // uploaded file.
                var input = new Brettle.Web.NeatUpload.InputFile { ID = "AttachFile" };
                string output = null;
                // Only .doc is allowed and the posted name ends in .pdf, so the call fails with
                // the format message.
                Assert.False(FileOperation.UploadFileAjax(input, new[] { ".doc" }, 100, dir, ref output));
                Assert.Equal("上传的文件格式不正确！", output);
                // The five bytes of "hello" exceed a limit of 4 and give the size message; the
                // same upload passes below with 100.
                Assert.False(FileOperation.UploadFileAjax(input, new[] { ".pdf" }, 4, dir, ref output));
                Assert.Equal("文件大小超过限制！", output);

                // ".PDF" admits ".pdf", so the extension check ignores case; on success output
                // holds the saved file's name instead of a message.
                Assert.True(FileOperation.UploadFileAjax(input, new[] { ".PDF" }, 100, dir, ref output));
                Assert.EndsWith(".pdf", output);
                Assert.Equal("hello", File.ReadAllText(dir + output));

                // A name with no extension is refused as a format not allowed.
                HttpContext.Current = new HttpContext(new ClientRequest("AttachFile", "C:\\docs\\report", "hello"));
                // A fresh context and control are needed, because the posted file belongs to the
                // current context's request.
                Assert.False(FileOperation.UploadFileAjax(new Brettle.Web.NeatUpload.InputFile { ID = "AttachFile" }, new[] { ".pdf" }, 100, dir, ref output));
                Assert.Equal("上传的文件格式不正确！", output);
            }
            finally
            {
                HttpContext.Current = null;
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AlertAndRedirectWriteAnEscapedScript()
        {
            var request = new ClientRequest("127.0.0.1", null);
            HttpContext.Current = new HttpContext(request);
            try
            {
                Tools.AlertAndRedirect("It's saved", "List.aspx?id=1");
                // The flush pushes the buffered script into ClientRequest.Output; without it
                // Output would still be empty at the assertion.
                HttpContext.Current.Response.Flush();
            }
            finally { HttpContext.Current = null; }
            Assert.Contains("alert('It\\u0027s saved');window.location.href='List.aspx?id=1';", request.Output.ToString());
        }

        static bool SendWelcome()
        {
            return Email.Send("noreply@localhost", "reader@localhost", "Welcome", "<b>Hello</b>");
        }

        [Fact]
        public void EmailSendDeliversToTheServerOfTheSettings()
        {
            // Email.Send is expected to deliver to this loopback port through its settings, so the
            // listener has to be started before any send.
            var listener = new TcpListener(IPAddress.Loopback, 25251);
            try
            {
                listener.Start();
                // The sink serves before the send begins; its task yields the text of the session,
                // and Result blocks until the session ends.
                Task<string> session = SmtpSink.Serve(listener);
                Assert.True(SendWelcome());
                string sent = session.Result;
                Assert.Contains("RCPT TO:<reader@localhost>", sent);
                Assert.Contains("Content-Type: text/html", sent);

                // No server listening: the send is reported as failed.
                listener.Stop();
                // Once the listener is stopped the connection is refused, and Send reports false
                // rather than throwing.
                Assert.False(SendWelcome());
            }
            finally
            {
                listener.Stop();
            }
        }

        // Requests that log under the same type on the same day (the searches do) each keep their entry.
        [Fact]
        public void WebLogsKeepEveryEntryOfConcurrentRequests()
        {
            string app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            // Gives the hosted runtime an application path inside a new temp folder; the finally
            // clears it so later tests do not inherit it.
            AppDomain.CurrentDomain.SetData(".appPath", app);
            HttpContext.Current = new HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", app, "", "", TextWriter.Null));
            // A unique type gives this test a log file of its own for the day.
            string type = "t" + Guid.NewGuid().ToString("N");
            // One entry is written alone, then 19 more at once, with i running from 1 to 19.
            try { Common.Log.WebLogs.Add(type, "", "m0", "", "", "", "", ""); Parallel.For(1, 20, i => Common.Log.WebLogs.Add(type, "", "m" + i, "", "", "", "", "")); }
            finally { HttpContext.Current = null; AppDomain.CurrentDomain.SetData(".appPath", null); }
            // FloderPath is non-public and static, so it is read by reflection to find where the
            // log was written.
            string folder = (string)typeof(Common.Log.WebLogs).GetProperty("FloderPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            var log = new System.Xml.XmlDocument();
            log.Load(folder + type + "-" + DateTime.Now.ToString("yyyy-MM-dd") + ".xml");
            // 1 + 19 = 20 entries, one child element each; a write lost under concurrency would
            // leave fewer.
            Assert.Equal(20, log.DocumentElement.ChildNodes.Count);
        }

        [Fact]
        public void EncryptDecodeGivesBackWhatEncodeHid()
        {
            string code = Encrypt.Encode("1234");
            Assert.NotEqual("1234", code);
            Assert.Equal("1234", Encrypt.Decode(code));
            // UrlPro takes the named query parameter from the URL and decodes it; a value made by
            // IDEncryTo comes back as "1234".
            Assert.Equal("1234", ShareUrl.UrlPro("id", "Book.aspx?id=" + ShareUrl.IDEncryTo("1234")));
            // A value that does not decode gives "0" rather than an exception.
            Assert.Equal("0", ShareUrl.UrlPro("id", "Book.aspx?id=not-a-code"));
        }

        [Fact]
        public void PasswordDigestsAreHex()
        {
            // GetMD5 yields 32 lowercase hex digits (128 bits) of the text in the named encoding,
            // and GetMD5_New yields 40 (160 bits).
            Assert.Equal("e10adc3949ba59abbe56e057f20f883e", MD5Def.GetMD5("123456", "utf-8"));
            Assert.Equal("7c4a8d09ca3762af61e59520943dc26494f8941b", MD5Def.GetMD5_New("123456"));
        }

        class Category
        {
            public int ID { get; set; }
            public string Name { get; set; }
            public int Sequence { get; set; }
        }

        [Fact]
        public void BindListFillsAListControlWithAnOptionalSelectItem()
        {
            var list = new List<Category> { new Category { ID = 3, Name = "News" }, new Category { ID = 5, Name = "Books" } };
            var ddl = new DropDownList();
            BindControl.BindList(ddl, list, "Name", "ID", true);
            // The count is the two categories plus a leading select item whose value is "-1"; text
            // and value come from the Name and ID properties named in the call.
            Assert.Equal(3, ddl.Items.Count);
            Assert.Equal("-1", ddl.Items[0].Value);
            Assert.Equal("Books", ddl.Items.FindByValue("5").Text);

            BindControl.BindList(ddl, list, "Name", "ID", false);
            // Rebinding without the select item replaces the old items, leaving only the two
            // categories in list order.
            Assert.Equal(new[] { "3", "5" }, new[] { ddl.Items[0].Value, ddl.Items[1].Value });
        }

        [Fact]
        public void SortListOrdersInPlaceByTheNamedProperty()
        {
            IList<Category> list = new List<Category> { new Category { ID = 1, Sequence = 9 }, new Category { ID = 2, Sequence = 1 }, new Category { ID = 3, Sequence = 5 } };
            // "sequence" finds the Sequence property, so the name match ignores case; sorting 9,
            // 1, 5 ascending gives IDs 2, 3, 1.
            ListHelper.SortList(list, "sequence");
            Assert.Equal(new[] { 2, 3, 1 }, new[] { list[0].ID, list[1].ID, list[2].ID });
            // The lookup returns every item whose ID equals 3, here just one.
            Assert.Equal(3, ListHelper.GetListItemByFieldValue(list, "ID", 3)[0].ID);
        }

        [Fact]
        public void SqlNoHtmlDropsTagsAndSqlButKeepsText()
        {
            Assert.Equal("abc", Tools.SqlNoHtml("<b>abc</b>"));
            // The quote and the "--" are dropped while the space before "--" stays, giving "a or
            // 1=1 ".
            Assert.Equal("a or 1=1 ", Tools.SqlNoHtml("a' or 1=1 --"));
            // Removing ";" and "DROP" leaves their two spaces in front of "users".
            Assert.Equal("  users", Tools.SqlNoHtml("; DROP users"));
            Assert.Equal("john.doe-1@mail.example.com", Tools.SqlNoHtml_Email("john.doe-1@mail.example.com"));
            // The email variant keeps tags and the characters an address needs, but it still drops
            // the quote.
            Assert.Equal("<i>x</i>", Tools.SqlNoHtml_Email("<i>x'</i>"));
        }

        [Fact]
        public void SubStrCountsWideCharactersTwice()
        {
            // Wide characters weigh 2: a and b make 2, and 中 would bring the total to 4, past 3,
            // so the cut falls before it.
            Assert.Equal("ab", Tools.SubStr("ab中文", 3));
            // 中 and 文 weigh 4 and a brings 5; because the text was cut, "..." is appended.
            Assert.Equal("中文a...", Tools.SubStrEx("中文abc", 5));
            // A text of weight 3 fits within 5 and comes back unchanged, without "...".
            Assert.Equal("abc", Tools.SubStrEx("abc", 5));
        }

        [Fact]
        public void AnExcelImportThatCannotReadEndsInItsMessageAndLeavesNoFinalizerBehind()
        {
            // GetTempFileName creates an empty file, which neither Excel reader can open.
            string path = Path.GetTempFileName(), cue = "";
            Assert.Null(FileOperation.GetDataListFromExcel(path, "*", ".xls", ref cue));
            Assert.Null(FileOperation.GetDataListFromExcel(path, "*", ".xlsx", ref cue));
            // cue is passed by ref, and each failed read appends its message and "<br />", so
            // after two failures it holds the message twice.
            Assert.Equal("从Excel读取数据失败!!<br />从Excel读取数据失败!!<br />", cue);
            // On Mono a half-made OleDbConnection's finalizer throws on the finalizer thread and ends the process.
            GC.Collect();
            // This makes any pending finalizers run now, inside this test, instead of at some
            // later point in the run.
            GC.WaitForPendingFinalizers();
        }
    }
}
