using System;
using System.IO;
using System.Net;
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
