/*
 * Shows one user's permissions as a tree of checkboxes and saves the changes. On first load,
 * Page_Load reads the user and role, and LoadUserPerm fills fids and binds the top-level
 * functions. For each bound item, dlstConfig_ItemDataBound renders that function's checkbox and
 * calls getNodeHTML, which recurses to nest the child tables. On submit, every leaf function's
 * posted checkbox is compared with the role's function list, and the differences are sent as add
 * or remove records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using System.Collections;

using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;

public partial class FuncRoleManage_FunctionUserConfig : System.Web.UI.Page
{
    protected int UserID;
    /// <summary>
    /// Function IDs the user holds. It is filled only by LoadUserPerm on the first load and read
    /// while binding to pre-check boxes, so it is null on postbacks.
    /// </summary>
    ArrayList fids;

    /// <summary>
    /// Kept in ViewState because it is set only on the first load and must survive until
    /// btnSubmit_Click. It reads 0 when nothing is stored, because TryParse fails and rid stays 0.
    /// </summary>
    protected int RoleID
    {
        get
        {
           int rid=0;
            int.TryParse(ViewState["roleId"] + "",out rid);
            return rid;
        }
        set
        {
            ViewState["roleId"] = value;
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {

        // The user ID arrives encoded in the query string. Anything that fails to decode or parse
        // leaves UserID at 0 and sends the user back to the list.
        int.TryParse(Encrypt.Decode(Request.QueryString["uid"]), out UserID);
        if (UserID == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "FunctionUserList.aspx");
            return;
        }

        if (!IsPostBack)
        {
            UsersInfo userview = Users.GetUserViewInfoByID(UserID);

            if (userview != null)
            {
                litUserName.Text = userview.UserName;

                //记录下用户旧的权限状态 以便在提交后比较
                RoleID = userview.RoleID;

                RoleInfo role = Role.GetRoleById(userview.RoleID);

                if (role != null)
                {
                    litRoleName.Text = role.RoleName;
                }
            }

            LoadUserPerm();
        }
    }

    protected void LoadUserPerm()
    {
        //记录下用户旧的权限 以便在提交后比较

        fids = Functions.GetFunctionsByUserId(UserID);
        // Joins the IDs into the hidden field as a comma list, for example 3,7,9. With no IDs the
        // field keeps its markup value.
        if (fids != null && fids.Count != 0)
        {
            //记录下用户旧的权限 以便在提交后比较
            loadFuncIds.Value = string.Join(",", Common.DataOperation.DataConvert.ToStringArr(fids.ToArray(typeof(int)) as int[]));
        }

        // Parent ID 1 supplies the top-level functions. Their descendants are rendered per item by
        // getNodeHTML.
        IList<FunctionsInfo> flst = Functions.GetFunctionsByParentId(1);

        dlstConfig.DataSource = flst;
        dlstConfig.DataBind();
    }

    protected void dlstConfig_ItemDataBound(object sender, DataListItemEventArgs e)
    {
        // Header, footer and separator rows carry no FunctionsInfo, so they are skipped.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
        {
            return;
        }

        FunctionsInfo fun = e.Item.DataItem as FunctionsInfo;

        Literal litFc = e.Item.FindControl("litFirstCheck") as Literal;
        Literal litCc = e.Item.FindControl("litCurChild") as Literal;


        if (fun != null && litFc != null && litCc != null)
        {
            if (fids != null && fids.Contains(fun.FunctionID))
            {
                // The checkbox id and name are the FunctionID, so on submit Request.Form holds a
                // key for that ID only when the box is checked.
                litFc.Text = string.Format("<input id=\"{0}\" name=\"{0}\" type=\"checkbox\" checked=\"checked\" onclick=\"selectChkBox(this);\" />", fun.FunctionID);
            }
            else
            {
                litFc.Text = string.Format("<input id=\"{0}\" name=\"{0}\" type=\"checkbox\" onclick=\"selectChkBox(this);\" />", fun.FunctionID);
            }
            StringBuilder sb = new StringBuilder();
            getNodeHTML(fun, ref sb);
            litCc.Text = sb.ToString();
        }
    }

    /// <summary>
    /// Writes a table with one row per child, which holds the checkbox and name. That child's own
    /// subtree is nested inside the same cell before the row closes. For example, node 5 with
    /// children 7 and 8, where 8 has child 9, gives a table with rows 7 and 8, and row 8 holds a
    /// nested table with row 9. A node with no children writes nothing, so no empty tables appear.
    /// </summary>
    private void getNodeHTML(FunctionsInfo curFunction, ref StringBuilder sb)
    {
        IList<FunctionsInfo> funs = Functions.GetFunctionsByParentId(curFunction.FunctionID);
        if (funs != null)
        {
            if (funs.Count == 0)
            {
                return;
            }
            else
            {
                sb.Append("<table border='0' cellpadding='0' cellspacing='0'><tbody>");
                string tdTopPadding = "5";
                string tdLeftPadding = "13";
                for (int i = 0; i < funs.Count; i++)
                {
                    if (fids != null && fids.Contains(funs[i].FunctionID))
                    {
                        sb.Append(string.Format(@"<tr><td valign='top' style='padding-left:{0}px;padding-right:3px;*padding-right:1px;padding-top:{1}px;*padding-top:0px;'>
                            <input id='{2}' name='{2}' type='checkbox' checked='checked' onclick='selectChkBox(this);' /></td><td valign='top'style='padding-top:5px;'>{3}<br />",
                            tdLeftPadding, tdTopPadding, funs[i].FunctionID, funs[i].FunctionName));
                    }
                    else
                    {
                        sb.Append(string.Format(@"<tr><td valign='top' style='padding-left:{0}px;padding-right:3px;*padding-right:1px;padding-top:{1}px;*padding-top:0px;'>
                            <input id='{2}' name='{2}' type='checkbox' onclick='selectChkBox(this);' /></td><td valign='top'style='padding-top:5px;'>{3}<br />",
                          tdLeftPadding, tdTopPadding, funs[i].FunctionID, funs[i].FunctionName));
                    }
                    getNodeHTML(funs[i], ref sb);
                    sb.Append("</td></tr>");

                }
                sb.Append("</tbody></table>");
            }
        }
    }

    /// <summary>
    /// Only leaf nodes are compared, so parent checkboxes never become records themselves.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {

        //已拥有的权限中 查找新权限比旧权限的那部分新增 
        //旧权限比新权限多的那部分页面删除

        IList<FunctionsInfo> alllist = Functions.GetAllLeafNodes();
        //记录下旧权限
        ArrayList allFids0 = Functions.GetFunctionsByRoleId(RoleID);

        IList<FunctionRoleInfo> funcolist = new List<FunctionRoleInfo>();

        FunctionRoleInfo f = null;

        for (int j = 0; j < alllist.Count; j++)
        {
            if (Request.Form[alllist[j].FunctionID.ToString()] != null)
            {
                // A leaf that is checked but absent from the role list becomes Type 1, an
                // addition. Then continue skips the removal test.
                if (!allFids0.Contains(alllist[j].FunctionID.ToString()))
                {
                    f = new FunctionRoleInfo();
                    f.FunctionID = alllist[j].FunctionID;
                    f.RoleID = RoleID;
                    f.UserID = UserID;
                    f.Type = 1;
                    funcolist.Add(f);
                    continue;
                }
            }

            // A leaf in the role list that was not posted becomes Type 2, a removal. For example,
            // with leaves 3 and 4, a role list holding 4 and only 3 checked, 3 is added and 4 is
            // removed. A checked leaf already in the list produces no record.
            if (allFids0.Contains(alllist[j].FunctionID.ToString()))
            {
                if (Request.Form[alllist[j].FunctionID.ToString()] == null)
                {
                    f = new FunctionRoleInfo();

                    f.FunctionID = alllist[j].FunctionID;
                    f.RoleID = RoleID;
                    f.UserID = UserID;
                    f.Type = 2;
                    funcolist.Add(f);
                }
            }
        }

        bool b = FunctionRole.UserExpandPermConfig(funcolist);

        if (b)
        {
            Tools.AlertAndRedirect("用户权限分配成功！", string.Format("FunctionUserList.aspx?rid={0}", System.Web.HttpUtility.UrlEncode(Encrypt.Encode(RoleID + ""))));

            // Runs only after a successful save, so the stored menu is rebuilt from the new
            // permissions.
            Functions.UpdateUserMenu();
        }
        else
        {
            Tools.Alert("用户权限分配失败！");
        }
    }

    protected void btnGoBack_Click(object sender, EventArgs e)
    {
        // Returns to the user list for the same role, with RoleID encoded and URL-escaped as
        // FunctionUserList expects.
        Response.Redirect("FunctionUserList.aspx?rid=" + System.Web.HttpUtility.UrlEncode(Encrypt.Encode(RoleID + "")));
    }
}
