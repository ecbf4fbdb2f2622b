/*
 * Feeds a POST with a fixed body to ASP.NET through HttpWorkerRequest, so an HttpContext built on
 * it reads that body as its request input. Any response bytes are decoded as UTF-8 into the given
 * writer, while status, headers and files are dropped.
 */
using System;
using System.IO;
using System.Text;
using System.Web;

namespace Tests
{
    /// <summary>A request with a posted body, the way the office control posts back.</summary>
    class PostedRequest : HttpWorkerRequest
    {
        readonly string page;
        readonly byte[] body;
        readonly TextWriter output;

        public PostedRequest(string page, string body, TextWriter output)
        {
            this.page = page;
            // The body is encoded once, so Content-Length counts bytes, not characters; each
            // Chinese character takes 3 bytes in UTF-8.
            this.body = Encoding.UTF8.GetBytes(body);
            this.output = output;
        }

        public override string GetUriPath() { return "/" + page; }
        public override string GetQueryString() { return ""; }
        public override string GetRawUrl() { return "/" + page; }
        public override string GetHttpVerbName() { return "POST"; }
        public override string GetHttpVersion() { return "HTTP/1.1"; }
        public override string GetRemoteAddress() { return "127.0.0.1"; }
        public override int GetRemotePort() { return 0; }
        public override string GetLocalAddress() { return "127.0.0.1"; }
        public override int GetLocalPort() { return 80; }
        public override string GetKnownRequestHeader(int index)
        {
            // The content type is text/xml rather than a form type, so ASP.NET does not parse the
            // body into form fields.
            if (index == HeaderContentLength) return body.Length.ToString();
            if (index == HeaderContentType) return "text/xml";
            return null;
        }
        public override byte[] GetPreloadedEntityBody() { return body; }
        /// <summary>
        /// Reporting the whole body as preloaded lets the runtime take it from
        /// GetPreloadedEntityBody without any further reads.
        /// </summary>
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { }
        public override void SendKnownResponseHeader(int index, string value) { }
        public override void SendUnknownResponseHeader(string name, string value) { }
        /// <summary>
        /// Only the first length bytes of data are valid, so only those are decoded.
        /// </summary>
        public override void SendResponseFromMemory(byte[] data, int length) { output.Write(Encoding.UTF8.GetString(data, 0, length)); }
        public override void SendResponseFromFile(string filename, long offset, long length) { }
        public override void SendResponseFromFile(IntPtr handle, long offset, long length) { }
        public override void FlushResponse(bool finalFlush) { }
        public override void EndOfRequest() { }
    }
}
