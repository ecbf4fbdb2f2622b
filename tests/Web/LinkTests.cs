using System.Net;
using Xunit;

namespace Tests.Web
{
    public class LinkTests
    {
        // The site's pages write rewritten addresses (c-<category>.html, u-<user>.html, …);
        // CaseInsensitivePathModule sends each to the page that reads it (start.sh runs the site).
        [Fact]
        public void RewrittenAddressesReachTheirPages()
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                // List's pager link: the category comes from the address, the page from its query.
                Assert.Contains("第2页", client.DownloadString("http://127.0.0.1:8080/c-1.html?page=2"));
            }
            // User.aspx decodes its id with Encrypt.Decode: an unknown user goes to the user list,
            // an id it could not decode would go to usercenter.html.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080/u-987654.html");
            request.AllowAutoRedirect = false;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.EndsWith("/userlist.aspx", response.Headers["Location"]);
            }
        }
    }
}
