/*
 * Reads receive-file folder data for an organisation through the inherited DBHelper. It either
 * runs an inline SQL batch that creates a missing root folder on first use, or calls a stored
 * procedure that returns the folder tree.
 */
using SolreNix.Common;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data;
using System.Text;

namespace Web.ReceiveFile.DataAccess
{
	public class DALRFFolder:DataAccessBase
	{
		/// <summary>
		/// 获取机构下的文件夹数据
		/// </summary>
		/// <param name="orgid">机构ID</param>
		/// <returns>文件夹数据</returns>
		internal System.Data.DataTable GetRFTreeViewData(string orgid) 
		{
			DbParameter[] parames ;
			
			StringBuilder sql = new StringBuilder() ;
			DbParameter[] parames1 = new DbParameter[1] ;
			parames1[0] = new SqlParameter("@ORGID",orgid) ;
			

			parames = parames1;
			// If the organisation has no type-1 folder, the batch inserts a root with ParentId 0
			// and OrderNo 1 and then selects. A first call therefore returns that single new row.
			sql.Append("if (Select Count(FolderId) From OA_SF_Folder Where FolderType=1 and OrgId = @ORGID)>0 ") ;
			sql.Append(" select * from OA_SF_Folder Where FolderType=1 and OrgId = @ORGID Else ") ;
			sql.Append(" Begin Insert into OA_SF_Folder (ParentId,FolderType,OrderNo,FolderName,OrgId) values (0,1,1,'收文',@ORGID) ") ;
			sql.Append(" select * from OA_SF_Folder Where FolderType=1 and OrgId = @ORGID End ") ;
		
			// Only one branch runs, and each has exactly one select, so Tables[0] holds its rows.
			return base.DBHelper.ExecuteDataSet(sql.ToString(),parames).Tables[0] ;
		}

		/// <summary>
		/// 得到职能部门对应的文件夹树
		/// </summary>
		/// <param name="OrgId">部门ID</param>
		/// <returns>文件夹树</returns>
		internal DataSet GetOrgFolderTree(string OrgId)
		{
			DataSet ds = new DataSet();

			DbParameter[] parames ;
			DbParameter[] parameters = new DbParameter[1];
			parameters[0] = new SqlParameter("@OrgId",OrgId) ;

			parames = parameters;
			// The DataSet created above is replaced by whatever the procedure returns.
			ds=DBHelper.RunProcedureDataSet("OA_SF_WF_OrgFolderTree",parames);
			
			return ds ;
		}
	}
}
