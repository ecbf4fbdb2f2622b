using System.Data;

namespace Web.SendFile.Services
{
    /// <summary>
    /// Contract for managing folder trees per organization and folder type, including ordering and
    /// nesting.
    /// </summary>
    public interface IFolderManage : SolreNix.Common.IBusiness
    {
        /// <summary>
        /// 获得所有可选的单位
        /// </summary>
        DataTable GetOrgList(string userid);

        /// <summary>
        /// 获得树数据
        /// </summary>
        /// <param name="orgid"></param>
        /// <param name="folderType"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        DataTable GetTreeViewData(string orgid, string folderType, string guid);

        /// <summary>
        /// TreeView上移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="upNode"></param>
        /// <returns></returns>
        bool MoveUpFolder(string selNode, string upNode);

        /// <summary>
        /// TreeView下移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="downNode"></param>
        /// <returns></returns>
        bool MoveDownFolder(string selNode, string downNode);

        /// <summary>
        /// TreeView左移
        /// </summary>
        /// <param name="selNode"></param>
        /// <returns></returns>
        bool MoveLeftFolder(string selNode);

        /// <summary>
        /// TreeView右移
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="upNode"></param>
        /// <returns></returns>
        bool MoveRightFolder(string selNode, string upNode);

        /// <summary>
        /// 删除选中节点
        /// </summary>
        /// <param name="selNode"></param>
        /// <returns></returns>
        int DeleteFolder(string selNode);

        /// <summary>
        /// 更新目录名称
        /// </summary>
        /// <param name="selNode"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        bool ModifyFolder(string selNode, string folderName, string remark);

        /// <summary>
        /// 添加目录
        /// </summary>
        bool AddChildFolder(string selNode, string folderName, string remark, string folderType);

        /// <summary>
        /// 添加目录
        /// </summary>
        bool AddCurrFolder(string selNode, string folderName, string remark, string folderType);
    }
}
