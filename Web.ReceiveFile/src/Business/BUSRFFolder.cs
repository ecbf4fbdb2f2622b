/*
 * Passes folder-tree queries for an organization straight to a DALRFFolder and returns its results
 * unchanged, with no added logic.
 */
using System.Data;
using Web.ReceiveFile.DataAccess;
using Web.ReceiveFile.Common;
using Web.ReceiveFile.Services;
using SolreNix.Common;

namespace Web.ReceiveFile.Business
{
	/// <summary>
	/// BUSRFFolder 的业务方法实现。
	/// </summary>
	public class BUSRFFolder : BusinessBase, IRFFolder
	{
		/// <summary>
		/// Every method uses this data object, so none works until the constructor has set it.
		/// </summary>
		private DALRFFolder dal;
		public BUSRFFolder()
		{
			dal= new DALRFFolder();
		}

        #region 公文管理
        /// <summary>
        /// 根据组织ID获取树
        /// </summary>
        /// <param name="orgid">组织ID</param>
        /// <returns></returns>
        public DataTable GetRFTreeViewData(string orgid)
        {
            // The organization ID reaches the data layer unchecked, so a null or empty ID is
            // handled there.
            return this.dal.GetRFTreeViewData(orgid);
        }

        /// <summary>
        /// 收文组织收文目录
        /// </summary>
        /// <param name="OrgId"></param>
        /// <returns></returns>
        public DataSet GetOrgFolderTree(string OrgId)
        {
            return this.dal.GetOrgFolderTree(OrgId);
        }
        #endregion
    }
}
