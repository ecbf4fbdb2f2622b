/*
 * Maintains the folder tree in OA_SF_Folder for each organisation and folder type. Each folder has
 * a ParentId and an OrderNo that sets its place among its siblings. GetOrgList finds the
 * organisations a user reaches through roles, and GetTreeViewData loads that organisation's
 * folders, creating a root folder on first use. The move, add and delete methods each send one
 * T-SQL batch that reads the current OrderNo and ParentId into variables and then rewrites rows.
 * When a folder leaves a parent, the later siblings shift down by one so the numbering keeps no
 * gap. The boolean results report whether ExecuteSql returned a count above zero.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using SolreNix.Common;

namespace Web.SendFile.DataAccess
{
    public class DALFolderManage : DataAccessBase
    {        
        internal DataTable GetOrgList(string userid)
        {
            DataTable dt = new DataTable();
            DbParameter[] db;

            db = new SqlParameter[] { new SqlParameter("@UserID", userid) };

            // The organisation is reached through roles: organisation-role links are joined to the
            // user's roles. There is no DISTINCT, so an organisation appears once for each role of
            // the user that links to it.
            StringBuilder strbSQL = new StringBuilder("select aor.org_id,ao.org_name from P_Auth_ORG_Role aor ");
            strbSQL.Append("left join P_Auth_ORG ao on aor.org_id=ao.org_id ");
            strbSQL.Append("left join P_Auth_User_Role aur on aor.role_id=aur.role_id ");
            strbSQL.AppendFormat("where aur.user_id=@UserID");
            dt = base.DBHelper.ExecuteDataSet(strbSQL.ToString(), db).Tables[0];

            return dt;
        }
        /// <summary>
        /// 依机构获取文件夹
        /// </summary>
        /// <param name="orgid"></param>
        /// <param name="folderType"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        internal DataTable GetTreeViewData(string orgid,string folderType,string guid)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            String FolderType = "发文";
            String Remark = "发文文件夹";
            // folderType must not be null. "1" selects the receive-folder name and remark; any
            // other value keeps the send-folder defaults.
            if (folderType.Equals("1"))
            {
                FolderType = "收文";
                Remark = "收文文件夹";
            }
            db = new SqlParameter[] { 
                new SqlParameter("@ORGID", orgid), 
                new SqlParameter("@Type", folderType), 
                new SqlParameter("@Name", FolderType), 
                new SqlParameter("@Remark", Remark),
                new SqlParameter("@FolderID",guid)};

            // If the organisation already has folders of this type, they are returned as they are.
            // Otherwise a root folder is inserted first, with ParentId 0, OrderNo 1 and the
            // caller's guid as FolderID, and then returned. So guid is only used on that first
            // call.
            sql.Append("if (Select Count(FolderId) From OA_SF_Folder Where FolderType=@Type and OrgId = @ORGID)>0 ");
            sql.Append(" select * from OA_SF_Folder Where FolderType=@Type and OrgId =@ORGID Else ");
            sql.Append(" Begin Insert into OA_SF_Folder (FolderID,ParentId,FolderType,OrderNo,FolderName,OrgId,Remark)");
            sql.Append(" values (@FolderID,0,@Type,1,@Name,@ORGID,@Remark) ");
            sql.Append(" select * from OA_SF_Folder Where FolderType=@Type and OrgId =@ORGID End ");

            return base.DBHelper.ExecuteDataSet(sql.ToString(), db).Tables[0];
        }
        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="upNode"></param>
        /// <returns></returns>
        internal bool MoveUpFolder(string selNode, string upNode)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            db = new SqlParameter[]{new SqlParameter("@selNode",selNode),new SqlParameter("@upNode",upNode)};
            sql.Append("Declare @curOrderNo int ");
            // The selected folder's OrderNo is saved before the update below overwrites it, so the
            // two folders swap positions.
            sql.Append("Select @curOrderNo = OrderNo From OA_SF_Folder Where FolderId=@selNode ");
            sql.Append("Update  OA_SF_Folder Set OrderNo=(Select OrderNo From OA_SF_Folder Where FolderId=@upNode) where FolderId=@selNode ");
            // Both folders keep their ParentId; only their OrderNo values are exchanged. For
            // example, 3 and 2 become 2 and 3.
            sql.Append("Update  OA_SF_Folder Set OrderNo= @curOrderNo where FolderId=@upNode ");

            if (base.DBHelper.ExecuteSql(sql.ToString(), db) > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="downNode"></param>
        /// <returns></returns>
        internal bool MoveDownFolder(string selNode, string downNode)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@downNode", downNode) };
            sql.Append("Declare @curOrderNo int ");
            sql.Append("Select @curOrderNo = OrderNo From OA_SF_Folder Where FolderId=@selNode ");
            // Same swap as MoveUpFolder, with the folder below taking the selected folder's old
            // OrderNo.
            sql.Append("Update OA_SF_Folder Set OrderNo=(Select OrderNo From OA_SF_Folder Where FolderId=@downNode) where FolderId=@selNode ");
            sql.Append("Update OA_SF_Folder Set OrderNo= @curOrderNo where FolderId=@downNode ");

            if (base.DBHelper.ExecuteSql(sql.ToString(), db) > 0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 左移
        /// </summary>
        /// <param name="selNode"></param>
        /// <returns></returns>
        internal bool MoveLeftFolder(string selNode)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result=false;

            db = new SqlParameter[] { new SqlParameter("@selNode", selNode) };
            sql.Append("Declare @curOrderNo int  Declare @curParentId varchar(64)  Declare @pParentId varchar(64) ");
            sql.Append("Select @curOrderNo = OrderNo,@curParentId=ParentId From OA_SF_Folder Where FolderId=@selNode ");
            // The grandparent becomes the new parent, so the folder moves up one level in the
            // tree.
            sql.Append("Select @pParentId=ParentId From OA_SF_Folder Where FolderId=@curParentId ");
            // Later siblings under the old parent close the gap. For example, with siblings 1, 2
            // and 3, moving 2 out renumbers 3 to 2.
            sql.Append("Update  OA_SF_Folder Set OrderNo=(OrderNo - 1) where ParentId=@curParentId And OrderNo>@curOrderNo ");
            // The moved folder goes last under the grandparent. Max there already includes the old
            // parent itself, so the value is not null.
            sql.Append("Update  OA_SF_Folder Set ParentId=@pParentId,OrderNo=1+(Select Max(OrderNo) ");
            sql.Append("From OA_SF_Folder Where ParentId=@pParentId) Where FolderId=@selNode ");
            
            if (base.DBHelper.ExecuteSql(sql.ToString(),db)>0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 右移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="upNode"></param>
        /// <returns></returns>
        internal bool MoveRightFolder(string selNode, string upNode)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@upNode", upNode) };
            sql.Append("Declare @curOrderNo int  Declare @curParentId varchar(64)  Declare @maxOrderNo varchar(64) ");
            sql.Append("Select @curOrderNo = OrderNo,@curParentId=ParentId From OA_SF_Folder Where FolderId=@selNode ");
            // upNode becomes the new parent, and the folder is appended after its existing
            // children.
            sql.Append("Select @maxOrderNo=Max(OrderNo) From OA_SF_Folder Where ParentId=@upNode ");
            // When upNode has no children, Max is null, so the value falls back to 0 and the moved
            // folder gets OrderNo 1.
            sql.Append("if(@maxOrderNo is null) set @maxOrderNo=0 ");
            // As in MoveLeftFolder, the siblings after the folder under its old parent move down
            // by one.
            sql.Append("Update  OA_SF_Folder Set OrderNo=(OrderNo - 1) where ParentId=@curParentId And OrderNo>@curOrderNo ");
            sql.Append("Update  OA_SF_Folder Set OrderNo=1+@maxOrderNo,ParentId=@upNode Where FolderId=@selNode ");

            if (base.DBHelper.ExecuteSql(sql.ToString(), db)>0)
            {
                result = true;
            }
            else            
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="selNode"></param>
        /// <returns></returns>
        internal int DeleteFolder(string selNode)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            int result = 0;

            // @HasFolder is passed in as 0 and then used as a flag inside the batch.
            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@HasFolder", result)} ;
            sql.Append("Declare @curOrderNo int Declare @curParentId varchar(64) ");
            // Any document in OA_SF_Docs_new or OA_RF_Docs_new, or any child folder, blocks the
            // delete.
            sql.Append("if (Select Count(FolderId) from OA_SF_Docs_new  Where FolderId=@selNode)>0 Set @HasFolder=1 ");
            sql.Append("if (Select Count(FolderId) from OA_RF_Docs_new  Where FolderId=@selNode)>0 Set @HasFolder=1 ");
            sql.Append("if (Select Count(FolderId) From OA_SF_Folder Where ParentId=@selNode)>0 Set @HasFolder=1 ");
            // The folder is deleted only when nothing blocks it, and the later siblings are then
            // renumbered down by one.
            sql.Append("if(@HasFolder=0) Begin ");
            sql.Append("Select @curOrderNo=OrderNo,@curParentId=ParentId from OA_SF_Folder  Where FolderId=@selNode ");
            sql.Append("Delete From OA_SF_Folder Where FolderId=@selNode ");
            sql.Append("Update OA_SF_Folder Set OrderNo=OrderNo-1 ");
            sql.Append("Where ParentId=@curParentId And OrderNo>@curOrderNo End Select @HasFolder");

            try
            {
                DataSet ds = base.DBHelper.ExecuteDataSet(sql.ToString(), db);
                // The final SELECT returns the flag: 0 means deleted, 1 means blocked by contents
                // or children.
                result = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            }
            catch (Exception)
            {
                // Any failure while running the batch is reported as 2, distinct from the two
                // outcomes of the batch.
                return 2;
            }
           

            return result;
        }
        /// <summary>
        /// 修改文件夹名
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="folderName"></param>
        /// <param name="remark"></param>
        /// <returns></returns>
        internal bool ModifyFolder(string selNode, string folderName,string remark)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@folderName", folderName), new SqlParameter("@remark", remark) };
            // Only the name and remark change; position, parent and organisation stay the same.
            sql.Append("update OA_SF_Folder set FolderName=@folderName,Remark=@remark where FolderId=@selNode ");

           // Returns false when no folder has the given ID.
           if (base.DBHelper.ExecuteSql(sql.ToString(), db)>0)
           {
               result = true;
           }
           else
           {
               result = false;
           }            
            return result;     
        }
        /// <summary>
        /// 添加子节点
        /// </summary>
        /// <param name="selNode"></param>        
        /// <param name="folderName"></param>
        /// <param name="remark"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        internal bool AddChildFolder(string selNode, string folderName, string remark, string folderType)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            // Each call generates a fresh GUID as the new FolderID, so repeated calls create
            // separate folders.
            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@folderName", folderName), new SqlParameter("@remark", remark), new SqlParameter("@FolderType", folderType), new SqlParameter("@FolderID", Guid.NewGuid().ToString()) };
            sql.Append("Declare @curOrderNo int Declare @OrgId varchar(36) ");
            // The new folder takes its OrgId from the selected folder. The OrderNo is one more
            // than the largest OrderNo among that folder's children.
            sql.Append("Select @OrgId=OrgId From OA_SF_Folder Where FolderId=@selNode ");
            sql.Append("Select @curOrderNo=1+Max(OrderNo) From OA_SF_Folder Where ParentId=@selNode ");
            // If the selected folder has no children yet, the order falls back to 1.
            sql.Append("If @curOrderNo Is Null Set @curOrderNo=1 ");
            sql.Append("Insert Into OA_SF_Folder (FolderID,FolderType,OrderNo,ParentId,Remark,FolderName,OrgId) ");
            sql.Append("values(@FolderID,@FolderType,@curOrderNo,@selNode,@remark,@folderName,@OrgId) ");
            
            // Returns true when the insert reports at least one affected row.
            if (base.DBHelper.ExecuteSql(sql.ToString(), db)>0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// 添加同级节点
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="folderName"></param>
        /// <param name="remark"></param>
        /// <param name="folderType"></param>
        /// <returns></returns>
        internal bool AddCurrFolder(string selNode, string folderName, string remark, string folderType)
        {
            DbParameter[] db;
            StringBuilder sql = new StringBuilder();
            bool result = false;

            db = new SqlParameter[] { new SqlParameter("@selNode", selNode), new SqlParameter("@folderName", folderName), new SqlParameter("@remark", remark), new SqlParameter("@FolderType", folderType), new SqlParameter("@FolderID", Guid.NewGuid().ToString()) };
            sql.Append("Declare @curOrderNo int Declare @parentID varchar(64) Declare @OrgId varchar(36) ");
            // The new folder is placed under the selected folder's parent, after the largest
            // OrderNo there within the same organisation. It inherits the selected folder's OrgId.
            sql.Append("select @parentID=ParentId,@OrgId=OrgId from OA_SF_Folder Where FolderID=@selNode ");
            // Max is never null here, because the selected folder matches this filter itself,
            // provided it exists and has a non-null ParentId.
            sql.Append("Select @curOrderNo=1+Max(OrderNo) ");
            sql.Append("From OA_SF_Folder Where ParentId=@parentID And OrgId=@OrgId ");
            sql.Append("Insert into OA_SF_Folder (FolderID,FolderType,OrderNo,ParentId,Remark,FolderName,OrgId) ");
            sql.Append("values(@FolderID,@FolderType,@curOrderNo,@parentID,@remark,@folderName,@OrgId) ");

            // Returns true when the new sibling row was inserted.
            if (base.DBHelper.ExecuteSql(sql.ToString(), db)>0)
            {
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }        
    }
}
