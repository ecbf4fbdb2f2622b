/*
 * Forwards folder-tree requests from the business layer to the data-access layer. Each public
 * method passes its arguments unchanged to the matching DALFolderManage method and returns that
 * result as is, with no checks or changes of its own. One data-access object is created in the
 * constructor and shared by every call on the same instance. Reading the tree, moving nodes, and
 * adding, changing or deleting folders all follow this path.
 */
using System.Data;
using System.Data.SqlClient;

using SolreNix.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Web.SendFile.DataAccess;
using Web.SendFile.Services;

namespace Web.SendFile.Business
{
    public class BUSFolderManage : BusinessBase, IFolderManage
    {
        /// <summary>
        /// Created once per instance and never reassigned, so every call on this object goes
        /// through the same data-access object.
        /// </summary>
        private DALFolderManage dal;

        public BUSFolderManage()
        {
            dal = new DALFolderManage();
        }

        #region -- 读取树状
        /// <summary>
        /// 得到用户的组织列表
        /// </summary>
        public DataTable GetOrgList(string userid)
        {
            return dal.GetOrgList(userid);
        }
        #endregion

        #region -- 移位文件夹
        /// <summary>
        /// 得到文件夹树的数据
        /// </summary>
        public DataTable GetTreeViewData(string orgid, string folderType, string guid)
        {
            return dal.GetTreeViewData(orgid, folderType, guid);
        }
        /// <summary>
        /// 上移
        /// </summary>
        public bool MoveUpFolder(string selNode, string upNode)
        {
            return dal.MoveUpFolder(selNode,upNode);
        }
        /// <summary>
        /// 下移
        /// </summary>
        public bool MoveDownFolder(string selNode, string downNode)
        {
            return dal.MoveDownFolder(selNode, downNode);
        }
        /// <summary>
        /// 左移
        /// </summary>
        public bool MoveLeftFolder(string selNode)
        {
            // Takes only the selected node, unlike the other three moves, which also pass a
            // neighbouring node.
            return dal.MoveLeftFolder(selNode);
        }
        /// <summary>
        /// 右移
        /// </summary>
        public bool MoveRightFolder(string selNode, string upNode)
        {
            return dal.MoveRightFolder(selNode, upNode);
        }
        #endregion

        #region -- 增/删/改 文件夹
        /// <summary>
        /// 删除文件夹
        /// </summary>
        public int DeleteFolder(string selNode)
        {
            // Unlike the other write operations this returns an int rather than a bool, passed
            // straight through from the data layer.
            return dal.DeleteFolder(selNode);
        }
        /// <summary>
        /// 修改文件夹
        /// </summary>
        public bool ModifyFolder(string selNode, string folderName, string remark)
        {
            return dal.ModifyFolder(selNode, folderName, remark);
        }
        /// <summary>
        /// 添加子文件夹
        /// </summary>
        public bool AddChildFolder(string selNode, string folderName, string remark, string folderType)
        {
            return dal.AddChildFolder(selNode, folderName, remark, folderType);
        }
        /// <summary>
        /// 添加当前级文件夹
        /// </summary>
        public bool AddCurrFolder(string selNode, string folderName, string remark, string folderType)
        {
            return dal.AddCurrFolder(selNode, folderName, remark, folderType);
        }
        #endregion
    }
}
