/*
 * Holds one row of localized description data keyed by a child-edit ID and a culture name. It has
 * three string fields, each starting as an empty string, exposed through plain get/set properties
 * with no validation.
 */
namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 字典翻译信息类ChildEditTotalResInfo
    /// </summary>
    public class ChildEditTotalResInfo
    {
        /// <summary>
        /// 档案数据子项编辑信息编号ID
        /// </summary>
        private string childEditID = "";
        /// <summary>
        /// 区域
        /// </summary>
        private string culture = "";
        /// <summary>
        /// 说明
        /// </summary>
        private string childEditDesc = "";
        /// <summary>
        /// Does no setup, so a new instance reports empty strings, not null, for ChildEditID,
        /// Culture and ChildEditDesc until they are assigned. Assigning null is accepted and later
        /// read back as null.
        /// </summary>
        public ChildEditTotalResInfo()
        {
        }

        #region Public Properties
        /// <summary>
        /// 档案数据子项编辑信息编号ID
        /// </summary>
        public string ChildEditID
        {
            get
            {
                return childEditID;
            }
            set
            {
                childEditID = value;
            }
        }

        /// <summary>
        /// 区域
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

        /// <summary>
        /// 说明
        /// </summary>
        public string ChildEditDesc
        {
            get
            {
                return childEditDesc;
            }
            set
            {
                childEditDesc = value;
            }
        }
        #endregion
    }
}
