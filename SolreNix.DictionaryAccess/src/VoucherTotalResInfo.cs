/*
 * Carries one voucher's localized total-information description for a culture.
 * VoucherTotalResAccess fills it from a data reader row and caches it.
 */
namespace SolreNix.DictionaryAccess
{
    /// <summary>
    ///单据划分语言信息类 
    /// </summary>
    public class VoucherTotalResInfo
    {
        /// <summary>
        /// 数据单据编号
        /// </summary>
        private string voucherID = "";
        /// <summary>
        /// 语言说明
        /// </summary>
        private string totalInfoDesc = "";
        /// <summary>
        /// 文化
        /// </summary>
        private string culture = "";

        /// <summary>
        /// All three fields start as empty strings, so a column that was DBNull when the object was
        /// filled reads back as empty rather than null.
        /// </summary>
        public VoucherTotalResInfo()
        {}

        #region Public Properties
        /// <summary>
        /// 数据单据编号
        /// </summary>
        public string VoucherID
        {
            get
            {
                return voucherID;
            }
            set
            {
                // Stores the value as given, with no trimming or checks; trimming is done by the
                // code that fills the object.
                voucherID = value;
            }
        }

        /// <summary>
        /// 说明
        /// </summary>
        public string TotalInfoDesc
        {
            get
            {
                return totalInfoDesc;
            }
            set
            {
                totalInfoDesc = value;
            }
        }

        /// <summary>
        /// 文化
        /// </summary>
        public string Culture
        {
            get
            {
                return culture;
            }
            set
            {
                culture = value;
            }
        }
        #endregion
    }
}
