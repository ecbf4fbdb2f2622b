/*
 * An admin list of news rows with per-row and bulk actions. Page_Load checks access through
 * Global.IsAdminLegal_Nav and reads "f" into _flag and _ctype. On the first load it binds the
 * categories of that type and calls LoadNews. LoadNews builds a WHERE string from _ctype, the
 * display and status dropdowns, the title and the category. It fetches one page of NewsView into
 * the pager and the repeater, and ItemDataBound renders each row's link and status labels. Row
 * commands and the bulk buttons each change rows and then call LoadNews again so the grid reflects
 * the change. The bulk buttons read a comma-terminated id list from hiddenSelect and clear it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Common.ControlOperation;
using HostControler;
using LogicLayer.Model;

using Wuqi.Webdiyer;
using System.Text;

public class News_NewsList : System.Web.UI.Page
{
    protected DropDownList ddlcategory;
    protected TextBox txtTitle;
    protected DropDownList DropDownList1;
    protected DropDownList DropDownList2;
    protected DropDownList ddlDisplay;
    protected DropDownList ddlDisplay2;
    protected Button btnSearch;
    protected Button btnExportAll;
    protected Button btnQuery2;
    protected Repeater repList;
    protected AspNetPager AspNetPager1;
    protected Button Button2;
    protected Button Button1;
    protected Button Button7;
    protected Button Button4;
    protected Button Button114;
    protected HtmlInputHidden hiddenSelect;
    protected HtmlInputHidden hiddenhaveSelected;
    protected Literal spanCount;
    protected TextBox txtBrief;
    protected Button Button3;
    protected Button Button5;
    protected HtmlGenericControl divRely;

    protected int _flag = 1;

    /// <summary>
    /// Always equal to _flag after Page_Load. It selects the type and newstype filters in LoadNews,
    /// while _flag alone gates the status filter.
    /// </summary>
    protected int _ctype;

    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        _ctype = _flag;
        if (!IsPostBack)
        {
            var list = new List<NewsCategoryInfo>();
            list = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0 and type = '{0}'", _ctype), " sequence asc ").ToList();
            // LoadNews treats a selected category value of "-1" as no category filter.
            BindControl.BindList<NewsCategoryInfo>(ddlcategory, list, "Name", "ID", true);
            LoadNews();
        }
    }

    protected void btnQuery2_Click(object sender, EventArgs e)
    {
        LoadNews();
    }

    /// <summary>
    /// 加载新闻
    /// </summary>
    public void LoadNews()
    {
        // The title is HTML-encoded and passed through SqlNoHtml_Email, and its single quotes are
        // doubled again when it goes into the LIKE clause.
        string title = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtTitle.Text.Trim()));          
        string display = ddlDisplay.SelectedValue;
        // For _ctype -2, -20 and -21 the second display dropdown supplies the display value
        // instead of the first.
        if (_ctype == -2 || _ctype == -20 || _ctype == -21)
        {
            display = ddlDisplay2.SelectedValue;
        }

        // Rows are sorted by Sequence ascending, with newer CreateDate first within the same
        // sequence.
        string orderby = " Sequence asc,CreateDate desc";
        string where = string.Format("1=1");
        // _ctype 0 or above matches the category type. -1 and -10 match a fixed newstype with no
        // category. Every other negative value matches newstype '-2'.
        if (_ctype >= 0)
        {
            where = @"where type = '" + _ctype + "'";
        }
        else if (_ctype == -1)
        {
            // 公告
            where = " where newstype = '公告' and categoryid is null ";
        }
        else if (_ctype == -10)
        {
            //帮助
            where = " where newstype = '帮助' and categoryid is null ";
        }
        else
        {
            where = " where newstype = '-2'";
        }

        // A display value of "-2" means no NewsFlag filter; for example, "0" appends NewsFlag =
        // '0'.
        if (display != "-2")
        {
            where += string.Format("and  NewsFlag = '{0}' ", display);
        }
        // On top of newstype '-2', -2 adds IsDisplay = 3, -20 adds IsDisplay = 0 and -21 adds
        // IsDisplay = 1.
        if (_ctype == -2)
        {
            where += string.Format("and  IsDisplay = 3 ", display);
        }
        if (_ctype == -20)
        {
            where += string.Format("and  IsDisplay = 0 ", display);
        }
        if (_ctype == -21)
        {
            where += string.Format("and  IsDisplay = 1 ", display);
        }
        // The status filter applies only when _flag is 1, and a status value of "-1" means any
        // status.
        if (_flag == 1)
        {
            if (DropDownList2.SelectedValue != "-1")
            {
                where += string.Format("and  status = '{0}' ", DropDownList2.SelectedValue);
            }
        }
        // The title filter matches anywhere in NewsTitle.
        if (title != "")
        {
            where += string.Format("and NewsTitle like '%{0}%' ", title.Replace("'", "''"));
        }
        if (ddlcategory.SelectedValue != "-1")
        {
            where += string.Format("and CategoryID ='{0}' ", ddlcategory.SelectedValue);
        }

        int totalcount = 0;
        // The pager supplies the start index and page size, and the total row count comes back by
        // ref. Assigning it to RecordCount lets the pager work out its page count.
        DataTable d = LogicLayer.BLL.Message.GetTableInfo(where, "NewsView", orderby, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref totalcount);
        AspNetPager1.RecordCount = totalcount;
        // The table is converted to a list of NewsInfo because ItemDataBound casts each DataItem
        // to NewsInfo.
        repList.DataSource = Common.DataOperation.DataConvert.DataTableToList<NewsInfo>(d);
        repList.DataBind();
    }

    protected void repList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items carry no data and are skipped.
        if (e.Item.ItemType != ListItemType.Item && e.Item.ItemType != ListItemType.AlternatingItem)
        {
            return;
        }

        // Each row is a NewsInfo (LoadNews binds the list that it makes from the table).
        var item = e.Item.DataItem as NewsInfo;
        if (item == null)
        {
            return;
        }

        var litTitle = e.Item.FindControl("litTitle") as Literal;
        if (litTitle != null)
        {
            // Without a URL, the title links to the internal view page with the encrypted id;
            // otherwise it links straight to the stored URL. Both open in a new window.
            if (string.IsNullOrEmpty(item.URL))
            {
                litTitle.Text = string.Format("<a href='../NewsManage/NewsView.aspx?newsID={0}' target='_blank'>{1}</a>", EncryptID(item.NewsID.ToString()), item.NewsTitle);
            }
            else
            {
                litTitle.Text = string.Format("<a href='{0}' target='_blank'>{1}</a>", item.URL, item.NewsTitle);
            }
        }

        var litDisp = e.Item.FindControl("litDisp") as Literal;
        if (litDisp != null)
        {
            // Only IsDisplay 0 shows the first label; any other value shows the second. The flag
            // label below works the same way with NewsFlag 0.
            if (item.IsDisplay == 0)
            {
                litDisp.Text = "显示";
            }
            else
            {
                litDisp.Text = "不显示";
            }
        }

        var litFlag = e.Item.FindControl("litFlag") as Literal;
        if (litFlag != null)
        {
            if (item.NewsFlag == 0)
            {
                litFlag.Text = "有效";
            }
            else
            {
                litFlag.Text = "无效";
            }
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // The search returns to page 1 so that a narrower filter doesn't leave the pager on a page
        // beyond the new result count.
        AspNetPager1.CurrentPageIndex = 1;
        LoadNews();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadNews();
    }

    protected void repList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Every command treats CommandArgument as the news id, and Convert.ToInt32 throws if it
        // isn't numeric.
        int iLink = Convert.ToInt32(e.CommandArgument);
        if (e.CommandName == "del")
        {
            // del calls ChangeFlag with 1, recover with 0, and trueDel calls Delete. These three
            // are the only commands that also remove News_index.
            bool flag = LogicLayer.BLL.News.ChangeFlag(iLink, 1);
            if (flag)
            {
                Application.Remove("News_index");
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("删除失败！");
            }
        }
        else if (e.CommandName == "recover")
        {
            bool flag = LogicLayer.BLL.News.ChangeFlag(iLink, 0);
            if (flag)
            {
                Application.Remove("News_index");
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("恢复失败！");
            }
        }
        else if (e.CommandName == "trueDel")
        {
            bool flag = LogicLayer.BLL.News.Delete(iLink);
            if (flag)
            {
                Application.Remove("News_index");
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("彻底删除失败！");
            }
        }
        else if (e.CommandName == "set")
        {
            // Reads this row's own order box, validates it as an integer, and updates only the id
            // and Sequence fields set on a fresh NewsInfo.
            var txt = e.Item.FindControl("txtOrder") as TextBox;
            string order = txt.Text.Trim();
            if (string.IsNullOrEmpty(order))
            {
                Common.Text.Tools.Alert("请填写序号!");
                txt.Focus();
                return;
            }
            if (!Common.Text.Check.IsInteger(order))
            {
                Common.Text.Tools.Alert("序号格式不正确!");
                txt.Focus();
                return;
            }
            var news = new NewsInfo();
            news.NewsID = iLink;
            news.Sequence = int.Parse(order);//序号
            bool flag = LogicLayer.BLL.News.Update(news);

            if (flag)
            {
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("设置失败!");
            }
        }
        else if (e.CommandName == "top2")
        {
            // top2 sets IsTop to 1 and top21 sets it to 0. Below them, show sets NewsFlag to 0 and
            // hide sets it to 2.
            bool result = false;
            var info = new NewsInfo();
            info.NewsID = iLink;
            info.IsTop = 1;
            result = BaseDalControl.Update<NewsInfo>(info);

            if (result)
            {
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("设为首页推荐失败，请重试！");
            }
        }
        else if (e.CommandName == "top21")
        {
            bool result = false;
            var info = new NewsInfo();
            info.NewsID = iLink;
            info.IsTop = 0;
            result = BaseDalControl.Update<NewsInfo>(info);

            if (result)
            {
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("取消首页推荐失败，请重试！");
            }
        }
        else if (e.CommandName == "show")
        {
            bool result = false;
            var info = new NewsInfo();
            info.NewsID = iLink;
            info.NewsFlag = 0;
            result = BaseDalControl.Update<NewsInfo>(info);

            if (result)
            {
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("设为显示失败，请重试！");
            }
        }
        else if (e.CommandName == "hide")
        {
            bool result = false;
            var info = new NewsInfo();
            info.NewsID = iLink;
            info.NewsFlag = 2;
            result = BaseDalControl.Update<NewsInfo>(info);

            if (result)
            {
                LoadNews();
            }
            else
            {
                Common.Text.Tools.Alert("设为隐藏失败，请重试！");
            }
        }
    }

    /// <summary>
    /// Saves every visible row's order in turn, taking the id from HiddenField1. An order that
    /// doesn't parse falls back to 1, update results are ignored, and the grid is reloaded once at
    /// the end.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)//修改排序
    {
        foreach (RepeaterItem item in repList.Items)
        {
            var txtSort = item.FindControl("txtOrder") as TextBox;
            var hidden = item.FindControl("HiddenField1") as HiddenField;
            int id = int.Parse(hidden.Value.Trim());//ID
            int order = 1;
            try
            {
                order = int.Parse(txtSort.Text.Trim());//序号
            }
            catch
            {
            }
            var news = new NewsInfo();
            news.NewsID = id;
            news.Sequence = order;
            bool flag = BaseDalControl.Update<NewsInfo>(news);
        }
        LoadNews();
    }

    protected void btnExportAll_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// ID加密
    /// </summary>
    protected string EncryptID(string ID)
    {
        // The encoded id is URL-encoded so it can sit in the newsID query string value.
        string strID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return strID;
    }

    protected void btnDelete_Click(object sender, EventArgs e)
    {
        // Starting with "0" keeps the IN list valid when nothing is selected, and the selected ids
        // are appended after it. For example, hiddenSelect "5,8," becomes "0,5,8".
        string delValues = "0";
        ArrayList ar = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {
            // Substring drops the last character, which is expected to be a trailing comma. A
            // non-numeric id makes int.Parse throw.
            string[] delValuesUp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int delId;
            foreach (string delValue in delValuesUp)
            {
                delId = int.Parse(delValue);
                if (!ar.Contains(delId))
                {
                    delValues += string.Format(",{0}", delId);
                }
            }
        }

        {
            StringBuilder strSql = new StringBuilder();
            // Bulk-sets newsflag to 1 for the listed ids; the next handler uses the same steps to
            // set it to 0.
            strSql.Append("update news set newsflag=1   where newsID in (" + delValues + ") ");
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, strSql);
            hiddenSelect.Value = "";//清空
            LoadNews();
        }
    }

    protected void btnDelete2_Click(object sender, EventArgs e)
    {
        string delValues = "0";
        ArrayList ar = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {
            string[] delValuesUp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int delId;
            foreach (string delValue in delValuesUp)
            {
                delId = int.Parse(delValue);
                if (!ar.Contains(delId))
                {
                    delValues += string.Format(",{0}", delId);
                }
            }
        }

        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update news set newsflag=0   where newsID in (" + delValues + ") ");
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, strSql);
            hiddenSelect.Value = "";//清空
            LoadNews();
        }
    }

    protected void btnDownBook_Click(object sender, EventArgs e)//标记已读
    {
        string delValues = "0";
        ArrayList ar = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {
            string[] delValuesUp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int delId;
            foreach (string delValue in delValuesUp)
            {
                delId = int.Parse(delValue);
                if (!ar.Contains(delId))
                {
                    delValues += string.Format(",{0}", delId);
                }
            }
        }

        {
            StringBuilder strSql = new StringBuilder();
            // Uses the same id list to mark Userfeedback rows as read, then reloads the news grid.
            strSql.Append("update Userfeedback set Isread=1   where ID in (" + delValues + ") ");
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, strSql);
            hiddenSelect.Value = "";//清空
            LoadNews();
        }

    }

    protected void btnDownBook1_Click(object sender, EventArgs e)//标记回复
    {
        string delValues = "0";
        ArrayList ar = new ArrayList();
        if (hiddenSelect.Value.Trim() != "")
        {
            string[] delValuesUp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int delId;
            foreach (string delValue in delValuesUp)
            {
                delId = int.Parse(delValue);
                if (!ar.Contains(delId))
                {
                    delValues += string.Format(",{0}", delId);
                }
            }
        }
        // Counts the selected ids by dropping the leading "0" part. For example, "0,5,8" splits
        // into 3 parts, giving 2.
        spanCount.Text = (delValues.Split(',').Length - 1).ToString();
        divRely.Visible = true;
        txtBrief.Focus();
    }

    protected void btnPass1_Click(object sender, EventArgs e)
    {
        // Closes the reply panel without sending anything.
        divRely.Visible = false;
    }

    protected void btnPass_Click(object sender, EventArgs e)//标记回复
    {
        // Single quotes are removed and newlines become <br>. An empty reply stops the handler
        // before any insert or update.
        string Reply = txtBrief.Text.Trim().Replace("'", "").Replace("\n", "<br>");
        if (Reply == "")
        {
            Common.Text.Tools.Alert("请输入回复内容！");
            txtBrief.Focus();
            return;
        }
        string delValues = "0";
        ArrayList ar = new ArrayList();
        IList<UserMessageInfo> list = new List<UserMessageInfo>();
        if (hiddenSelect.Value.Trim() != "")
        {
            string[] delValuesUp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int delId;
            foreach (string delValue in delValuesUp)
            {
                delId = int.Parse(delValue);
                if (!ar.Contains(delId))
                {
                    delValues += string.Format(",{0}", delId);
                    //发送消息通知 
                    var info = new UserMessageInfo();
                    // Each id gets a UserMessageInfo with Type 6, Flag 0 and RelID set to the id,
                    // with the current user as both sender and owner. All of them are inserted in
                    // one call before the update.
                    info.UserID = Global.LoginUser.ID;
                    info.RelID = delId;
                    info.FromUserID = Global.LoginUser.ID;
                    info.CreateTime = DateTime.Now;
                    info.Message = Reply;
                    info.Flag = 0;
                    info.Type = 6;
                    list.Add(info);
                }
            }
        }
        BaseDalControl.Inserts(list);
        {
            StringBuilder strSql = new StringBuilder();
            // After the messages are inserted, the replied ids get newsflag 0, the panel closes
            // and the grid reloads.
            strSql.Append("update news set newsflag=0   where newsID in (" + delValues + ") ");
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, strSql);
            hiddenSelect.Value = "";//清空
            divRely.Visible = false;
            Common.Text.Tools.Alert("回复成功！");
            LoadNews();
        }
    }


}
