using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Tests.ConfigFirst", "Tests")]

namespace Tests
{
    /// <summary>
    /// Mono's System.Web puts its own configuration system into ConfigurationManager the first time
    /// HttpContext is used; outside a web site that one reads no Tests.dll.config. Before any test
    /// runs, let System.Web do so once, then put the client configuration system back.
    /// </summary>
    public class ConfigFirst : XunitTestFramework
    {
        public ConfigFirst(IMessageSink messageSink) : base(messageSink)
        {
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
            var settings = ConfigurationManager.AppSettings;
            object client = configSystem.GetValue(null);
            new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            HttpUtility.HtmlEncode("");
            configSystem.SetValue(null, client);
        }
    }
}
