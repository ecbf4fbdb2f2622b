/*
 * Lists, adds, edits and hides UserTypeInfo categories of one kind, chosen by the "f" request
 * value. Page_Load reads that kind and the "fid" value on every request, and binds the repeater
 * only on the first load. Each button handler writes through BaseDalControl and then calls
 * LoadFunctionsByParentId again, so the repeater shows the stored rows after every change.
 * Deleting sets a row's Flag rather than removing it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Xml.Schema;
using System.Xml.Serialization;

using System.Collections;
using System.Data.SqlClient;
using System.Web.Script.Serialization;
using System.Web.Services;
using Dalrizo.WebControls;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.DAL;
using LogicLayer.Model;
using Common.Text;
using System.Web.Security;
public partial class FlexPaper_UserTypeList : System.Web.UI.Page
{
    public string ParentID;
    private IList<UserTypeInfo> lstFunctions;
    protected int _flag = 0;    //0 文档类型，1 视频类型，2 软件类型，3 文档皮肤，4视频皮肤

    #region Page Event

    protected void Page_Load(object sender, EventArgs e)
    {
        // If "f" is missing or is not a number, _flag stays 0, and the page lists and adds
        // categories of kind 0.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch {
            
            }
        }
           
        // Fields do not survive postbacks, so ParentID is set again on every request before any
        // handler uses it.
        if (Request.QueryString["fid"] != null)
        {
            ParentID = Request.QueryString["fid"].Trim();
        }
        else
        {
            ParentID = string.Empty;
        }

        if (!IsPostBack)
        {
            LoadFunctionsByParentId(ParentID);
        }
    }

    #endregion

    /// <summary>
    /// Encodes the ID, then URL-encodes the result so that it can be placed in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    #region PrivateMethod

    /// <summary>
    /// Loads every row (top int.MaxValue) with Flag 0 whose type equals the current _flag, sorted
    /// by sequence, and rebinds the repeater with them.
    /// </summary>
    protected void LoadFunctionsByParentId(string nodecode)
    {
        lstFunctions = BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserTypeView",
                                                                      int.MaxValue,
                                                                      string.Format(" Flag=0 and type = '{0}'  ",_flag),
                                                                      " sequence asc ");
        rpList.DataSource = lstFunctions;
        rpList.DataBind();
    }

    private static string getTreeLine(int depth)
    {
        if (depth == 0)
        {
            return "";
        }
        StringBuilder strReturn = new StringBuilder();
        for (int i = 1; i < depth; i++)
        {
            strReturn.Append(" |" + HttpUtility.HtmlDecode("&nbsp;"));
        }
        strReturn.Append(" |--");
        return strReturn.ToString();
    }

    #endregion

    #region Button Event
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Only the name is required; an empty URL is stored as an empty string.
        if (txtFunctionName.Text.Trim() == string.Empty)
        {
            txtFunctionName.Focus();
            Tools.Alert("请填写分类名称！");
            return;
        }

        int s = 1;
        // If the sequence box is empty or not a number, the new row gets sequence 1.
        try
        {
            s = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch
        {
        
        }

        UserTypeInfo oInfo = new UserTypeInfo();
        oInfo.Name = txtFunctionName.Text.Trim();
        oInfo.Sequence = s;
        oInfo.Flag = 0;
        oInfo.Type = _flag;
        oInfo.Url = TextBoxUrl.Text.Trim();

        BaseDalControl.Insert<UserTypeInfo>(oInfo);


        // The repeater is bound only on the first load, so it is rebound here to show the inserted
        // row.
        LoadFunctionsByParentId(ParentID);

        txtFunctionName.Text = string.Empty;
        TextBoxUrl.Text = string.Empty;
    }

    protected void rpList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Only the "del" command is handled; any other command name does nothing.
        if (e.CommandName == "del")
        {
            int id = int.Parse(e.CommandArgument.ToString());

            UserTypeInfo oInfo = new UserTypeInfo();
            oInfo.ID = id;
            // Setting Flag to 1 hides the row, because the list query keeps only rows with Flag 0.
            oInfo.Flag = 1;
            BaseDalControl.Update<UserTypeInfo>(oInfo);

            LoadFunctionsByParentId(ParentID);
        }
    }

    /// <summary>
    /// Saves the name, URL and sequence of every repeater row in one pass, keyed by the ID in each
    /// row's hidden field.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        foreach (RepeaterItem item in rpList.Items)
        {
            HiddenField hdnID = item.FindControl("hdnID") as HiddenField;


            TextBox txtFunctionName = item.FindControl("txtFunctionName1") as TextBox;
            TextBox TextBoxUrl = item.FindControl("TextBoxUrl1") as TextBox;
            TextBox TextBoxSequence = item.FindControl("TextBoxSequence1") as TextBox;

            int s = 1;
            try
            {
                s = int.Parse(TextBoxSequence.Text.Trim());
            }
            catch
            { 

            }

            UserTypeInfo oInfo = new UserTypeInfo();
            oInfo.ID = int.Parse(hdnID.Value);
            oInfo.Name = txtFunctionName.Text.Trim();
            
            // Url is set only when the row has a TextBoxUrl1 control.
            if (TextBoxUrl != null)
            {
                oInfo.Url = TextBoxUrl.Text.Trim();
            }
            oInfo.Sequence = s;
            BaseDalControl.Update<UserTypeInfo>(oInfo);

        }

        LoadFunctionsByParentId(ParentID);
    }

    #endregion
}
