/*
 * Reads and writes appSettings entries of a configuration file through an XmlDocument loaded once
 * in the constructor: web.config when running under ASP.NET, and otherwise the current AppDomain's
 * configuration file, which is how tests use it from a separate AppDomain. Changes exist only in
 * memory until Save writes the file and refreshes the appSettings section, so ConfigurationManager
 * reads in the same AppDomain see the new values. After Dispose the document is gone, and any
 * further call throws.
 */
using System;
using System.Configuration;
using System.Web.Hosting;
using System.Xml;

/// <summary>
/// 读写站点配置文件（web.config）的 appSettings：SetAppSetting 只改内存中的文档，Save 才写回文件。
/// </summary>
public class ConfigurationOperator : IDisposable
{
    private readonly string path;
    private XmlDocument doc = new XmlDocument();

    public ConfigurationOperator()
    {
        // HostingEnvironment.IsHosted separates a running site from a plain process; in a plain
        // process the AppDomain's ConfigurationFile is used.
        path = HostingEnvironment.IsHosted ? HostingEnvironment.MapPath("~/web.config") : AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        doc.Load(path);
    }

    private XmlElement AppSettings
    {
        get
        {
            // Only an appSettings element that is a direct child of the root is found; if none
            // exists, one is created and appended to the in-memory document.
            XmlElement settings = (XmlElement)doc.DocumentElement.SelectSingleNode("appSettings");
            if (settings == null)
            {
                settings = doc.CreateElement("appSettings");
                doc.DocumentElement.AppendChild(settings);
            }
            return settings;
        }
    }

    public string GetAppSetting(string key)
    {
        XmlElement add = (XmlElement)AppSettings.SelectSingleNode("add[@key='" + key + "']");
        // A missing key reads as an empty string, the same as Global.Setting does.
        return add == null ? string.Empty : add.GetAttribute("value");
    }

    public void SetAppSetting(string key, string value)
    {
        // An existing key is overwritten; when the file holds the same key twice, only the first
        // entry is changed.
        XmlElement add = (XmlElement)AppSettings.SelectSingleNode("add[@key='" + key + "']");
        if (add == null)
        {
            add = doc.CreateElement("add");
            add.SetAttribute("key", key);
            AppSettings.AppendChild(add);
        }
        add.SetAttribute("value", value);
    }

    public void Save()
    {
        doc.Save(path);
        // Without RefreshSection, ConfigurationManager.AppSettings would keep returning the cached
        // values in this AppDomain.
        ConfigurationManager.RefreshSection("appSettings");
    }

    public void Dispose()
    {
        // Releases the document; the object cannot be used after this.
        doc = null;
    }
}
