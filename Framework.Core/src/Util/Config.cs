using System.Collections.Specialized;
using System.Configuration;

namespace Framework.Core.Util
{
	/// <summary>
	/// 自定义配置读取.
	/// </summary>
	public class Config
	{
		private Config() {}

		/// <summary>
		/// Gets the custom settings configuration.
		/// </summary>
		/// <returns>A NameValueCollection containing the custom settings values.</returns>
		public static NameValueCollection GetConfiguration()
		{
			// Returns null when no CustomSettings section is configured.
			return (NameValueCollection) ConfigurationManager.GetSection("CustomSettings");
		}
	}
    /// <summary>
    /// 简化的key/value键配置.
    /// </summary>
    public class CuyahogaSectionHandler : System.Configuration.NameValueSectionHandler
    {
        /// <summary>
        /// Entries in this section name their key with a setting attribute instead of key, e.g.
        /// &lt;add setting="x" value="y"/&gt;. The value attribute name is unchanged.
        /// </summary>
        protected override string KeyAttributeName
        {
            get
            {
                return "setting";
            }
        }
        protected override string ValueAttributeName
        {
            get
            {
                return base.ValueAttributeName;
            }
        }
    }
}
