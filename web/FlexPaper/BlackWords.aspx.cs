/*
 * Manages the list of blocked words and their replacement text. Every search, page change and
 * successful edit, delete or add ends in LoadAwards, which queries one page and rebinds the
 * repeater. Row IDs are written into the page through EncryptID and read back in
 * rpAwards_ItemCommand. After each change that succeeds, the Application entry keyed
 * "BlackWordsInfoRegex" is removed, so no copy of the old list stays there.
 */
using System;
using System.Collections;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Collections.Generic;
using LogicLayer.Model;

public partial class FlexPaper_BlackWords : System.Web.UI.Page
{


    protected global::System.Web.UI.WebControls.TextBox txtName;

    protected global::System.Web.UI.WebControls.Button btnQuery;

    protected global::System.Web.UI.WebControls.Repeater rpAwards;

    protected global::Wuqi.Webdiyer.AspNetPager AspNetPager1;

    protected global::System.Web.UI.WebControls.TextBox txtAwardName;

    protected global::System.Web.UI.WebControls.TextBox txtScore;

    protected global::System.Web.UI.WebControls.Button btnAddAward;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            this.LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // The search text is trimmed, HTML-encoded and passed through SqlNoHtml_Email.
        // GetBlackWords returns one page and the total match count through its out parameter, and
        // the pager uses that count to size its page links.
        string keyword = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtName.Text.Trim()));
        IList<BlackWordsInfo> list = new List<BlackWordsInfo>();
        int Count = 0;
        list = LogicLayer.BLL.FlexPaper.GetBlackWords(keyword, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out Count);
        AspNetPager1.RecordCount = Count;
        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Searching resets to page 1, so a new keyword never starts on a page past the end of its
        // results.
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
        // This reverses EncryptID: UrlDecode, then Decode, then parse. Any step that fails leaves
        // ID at 0, and the command is ignored.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out ID);
        if (ID == 0) return;
        Literal litName = e.Item.FindControl("litName") as Literal;
        TextBox txtName = e.Item.FindControl("txtName") as TextBox;
        Literal LiteralScore = e.Item.FindControl("LiteralScore") as Literal;
        TextBox TextBoxScore = e.Item.FindControl("TextBoxScore") as TextBox;
        LinkButton lbtnEdit = e.Item.FindControl("lbtnEdit") as LinkButton;
        LinkButton lbtnOK = e.Item.FindControl("lbtnOK") as LinkButton;
        LinkButton lbtnCancel = e.Item.FindControl("lbtnCancel") as LinkButton;
        // If the row lacks the name or button controls, the command does nothing.
        if (litName == null || txtName == null || lbtnEdit == null || lbtnOK == null || lbtnCancel == null) return;
        // Edit only swaps visibility: the literals hide and the text boxes and OK/Cancel buttons
        // show. Nothing is saved until "ok".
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
            BlackWordsInfo blw = new BlackWordsInfo();
            blw.ID = ID;
            // The empty check runs on the result of SqlNoHtml, not on the raw text.
            string strName = Common.Text.Tools.SqlNoHtml(txtName.Text.Trim());
            if (string.IsNullOrEmpty(strName))
            {
                Common.Text.Tools.Alert("请填写屏蔽词！");
                txtName.Focus();
                return;
            }
            else
            {
                IList<BlackWordsInfo> listRegion = new List<BlackWordsInfo>();
                // Looks for another active (Flag=0) row with the same name and excludes this ID,
                // so saving a word under its own name passes. Single quotes are doubled for the
                // SQL literal, so "it's" becomes "it''s".
                listRegion = HostControler.BaseDalControl.GetTopListByCondition<BlackWordsInfo>(new BlackWordsInfo(), int.MaxValue, string.Format(" Flag=0 and name = '{0}' and ID<>'{1}' ", strName.Replace("'", "''"), ID), "");
                if (listRegion.Count > 0)
                {
                    Common.Text.Tools.Alert("此屏蔽词已存在！");
                    this.txtName.Focus();
                    return;
                }
            }

            string score = TextBoxScore.Text.Trim();
            // The box named for a score holds the replacement text, which is stored as
            // ReplaceName.
            blw.ReplaceName = score;
            blw.Name = strName;

            // The object sent to Update has only ID, Name and ReplaceName set.
            bool flag = HostControler.BaseDalControl.Update(blw);
            if (flag)
            {
                System.Web.HttpContext.Current.Application.Remove("BlackWordsInfoRegex");//清空缓存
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
                Common.Text.Tools.Alert("编辑失败！");
                return;
            }
        }
        else if (e.CommandName == "cancel")
        {
            litName.Visible = true;
            txtName.Visible = false;
            LiteralScore.Visible = true;
            TextBoxScore.Visible = false;
            // Cancel copies the shown values back into the text boxes, so typed edits are dropped.
            txtName.Text = litName.Text;
            TextBoxScore.Text = LiteralScore.Text;
            lbtnEdit.Visible = true;
            lbtnOK.Visible = false;
            lbtnCancel.Visible = false;
        }
        else if (e.CommandName == "del")
        {
            BlackWordsInfo blw = new BlackWordsInfo();
            blw.ID = ID;
            // Delete is called with only the ID set.
            bool flag = HostControler.BaseDalControl.Delete(blw);
            if (!flag)
            {
                Common.Text.Tools.Alert("删除失败！");
                return;
            }
            System.Web.HttpContext.Current.Application.Remove("BlackWordsInfoRegex");//清空缓存
            LoadAwards();
        }
    }

    /// <summary>
    /// Encodes the ID and then URL-encodes it, so it survives as a command argument.
    /// rpAwards_ItemCommand undoes both steps in reverse order.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }



    protected void btnAddAward_Click(object sender, EventArgs e)
    {
        string name = this.txtAwardName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            Common.Text.Tools.Alert("请填写屏蔽词！");
            txtAwardName.Focus();
            return;
        }
        else
        {
            IList<BlackWordsInfo> listBlackWord = new List<BlackWordsInfo>();
            // Only active rows are checked for the name. Unlike the edit path, the new name is
            // only trimmed, not passed through SqlNoHtml.
            listBlackWord = HostControler.BaseDalControl.GetTopListByCondition<BlackWordsInfo>(new BlackWordsInfo(), int.MaxValue, string.Format(" Flag=0 and name = '{0}'  ", name.Replace("'", "''")), "");
            if (listBlackWord.Count > 0)
            {
                Common.Text.Tools.Alert("此屏蔽词已存在！");
                txtAwardName.Focus();
                return;
            }
        }
        string score = this.txtScore.Text.Trim();
        BlackWordsInfo blw = new BlackWordsInfo();
        blw.Name = name;
        blw.ReplaceName = score;
        blw.CreateTime = DateTime.Now;
        blw.Flag = 0;

        // Insert returns the new row's ID; 0 is treated as failure.
        int ID = HostControler.BaseDalControl.Insert(blw);
        if (ID == 0)
        {
            Common.Text.Tools.Alert("添加失败！");
            return;
        }
        txtAwardName.Text = "";
        txtAwardName.Focus();
        txtScore.Text = "";
        // The search box is cleared too, so the reload runs with an empty keyword.
        txtName.Text = "";
        System.Web.HttpContext.Current.Application.Remove("BlackWordsInfoRegex");//清空缓存
        LoadAwards();
    }
}
