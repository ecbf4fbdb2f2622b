/*
 * Manages news categories. It lists the categories with Flag=0 from NewsCategoryView, optionally
 * filtered by type, saves every row's name, type and sequence in one pass, and adds new
 * categories. A delete sets the category's Flag to 1 and then sets NewsFlag to 1 on every news row
 * in that category. Row IDs for deletes travel in the command argument in the form that EncryptID
 * builds.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.BLL;
using System.Collections.Generic;

public partial class NewsCategory : System.Web.UI.Page
{
    protected int _flag = -10;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        string name = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));

        string flag = Server.HtmlEncode(ddltype.SelectedValue.Trim());

        int typeValue;
        // A value of "-1", or one that does not parse, means no type filter. Otherwise the parsed
        // integer is appended, so "3" gives " Flag=0   and type = '3'".
        string NEWSCATEGORY = (flag == "-1" || !int.TryParse(flag, out typeValue)) ? "" : (" and type = '" + typeValue + "'");

        IList<LogicLayer.Model.NewsCategoryInfo> s = new List<LogicLayer.Model.NewsCategoryInfo>();
        s = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.NewsCategoryInfo>("NewsCategoryView", int.MaxValue, string.Format(" Flag=0  " + NEWSCATEGORY), " sequence asc ");
        rpAwards.DataSource = s;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // The pager is reset to page 1 before reloading, so a new filter starts from the first
        // page.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        DropDownList ddltype1 = e.Item.FindControl("ddltype1") as DropDownList;
        HiddenField hfType1 = e.Item.FindControl("HiddenType1") as HiddenField;
        // Items without these controls, such as header or footer rows, are skipped.
        if (ddltype1 == null || hfType1 == null)
        {
            return;
        }
        try
        {
            // This selects the row's stored type. If the value is not in the list, FindByValue
            // returns null and the exception is swallowed, leaving the default item.
            ddltype1.Items.FindByValue(hfType1.Value).Selected = true;
        }
        catch
        {
        }
    }

    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        TextBox flag;
        TextBox txtseq;
        DropDownList ddltype1;
        HiddenField hdnID;
        int NewsCategoryID;
        int seq;
        LogicLayer.Model.NewsCategoryInfo award;
        string name;
        foreach (RepeaterItem item in rpAwards.Items)
        {
            flag = item.FindControl("txtName") as TextBox;
            txtseq = item.FindControl("TextBoxseq") as TextBox;

            ddltype1 = item.FindControl("ddltype1") as DropDownList;

            HiddenField HiddenType1 = item.FindControl("HiddenType1") as HiddenField;

            HiddenField ID = item.FindControl("hdnID") as HiddenField;

            // The category ID is read from HiddenField1; a missing or non-numeric value throws
            // here and ends the pass.
            hdnID = item.FindControl("HiddenField1") as HiddenField;
            NewsCategoryID = int.Parse(hdnID.Value.Trim());

            // An empty or non-numeric sequence falls back to 1.
            seq = 1;
            try
            {
                seq = int.Parse(txtseq.Text.Trim());
            }
            catch
            {
            }

            award = new LogicLayer.Model.NewsCategoryInfo();
            award.ID = NewsCategoryID;
            name = flag.Text.Trim();
            // An empty name stops the whole pass: earlier rows are already saved, later rows are
            // not, and the list is not reloaded.
            if (string.IsNullOrEmpty(name))
            {
                Tools.Alert("请填写分类名称！");
                flag.Focus();
                return;
            }
            award.Name = name;
            award.Type = int.Parse(ddltype1.SelectedValue);
            award.Sequence = seq;
            HostControler.BaseDalControl.Update<LogicLayer.Model.NewsCategoryInfo>(award);
        }
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // This reverses EncryptID by URL-decoding and then decrypting. Anything that does not
        // yield a non-zero integer is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0)
        {
            return;
        }
        HiddenField hdn = e.Item.FindControl("hdnID") as HiddenField;

        if (e.CommandName == "del")
        {
            LogicLayer.Model.NewsCategoryInfo award = new LogicLayer.Model.NewsCategoryInfo();
            award.ID = ID;
            award.Flag = 1;
            // The category is only flagged, not removed, so the Flag=0 filter in LoadAwards hides
            // it.
            bool result = HostControler.BaseDalControl.Update<LogicLayer.Model.NewsCategoryInfo>(award);

            if (!result)
            {
                Tools.Alert("删除失败！");
                return;
            }

            // This runs only after the category update succeeded, because a failed update returns
            // before any news rows are touched.
            string sql = string.Format("update news set NewsFlag = 1 where CategoryID= {0}", ID);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new System.Text.StringBuilder().Append(sql));
            LoadAwards();
        }
    }

    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }

    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        IList<LogicLayer.Model.NewsCategoryInfo> awards = new List<LogicLayer.Model.NewsCategoryInfo>();

        string name = txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Tools.Alert("请填写分类名称！");
            txtAwardName.Focus();
            return;
        }

        int seq = 1;
        try
        {
            seq = int.Parse(TextBoxSequence.Text.Trim());
        }
        catch
        {
        }

        LogicLayer.Model.NewsCategoryInfo award = new LogicLayer.Model.NewsCategoryInfo();
        award.Name = name;
        award.CreateTime = DateTime.Now;
        award.Type = int.Parse(DropDownListType.SelectedValue);
        award.Flag = 0;
        // Flag 0 makes the new category show up in the Flag=0 lists here and in NewsEdit.
        award.Sequence = seq;

        // An Insert result of 0 counts as failure; the name box is cleared only on success.
        int result = HostControler.BaseDalControl.Insert<LogicLayer.Model.NewsCategoryInfo>(award);

        if (result == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }
        txtAwardName.Text = "";
        txtAwardName.Focus();
        LoadAwards();
    }

}
