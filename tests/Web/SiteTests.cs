using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Web
{
    public class SiteTests
    {
        // start.sh (run by run-tests.sh before the tests) brings the site up on 127.0.0.1:8080.
        [Fact]
        public void HomePageAnswersAfterStart()
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                // The home page (Index.aspx on Master/Index.master) under each of its addresses.
                foreach (string url in new[] { "/", "/index.html", "/index.aspx" })
                {
                    Assert.Contains("<h1>在线文档库</h1>", client.DownloadString("http://127.0.0.1:8080" + url));
                }
            }
        }

        // A page with a verification code (LoginIn) shows its image, which BmImageVerifier's handler draws
        // (BmImageVerifier.axd, mapped in web.config), and the script of its refresh link (a web resource).
        [Fact]
        public void VerificationCodeImageAndItsScriptAreServed()
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = System.Text.Encoding.UTF8;
                string page = client.DownloadString("http://127.0.0.1:8080/LoginIn.aspx");
                client.DownloadData("http://127.0.0.1:8080/" + Regex.Match(page, "src=\"(BmImageVerifier\\.axd[^\"]+)\"").Groups[1].Value);
                Assert.Equal("image/jpeg", client.ResponseHeaders["Content-Type"]);
                string script = client.DownloadString("http://127.0.0.1:8080" + Regex.Match(page, "src=\"(/WebResource\\.axd[^\"]+)\"").Groups[1].Value);
                Assert.Contains("function RefreshImageVerifier(clientId, url)", script);
            }
        }

        // SiteConfig saves with ConfigurationOperator; the site then restarts its application (as it does
        // when web.config changes), and Global reads the saved value. Both run on a copy of the config.
        [Fact]
        public void SettingSavedBySiteConfigIsWhatGlobalReads()
        {
            string file = Path.GetTempFileName();
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, file, true);
            try
            {
                InNewApplication(file, () =>
                {
                    ConfigurationOperator config = new ConfigurationOperator();
                    config.SetAppSetting("Reg_RewardsCount", "7");
                    config.Save();
                    config.Dispose();
                });
                Assert.Equal(7, InNewApplication(file, () => AppDomain.CurrentDomain.SetData("value", Global.Reg_RewardsCount())));
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static object InNewApplication(string configFile, CrossAppDomainDelegate action)
        {
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            setup.ConfigurationFile = configFile;
            AppDomain domain = AppDomain.CreateDomain("site", null, setup);
            try
            {
                domain.DoCallBack(action);
                return domain.GetData("value");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
