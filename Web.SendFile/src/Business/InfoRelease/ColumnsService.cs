/*
 * Builds an organization tree for a web TreeView from one table of all organizations, which is
 * loaded lazily and cached. CreateTree adds the root, and AddChildNode then recursively filters
 * the cached table by Parent_ID at each level. Every node links to a loading page whose Menu_URL
 * carries the encoded news-node address for that organization.
 */
using System;

using Microsoft.Web.UI.WebControls;
using System.Data;

using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.Services;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Business.InfoRelease
{
    public class ColumnsService : BusinessBase, IColumns
    {
        private DataTable dtOrg;

        public DataTable DtOrg
        {
            get 
            {
                // Loaded once per service instance; if GetAllOrgData returns null, the load is
                // tried again on the next access.
                if(dtOrg == null)
                {
                    dtOrg = dal.GetAllOrgData();
                }
                return dtOrg;
            }
        }

        private DALColumns dal;

        public ColumnsService()
        {
            dal = new DALColumns();
        }

        
        public void CreateTree(TreeView tree)
        {
            if (DtOrg != null && DtOrg.Rows.Count > 0)
            {
                // Only the first row with a null Parent_ID becomes the root; any other parentless
                // rows and their subtrees are left out.
                DataRow[] drs = DtOrg.Select("Parent_ID is null ");
                if (drs == null || drs.Length == 0)
                {
                    return;
                }

                //添加根
                DataRow dr = drs[0];
                TreeNode newNode = new TreeNode();
                newNode.ID = dr["ORG_ID"].ToString();
                // For ORG_Code 01 and ORG_Name Office, the label reads [01]Office.
                newNode.Text = "[" + dr["ORG_Code"] + "]" + dr["ORG_Name"].ToString();
                String tempUrl = "../InfoRelease/OANewsNodes.aspx?Parent_ID=" + dr["ORG_ID"].ToString();
                // The inner URL is encoded so its own ?Parent_ID= part stays inside the Menu_URL
                // value instead of splitting the outer query string.
                newNode.NavigateUrl = "../SystemLogin/loadingpage.aspx?Menu_URL="+System.Web.HttpContext.Current.Server.UrlEncode(tempUrl);
                tree.Nodes.Add(newNode);
                AddChildNode(newNode, dr["ORG_ID"].ToString());
            }           
        }


        private void AddChildNode(TreeNode root, string parentID)
        {
            if (DtOrg != null && DtOrg.Rows.Count > 0)
            {
                DataRow[] drs = DtOrg.Select("Parent_ID='" + parentID + "'");
                if (drs == null || drs.Length == 0)
                {
                    return;
                }

                foreach (DataRow dr in drs)
                {
                    TreeNode newNode = new TreeNode();
                    newNode.ID = dr["ORG_ID"].ToString();
                    newNode.Text = "[" + dr["ORG_Code"] + "]" + dr["ORG_Name"].ToString();
                    String tempUrl = "../InfoRelease/OANewsNodes.aspx?Parent_ID=" + dr["ORG_ID"].ToString();
                    newNode.NavigateUrl = "../SystemLogin/loadingpage.aspx?Menu_URL="+System.Web.HttpContext.Current.Server.UrlEncode(tempUrl);
                    root.Nodes.Add(newNode);
                    // Recursion depth follows the tree depth, and each call filters the whole
                    // cached table again.
                    AddChildNode(newNode, dr["ORG_ID"].ToString());
                }
            }
        }




    }
}
