/*
 * Holds one localized error message for a regular-expression check: the check's ID, the item it
 * applies to, the message text and its culture.
 */
namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 正则校验错误资源字典表结构类
    /// </summary>
    public class RegexErrorResInfo
    {
        /// <summary>
        /// All fields start as "", so unset values read as empty strings rather than null.
        /// </summary>
        private string checkID = "";
        private string itemCode = "";
        private string errorDesc = "";
        private string culture = "";

        /// <summary>
        /// 校验编号
        /// </summary>
        public string CheckID
        {
            get { return checkID; }
            set { checkID = value; }
        }

        /// <summary>
        /// 校验项
        /// </summary>
        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }

        /// <summary>
        /// 校验错误提示信息
        /// </summary>
        public string ErrorDesc
        {
            get { return errorDesc; }
            set { errorDesc = value; }
        }

        /// <summary>
        /// 地区文化名称描述
        /// </summary>
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }
    }
}
