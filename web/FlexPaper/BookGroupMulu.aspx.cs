/*
 * Lists, searches, adds, edits, deletes and reorders the directory entries of one book group.
 * Page_Load decodes the encrypted "id" query value into _id and shows the group's name, or
 * redirects to BookGroup.aspx when that fails. Every handler then relies on _id, because ASP.NET
 * runs Page_Load before postback events. Each write stamps the parent group's UpdateTime and
 * rebinds the repeater through LoadAwards. Row ids travel to the page encoded by EncryptID and
 * come back decoded in rpAwards_ItemCommand.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using System.Collections.Generic;

public partial class FlexPaper_BookGroupMulu : System.Web.UI.Page
{
    protected global::System.Web.UI.WebControls.Label labelName;

    protected global::System.Web.UI.WebControls.TextBox txtName;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Button btnConfirm;

    protected global::System.Web.UI.WebControls.Repeater rpAwards;

    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

    protected global::System.Web.UI.WebControls.TextBox txtAwardName;

    protected global::System.Web.UI.WebControls.TextBox TextBoxSequence2;

    protected global::System.Web.UI.WebControls.Button btnAddAward;


    /// <summary>
    /// Holds the decoded group id for the current request; it stays 0 when the query value is
    /// missing or not numeric.
    /// </summary>
    protected int _id = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // TryParse leaves _id at 0 on any non-numeric decoded text, so a missing or bad id
            // takes the redirect branch below.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }
            // If the lookup throws, or returns null so that reading Name throws, the catch
            // redirects the same way.
            BookGroupInfo lty = HostControler.BaseDalControl.GetObjectByPK<BookGroupInfo>(_id);
            labelName.Text = lty.Name;
        }
        catch
        {
            Common.Text.Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
            return;
        }
        // Binding only on the first request keeps the repeater rows restored from view state in
        // place for ItemCommand and btnConfirm_Click to read.
        if (!this.IsPostBack)
        {
            this.LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // An empty search box yields the pattern '%%', which matches every entry of the group with
        // Flag=0.
        string keyword = Common.Text.Tools.SqlNoHtml(Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim())));
        IList<BookGroupMuluInfo> list = new List<BookGroupMuluInfo>();
        // int.MaxValue as the row cap returns all matches, ordered by sequence, from the
        // BookGroupMuluView view.
        list = HostControler.BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMuluView", int.MaxValue, string.Format(" Flag=0 and groupid='{0}' and name like '%{1}%'  ", _id, keyword.Replace("'", "‘")), "sequence");
        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new search starts back on the first pager page.
        AspNetPager1.CurrentPageIndex = 1;
        this.LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        this.LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = 0;
        // CommandArgument holds the URL-encoded, encrypted id made by EncryptID; any step that
        // fails leaves ID at 0, and the command is then ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        TextBox txtSequence = e.Item.FindControl("txtSequence") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        HiddenField hfListGroupID = e.Item.FindControl("hfListGroupID") as HiddenField;
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;
        // Switches the row into edit mode: shows the name and sequence boxes and the OK/Cancel
        // links, and hides the literal and the Edit link.
        if (e.CommandName == "edit")
        {
            litName.Visible = false;
            txtName.Visible = true;
            txtSequence.Visible = true;
            lbtnEdit.Visible = false;
            lbtnOK.Visible = true;
            lbtnCancel.Visible = true;
        }
        else if (e.CommandName == "ok")
        {
            // Only ID, Name and Sequence are set on this new object; how Update treats the other
            // fields is up to BaseDalControl.
            BookGroupMuluInfo item = new BookGroupMuluInfo();
            item.ID = ID;
            string strName = txtName.Text.Trim();
            if (string.IsNullOrEmpty(strName))
            {
                Common.Text.Tools.Alert("请填写目录名称！");
                txtName.Focus();
                return;
            }
            item.Name = strName;

            // An empty or non-numeric sequence falls back to 1; for example "x" saves 1 and "007"
            // saves 7.
            int Sequence = 1;
            try
            {
                Sequence = int.Parse(txtSequence.Text.Trim());
            }
            catch { }
            item.Sequence = Sequence;

            bool flag = HostControler.BaseDalControl.Update(item);

            // The group's UpdateTime is stamped from the row's hidden field before the result of
            // the entry update is checked.
            BookGroupInfo bgInfo = new BookGroupInfo();
            bgInfo.ID = int.Parse(hfListGroupID.Value);
            bgInfo.UpdateTime = DateTime.Now;
            HostControler.BaseDalControl.Update(bgInfo);

            if (flag)
            {
                // On success the list reloads and the row returns to display mode, showing the
                // edited name.
                LoadAwards();
                litName.Visible = true;
                txtName.Visible = false;
                litName.Text = txtName.Text;
                lbtnEdit.Visible = true;
                lbtnOK.Visible = false;
                lbtnCancel.Visible = false;
            }
            else
            {
                Common.Text.Tools.Alert("编辑失败！");
                return;
            }
        }
        else if (e.CommandName == "cancel")
        {
            // Cancel discards the typed name by copying the displayed name back into the box.
            litName.Visible = true;
            txtName.Visible = false;
            txtName.Text = litName.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            // Linked rows in BookGroupMuluBook are deleted first, then the BookGroupMulu row with
            // this id, and then the group is stamped.
            string strSql = string.Format("delete BookGroupMuluBook where muluid in (select id from BookGroupMulu where muluid = '{0}') ", ID);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(strSql));

            strSql = string.Format("delete BookGroupMulu  where id = '{0}' ", ID);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(strSql));

            BookGroupInfo bgInfo = new BookGroupInfo();
            bgInfo.ID = int.Parse(hfListGroupID.Value);
            bgInfo.UpdateTime = DateTime.Now;
            HostControler.BaseDalControl.Update(bgInfo);

            LoadAwards();
        }
    }

    /// <summary>
    /// Encodes the id and then URL-encodes it; rpAwards_ItemCommand reverses both steps.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }



    /// <summary>
    /// Adds an entry with GroupID=_id and Flag=0 so that LoadAwards' filter includes it. A blank
    /// name is refused, and the sequence defaults to 1 as in editing. Insert returning 0 counts as
    /// failure.
    /// </summary>
    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string name = this.txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Common.Text.Tools.Alert("请填写目录名称！");
            txtAwardName.Focus();
            return;
        }
        int Sequence = 1;
        try
        {
            Sequence = int.Parse(TextBoxSequence2.Text.Trim());
        }
        catch { }

        BookGroupMuluInfo item = new BookGroupMuluInfo();
        item.Name = name;

        item.GroupID = _id;
        item.Flag = 0;
        item.Sequence = Sequence;

        int ID = HostControler.BaseDalControl.Insert(item);
        if (ID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }
        BookGroupInfo bgInfo = new BookGroupInfo();
        bgInfo.ID = _id;
        bgInfo.UpdateTime = DateTime.Now;
        HostControler.BaseDalControl.Update(bgInfo);

        txtAwardName.Text = "";
        txtAwardName.Focus();
        // Clearing the search box before reloading makes the list show every entry, including the
        // new one.
        txtName.Text = "";
        TextBoxSequence2.Text = "";

        LoadAwards();
    }//添加

    /// <summary>
    /// Saves the order: it reads each row's sequence box and hidden id, and sends objects holding
    /// only ID and Sequence in one Updates call.
    /// </summary>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {

        IList<BookGroupMuluInfo> list = new List<BookGroupMuluInfo>();

        for (int i = 0; i < rpAwards.Items.Count; i++)
        {
            TextBox txtSequence = (TextBox)rpAwards.Items[i].FindControl("txtSequence");
            int Sequence = 1;
            try
            {
                Sequence = int.Parse(txtSequence.Text.Trim());
            }
            catch { }
            HiddenField hfListID = (HiddenField)rpAwards.Items[i].FindControl("hfListID");
            string ListID = hfListID.Value;

            BookGroupMuluInfo bookGroupMu = new BookGroupMuluInfo();
            bookGroupMu.Sequence = Sequence;
            // Convert.ToInt32 throws if a row's hidden id is empty or not numeric.
            bookGroupMu.ID = Convert.ToInt32(ListID);
            list.Add(bookGroupMu);
        }//批量更新
        // The list reloads on success and on failure, so the boxes show the stored order.
        bool isok = HostControler.BaseDalControl.Updates(list);
        if (isok)
        {
            Common.Text.Tools.Alert("排序成功！");
            LoadAwards();
        }
        else
        {
            Common.Text.Tools.Alert("排序失败！");
            LoadAwards();
        }
    }
}
