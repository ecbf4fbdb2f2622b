/*
 * A test HTTP client for the running site that keeps one CookieContainer per instance, so cookies
 * such as a session set by one request are sent with the requests that follow. Send issues a GET,
 * or a UTF-8 form POST when form is given, and returns the response body decoded as UTF-8.
 * Redirects are not followed: a 302 comes back as "redirect:" plus its Location, so tests can
 * check where a page sends them. Error statuses return their body instead of throwing.
 */
using System.IO;
using System.Net;
using System.Text;

namespace Tests
{
    /// <summary>A visitor of the running site (127.0.0.1:8080, started by run-tests.sh), keeping its cookies.</summary>
    class SiteClient
    {
        const string Site = "http://127.0.0.1:8080/";
        /// <summary>
        /// Shared by every Send on this instance, so the client stays logged in between calls.
        /// </summary>
        readonly CookieContainer cookies = new CookieContainer();

        public string Send(string path, string form = null)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Site + path);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            if (form != null)
            {
                // The form must already be URL-encoded, for example "user=a&pwd=b"; it is sent as
                // UTF-8 bytes.
                byte[] body = Encoding.UTF8.GetBytes(form);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
            }
            HttpWebResponse response;
            // GetResponse throws for 4xx and 5xx statuses; the filter takes the response from the
            // exception, so a page error is still returned as text, and only failures with no
            // response propagate.
            try { response = (HttpWebResponse)request.GetResponse(); }
            catch (WebException e) when (e.Response != null) { response = (HttpWebResponse)e.Response; }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string text = reader.ReadToEnd();
                // Only 302 Found is turned into "redirect:"; other redirect codes such as 301
                // return their body.
                return response.StatusCode == HttpStatusCode.Found ? "redirect:" + response.Headers["Location"] : text;
            }
        }
    }
}
