/*
 * Administers the list of barred IP entries, each holding an IP and a description. The listing is
 * paged on the server through FlexPaper.GetIPBarred, which returns one page plus the total count.
 * Rows are edited in place: the edit, ok and cancel commands swap each row between its literals
 * and its text boxes and toggle which link buttons show. IPs must be unique among active rows, and
 * every successful add, edit or delete removes the "IPBarredInfoRegex" application entry before
 * reloading.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using Common.Text;
using LogicLayer;
public partial class FlexPaper_IPBarred : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The admin check runs on every request, postbacks included.
        Global.IsAdminLegal_Nav();
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }
    protected void LoadAwards()
    {
        string Name = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        IList<IPBarredInfo> ipBarredInfoList = new List<IPBarredInfo>();
        int totalCount = 0;
        // Only the requested page comes back, and totalCount gives the pager the full number of
        // matches.
        ipBarredInfoList = LogicLayer.BLL.FlexPaper.GetIPBarred(Name, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out totalCount);
        AspNetPager1.RecordCount = totalCount;
        rpAwards.DataSource = ipBarredInfoList;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // CommandArgument holds the URL-encoded, encrypted ID made by EncryptID, so it is
        // URL-decoded and then decrypted; anything that does not parse gives 0, and the command is
        // ignored.
        Int32.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        Literal LiteralScore = e.Item.FindControl("LiteralScore") as Literal;
        TextBox TextBoxScore = e.Item.FindControl("TextBoxScore") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;
        // Edit mode hides the literals and the edit button and shows the text boxes together with
        // the ok and cancel buttons.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            LiteralScore.Visible = false;
            TextBoxScore.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;

        }
        else if (e.CommandName == "ok")
        {
            IPBarredInfo awards = new IPBarredInfo();
            awards.ID = ID;
            string Name = Tools.SqlNoHtml_Email(txtName.Text.Trim());
            if (string.IsNullOrEmpty(Name))
            {
                Tools.Alert("请填写IP！");
                txtName.Focus();
                return;
            }
            IList<IPBarredInfo> lstNum = new List<IPBarredInfo>();
            // The duplicate check leaves out the row being edited, so saving with the IP unchanged
            // still succeeds.
            lstNum = HostControler.BaseDalControl.GetTopListByCondition<IPBarredInfo>(new IPBarredInfo(), int.MaxValue, string.Format(" Flag=0 and IP = '{0}' and ID<>'{1}' ", Name, ID), "");
            if (lstNum.Count > 0)
            {
                Tools.Alert("此IP已存在！");
                txtName.Focus();
                return;
            }
            string Score = TextBoxScore.Text.Trim();
            // The description is taken from the score box of the row.
            awards.Description = Score;
            awards.IP = Name;
            bool bl = HostControler.BaseDalControl.Update(awards);
            if (bl)
            {
                // The cached entry is dropped only after Update reports success.
                HttpContext.Current.Application.Remove("IPBarredInfoRegex");
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                LiteralScore.Visible = true;
                TextBoxScore.Visible = false;
                litName.Text = txtName.Text;
                LiteralScore.Text = TextBoxScore.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Tools.Alert("编辑失败！");
            }
            return;
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            LiteralScore.Visible = true;
            TextBoxScore.Visible = false;
            // Cancel copies the displayed values back into the text boxes, discarding any unsaved
            // typing.
            txtName.Text = litName.Text;
            TextBoxScore.Text = LiteralScore.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            IPBarredInfo awards = new IPBarredInfo();
            awards.ID = ID;
            // Unlike the soft delete used elsewhere, this calls Delete on the record, and a false
            // result is reported as a failure.
            bool bl = HostControler.BaseDalControl.Delete(awards);
            if (!bl)
            {
                Tools.Alert("删除失败！");
                return;
            }
            HttpContext.Current.Application.Remove("IPBarredInfoRegex");
            LoadAwards();
        }
    }
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string Name = Tools.SqlNoHtml_Email(txtAwardName.Text.Trim());
        if (string.IsNullOrEmpty(Name))
        {
            Tools.Alert("请填写IP！");
            txtAwardName.Focus();
            return;
        }
        IList<IPBarredInfo> lstNum = new List<IPBarredInfo>();
        // This is the same uniqueness rule as in edit, with no row to exclude.
        lstNum = HostControler.BaseDalControl.GetTopListByCondition<IPBarredInfo>(new IPBarredInfo(), int.MaxValue, string.Format(" Flag=0 and IP = '{0}'  ", Name), "");
        if (lstNum.Count > 0)
        {
            Tools.Alert("此IP已存在！");
            txtAwardName.Focus();
            return;
        }
        string Score = txtScore.Text.Trim();

        IPBarredInfo awards = new IPBarredInfo();
        awards.IP = Name;
        awards.Description = Score;
        awards.CreateTime = DateTime.Now;
        awards.Flag = 0;
        // Insert returning 0 is treated as a failed add.
        int idret = HostControler.BaseDalControl.Insert(awards);
        if (idret == 0)
        {
            Tools.Alert("添加失败！");
            return;
        }
        txtAwardName.Text = "";
        txtAwardName.Focus();
        txtScore.Text = "";
        // This also clears the page-level search box, so the following LoadAwards lists every
        // entry without a name filter.
        txtName.Text = "";
        HttpContext.Current.Application.Remove("IPBarredInfoRegex");
        LoadAwards();
    }
}
