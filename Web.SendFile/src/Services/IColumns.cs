/*
 * Contract for filling a TreeView with the organization tree; ColumnsService implements it.
 */
namespace Web.SendFile.Services
{
    public interface IColumns : SolreNix.Common.IBusiness
    {
        /// <summary>
        /// 生成单位树
        /// </summary>
        /// <param name="tree"></param>
        void CreateTree(Microsoft.Web.UI.WebControls.TreeView tree);
    }
}
