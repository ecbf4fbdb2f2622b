/*
 * Maintains UserType rows used as extended categories. With no valid "f" parameter, the page works
 * on top-level rows of type 4. With f set, it works on type 5 children whose Url field stores the
 * parent's id as text. Rows are added, soft-deleted by setting Flag to 1, and edited in bulk.
 * Every change removes the "BookCategoryInfo_Ext" application entry, and LoadFunctionsByParentId
 * then rebinds the repeater from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using Common.Text;
using LogicLayer;
public partial class FlexPaper_CategoryExtList : System.Web.UI.Page
{
    /// <summary>
    /// Holds the rows from the most recent load and is replaced on each call to
    /// LoadFunctionsByParentId.
    /// </summary>
    IList<UserTypeInfo> lstFunctions;
    protected int _flag;
    /// <summary>
    /// Set only for top-level rows: because they are sorted by id ascending, the last row carries
    /// the highest ID.
    /// </summary>
    protected int _maxID=0;
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (Request["f"] != null)
        {
            try
            {
                // A non-numeric f is ignored, which leaves _flag at 0 so the page shows top-level
                // rows.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
            }
        }
        if (!IsPostBack)
        {
            LoadFunctionsByParentId();
            if (_flag != 0)
            {
                // The heading shows the parent's name only when f matches an active type 4 row.
                IList<UserTypeInfo> list = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", 1, string.Format(" Flag=0 and id = '{0}' and type = 4  ", _flag), "");
                if (list.Count == 1)
                {
                    lblCurrentFunction.Text = list[0].Name;
                }
            }
        }
    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    /// <summary>
    /// 加载子功能
    /// </summary>
    protected void LoadFunctionsByParentId()
    {
        if (_flag == 0)
        {
            lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", int.MaxValue, string.Format(" Flag=0 and type = '{0}'  ", 4), " id asc ");
            if (lstFunctions.Count > 0)
            {
                _maxID=lstFunctions[lstFunctions.Count-1].ID;
            }
        }
        if (_flag != 0)
        {
            // Children are matched by Url equal to the parent id, which is the same text
            // btnAdd_Click stores in obj.Url.
            lstFunctions = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", int.MaxValue, string.Format(" Flag=0 and url = '{0}' and type = 5 ", _flag), " sequence asc ");
        }
        rpList.DataSource = lstFunctions;
        rpList.DataBind();
    }
    /// <summary>
    /// 根据深度得到树状的显示符号
    /// </summary>
    /// <param name="depth"></param>
    /// <returns></returns>
    private static string getTreeLine(int depth)
    {
        // Builds an indent prefix; for example, depth 3 gives two " |" pieces, each followed by a
        // non-breaking space decoded from the entity, and then " |--".
        if (depth == 0)
        {
            return "";
        }
        else
        {
            System.Text.StringBuilder stb = new System.Text.StringBuilder();
            for (int i = 1; i < depth; i++)
            {
                stb.Append(" |" + HttpUtility.HtmlDecode("&nbsp;"));
            }
            stb.Append(" |--");
            return stb.ToString();
        }
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        if (txtFunctionName.Text.Trim() == string.Empty)
        {
            txtFunctionName.Focus();
            // The prompt wording depends on whether _flag is 2.
            Tools.Alert("请填写" + (_flag == 2 ? "资源星级" : "拒绝原因") + "！");
            return;
        }
        // The sequence falls back to 1 when the box is empty or not numeric.
        int squence = 1;
        try
        {
            squence = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch
        {
        }
        UserTypeInfo obj = new UserTypeInfo();
        obj.Name = txtFunctionName.Text.Trim();
        obj.Sequence = squence;
        obj.Flag = 0;
        // A child row gets type 5 and records its parent id in Url, which is what the child query
        // filters on.
        if (_flag != 0)
        {
            obj.Type = 5;
            obj.Url = _flag.ToString();
        }
        else
        {
            obj.Type = 4;
        }
        string type = string.Empty;
        HostControler.BaseDalControl.Insert<UserTypeInfo>(obj);
        HttpContext.Current.Application.Remove("BookCategoryInfo_Ext");
        LoadFunctionsByParentId();
        txtFunctionName.Text = string.Empty;
    }
    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "del")
        {
            int id = int.Parse(e.CommandArgument.ToString());
            UserTypeInfo obj = new UserTypeInfo();
            obj.ID = id;
            // Deletion only marks Flag as 1, so the row drops out of every Flag=0 query but stays
            // in the table.
            obj.Flag = 1;
            
            HostControler.BaseDalControl.Update<UserTypeInfo>(obj);
            HttpContext.Current.Application.Remove("BookCategoryInfo_Ext");
            LoadFunctionsByParentId();
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Writes back every repeater row, changed or not, using the name and sequence from that
        // row's own text boxes.
        foreach (RepeaterItem item in rpList.Items)
        {

            HiddenField hdnID = item.FindControl("hdnID") as HiddenField;
            TextBox txtFunctionName = item.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxSequence = item.FindControl("TextBoxSequence1") as TextBox;

            int squence = 1;
            try
            {
                squence = int.Parse(TextBoxSequence.Text.Trim());
            }
            catch
            {
            }
            UserTypeInfo obj = new UserTypeInfo();
            // hdnID must hold a numeric id, or int.Parse throws and stops the remaining updates.
            obj.ID = int.Parse(hdnID.Value);
            obj.Name = txtFunctionName.Text.Trim();
            obj.Sequence = squence;
            HostControler.BaseDalControl.Update<UserTypeInfo>(obj);
            // The cache entry is cleared after each row update, not once after the loop.
            HttpContext.Current.Application.Remove("BookCategoryInfo_Ext");
        }
        LoadFunctionsByParentId();
    }
}
