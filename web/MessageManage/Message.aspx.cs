/*
 * Lists messages from the MessageView source with paging, filters and row commands. Page_Load
 * reads the mode into _flag from the "f" parameter. LoadMessages then turns that mode and the
 * subject, content and date boxes into a where clause and a sort order, binds one page to
 * rpMessages and gives AspNetPager1 the total count. The query buttons, the pager and the delete
 * and top commands all end by calling LoadMessages again, so each rebind uses the current _flag
 * and filters.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common;
using HostControler;


public partial class MessageManage_Message : System.Web.UI.Page
{
    #region 变量定义

    protected int _flag = 1; //0 公告栏 1 内部留言


    #endregion

    #region 生命周期

    protected void Page_Load(object sender, EventArgs e)
    {

        // A value that fails to parse leaves _flag at its default of 1. _flag is not kept in
        // ViewState, so it is read again on every request, postbacks included.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        if (!IsPostBack)
        {
            LoadMessages();
        }
        // Runs on every request, not only on the first load.
        arr = Global.GetUsersMsgInfo(true);
    }

    #endregion

    #region 自定义方法

    /// <summary>
    /// Maps a comma-separated ID list to level names. Wrapping the list in commas makes each ID
    /// match whole entries only: for "3,12", searching ",2," fails on ",3,12," while ",12,"
    /// matches. Names come out in the order of the level list, joined by commas with the trailing
    /// comma trimmed, and no match gives an empty string.
    /// </summary>
    protected string GetToUserLevel(string UserLevelIDList)
    {
        string list = "";
        UserLevelIDList = "," + UserLevelIDList + ",";
        Global.GetUsersLevelInfo();
        foreach (UsersLevelInfo item in Global.GetUsersLevelInfo())
        {
            if (UserLevelIDList.IndexOf("," + item.ID.ToString() + ",") > -1)
            {
                list += item.Name + ",";
            }
        }
        return list.TrimEnd(',');
    }
    protected string[] arr;

    /// <summary>
    /// 加载公告栏
    /// </summary>
    protected void LoadMessages()
    {
        string Subject = txtSubject.Text.Trim();

        string Content = txtContent.Text.Trim();

        string StartDate = txtStart.Text.Trim();
        string EndDate = txtEnd.Text.Trim();
        string order = "IsRead Desc, OrderID ASC, CreateTime DESC";
        // Modes 0 and 2 keep the default order; every other mode sorts only by newest first.
        if (_flag == 0 || _flag == 2)
        {
            order = "IsRead Desc, OrderID ASC, CreateTime DESC";
        }
        else
        {
            order = "CreateTime DESC";
        }
        // Default filter for every mode except 0; mode 0 replaces it and drops the OrderID
        // condition.
        string strWhere = "where Flag = 0 and OrderID = -1 and type = 1 ";
        if (_flag == 0)
        {
            strWhere = " where Flag = 0 and  type = 0 ";
        }
        if (Subject != string.Empty)
        {
            // Single quotes are swapped for full-width quotes so the typed text cannot end the
            // quoted LIKE pattern.
            strWhere += string.Format(" and Subject like '%{0}%'", Subject.Replace("'", "‘"));
        }
        if (Content != string.Empty)
        {
            strWhere += string.Format(" and Content like '%{0}%'", Content.Replace("'", "‘"));
        }
        DateTime dtStart, dtEnd;
        if (StartDate != string.Empty && DateTime.TryParse(StartDate, out dtStart))
        {
            strWhere += string.Format(" and CreateTime >='{0}'", dtStart.ToString("yyyy-MM-dd"));
        }
        if (EndDate != string.Empty && DateTime.TryParse(EndDate, out dtEnd))
        {
            // The end bound is exclusive and moved one day later, so messages from any time on the
            // chosen end day are included. A date that does not parse adds no bound.
            strWhere += string.Format(" and CreateTime < '{0}'", dtEnd.AddDays(1).ToString("yyyy-MM-dd"));
        }

        int count = 0;
        // Returns only the rows of the pager's current page and writes the total match count into
        // count for the pager.
        System.Data.DataTable dt = LogicLayer.BLL.Message.GetTableInfo(strWhere, "MessageView", order, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref count);
        AspNetPager1.RecordCount = count;

        rpMessages.DataSource = dt;
        rpMessages.DataBind();
    }

    #endregion
    #region 事件
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resets to page 1 so a new filter is not shown from a page number that may lie past its
        // last page.
        AspNetPager1.CurrentPageIndex = 1;
        LoadMessages();
    }

    protected void btnQuery2_Click(object sender, EventArgs e)
    {
        LoadMessages();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessages();
    }

    protected void rpMessages_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int msgid = Convert.ToInt32(e.CommandArgument);
        string cmdName = e.CommandName;
        if (cmdName == "del")
        {
            bool b = false;
            // In mode 0 a delete only sets Flag to 1. The list filters on Flag = 0, so the row
            // disappears from the list while staying stored.
            if (_flag == 0)
            {
                MessageInfo msg = new MessageInfo();
                msg.ID = msgid;
                msg.Flag = 1;
                b = BaseDalControl.Update(msg);
            }
            else
            {
                b = LogicLayer.BLL.Message.DelMessage(msgid);
            }

            if (b)
            {
                LoadMessages();
            }
            else
            {
                Tools.Alert("删除失败，请重试！");
            }
        }
        else if (cmdName == "top")
        {
            bool b = LogicLayer.BLL.Message.TopMessage(msgid);
            if (b)
            {
                Tools.Alert("置顶成功！");
                LoadMessages();
            }
            else
            {
                Tools.Alert("置顶失败，请重试！");
            }
        }
    }

    protected string EncryptID(string ID)
    {
        // Produces the id value that the detail pages read back with Encrypt.Decode; URL encoding
        // keeps the encoded text intact inside a query string.
        string id = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return id;
    }
    #endregion
}
