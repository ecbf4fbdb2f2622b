// Stand-in for Microsoft.Practices.EnterpriseLibrary.Data.DatabaseFactory (Enterprise Library Data
// Access Application Block): makes a Database from a <connectionStrings> entry, chosen by its
// providerName; the default one is named by <dataConfiguration defaultDatabase="..."/>.
using System.Configuration;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public static class DatabaseFactory
    {
        public static Database CreateDatabase()
        {
            DatabaseSettings settings = ConfigurationManager.GetSection(DatabaseSettings.SectionName) as DatabaseSettings;
            if (settings == null || string.IsNullOrEmpty(settings.DefaultDatabase))
                throw new ConfigurationErrorsException("No default database is configured (dataConfiguration defaultDatabase).");
            return CreateDatabase(settings.DefaultDatabase);
        }

        public static Database CreateDatabase(string name)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[name];
            if (setting == null)
                throw new ConfigurationErrorsException("The connection string \"" + name + "\" is not configured.");
            string provider = string.IsNullOrEmpty(setting.ProviderName) ? "System.Data.SqlClient" : setting.ProviderName;
            // Only these two provider names are mapped to fixed classes here. The library also
            // reads providerMappings from the dataConfiguration section, and this stub ignores
            // them.
            if (provider == "System.Data.SqlClient")
                return new SqlDatabase(setting.ConnectionString);
            if (provider == "System.Data.OracleClient")
                return new OracleDatabase(setting.ConnectionString);
            return new GenericDatabase(setting.ConnectionString, DbProviderFactories.GetFactory(provider));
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
