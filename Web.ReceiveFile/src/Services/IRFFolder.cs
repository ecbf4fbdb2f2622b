using SolreNix.Common;

namespace Web.ReceiveFile.Services
{
	/// <summary>
	/// Folder contract for incoming documents. GetRFTreeViewData may create the organisation's root
	/// folder as a side effect.
	/// </summary>
	public interface IRFFolder:IBusiness
	{
		/// <summary>
		/// 获取机构下的文件夹数据
		/// </summary>
		/// <param name="orgid">机构ID</param>
		/// <returns>文件夹数据</returns>
		System.Data.DataTable GetRFTreeViewData(string orgid) ;

		/// <summary>
		/// 得到职能部门对应的文件夹树
		/// </summary>
		/// <param name="OrgId">部门ID</param>
		/// <returns>文件夹树</returns>
		System.Data.DataSet GetOrgFolderTree(string OrgId) ;
	}
}
