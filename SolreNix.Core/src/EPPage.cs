/*
 * Page base class that carries a settable database name in a plain field, null until assigned.
 */
namespace SolreNix.Core
{
    /// <summary>
    /// 页面基类：DBHelpName 为页面的数据访问使用的数据库名称
    /// </summary>
    public class EPPage : System.Web.UI.Page
    {
        private string _dbHelpName;

        public string DBHelpName
        {
            get { return _dbHelpName; }
            set { _dbHelpName = value; }
        }
    }
}
