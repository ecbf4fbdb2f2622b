// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory (Enterprise Library Data
// Access Application Block): makes a Database from a <connectionStrings> entry, chosen by its
// providerName; the default one is named by <dataConfiguration defaultDatabase="..."/>.
// Outside a web host, once System.Web has started (e.g. a Page was made), Mono's
// ConfigurationManager answers from the machine's web configuration only; the entries are then
// read from the AppDomain's own configuration file. As with Enterprise Library's configuration
// source, each entry is read once.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        private static readonly Dictionary<string, ConnectionStringSettings> settingsRead = new Dictionary<string, ConnectionStringSettings>();
        private static string defaultDatabase;

        public static Database CreateDatabase()
        {
            if (defaultDatabase == null)
            {
                DatabaseSettings settings = ConfigurationManager.GetSection(DatabaseSettings.SectionName) as DatabaseSettings
                    ?? AppDomainConfiguration().GetSection(DatabaseSettings.SectionName) as DatabaseSettings;
                if (settings == null || string.IsNullOrEmpty(settings.DefaultDatabase))
                    throw new ConfigurationErrorsException("No default database is configured (dataConfiguration defaultDatabase).");
                defaultDatabase = settings.DefaultDatabase;
            }
            return CreateDatabase(defaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings setting;
            lock (settingsRead)
            {
                if (!settingsRead.TryGetValue(name, out setting))
                {
                    setting = ConfigurationManager.ConnectionStrings[name]
                        ?? AppDomainConfiguration().ConnectionStrings.ConnectionStrings[name];
                    if (setting == null)
                        throw new ConfigurationErrorsException("The connection string \"" + name + "\" is not configured.");
                    settingsRead[name] = setting;
                }
            }
            string provider = string.IsNullOrEmpty(setting.ProviderName) ? "System.Data.SqlClient" : setting.ProviderName;
            if (provider == "System.Data.SqlClient")
                return new SqlDatabase(setting.ConnectionString);
            if (provider == "System.Data.OracleClient")
                return new OracleDatabase(setting.ConnectionString);
            return new GenericDatabase(setting.ConnectionString, DbProviderFactories.GetFactory(provider));
        }

        private static System.Configuration.Configuration AppDomainConfiguration()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }
    }
}

namespace Microsoft.Practices.EnterpriseLibrary.Data.Configuration
{
    /// <summary>
    /// The dataConfiguration section: names the default database.
    /// </summary>
    public class DatabaseSettings : ConfigurationSection
    {
        public const string SectionName = "dataConfiguration";

        [ConfigurationProperty("defaultDatabase")]
        public string DefaultDatabase
        {
            get { return (string)this["defaultDatabase"]; }
            set { this["defaultDatabase"] = value; }
        }
    }
}
