/*
 * Lists either message rows or news rows, depending on _flag, which comes from the "f" query value
 * and defaults to 11. On first load it binds the category dropdown for flags 1 and 2 and then
 * calls LoadMessages. On every request it recomputes arr from Global.GetUsersMsgInfo. LoadMessages
 * builds a SQL filter from the search boxes and fetches one pager page from MessageView (flag 11)
 * or NewsView (any other flag), showing only the matching repeater. Every action handler (search,
 * page change, bulk mark-read or delete, per-row delete or top) changes data as needed and then
 * calls LoadMessages to rebind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer;
using LogicLayer.Model;
using Common.ControlOperation;

using Common.Text;
/// <summary>
/// 消息管理
/// </summary>
public partial class MessageManage_MessageList : System.Web.UI.Page
{
    /// <summary>
    /// 11 selects the message branch in LoadMessages; 1 and 2 also get categories and news-specific
    /// bulk actions.
    /// </summary>
    protected int _flag = 11;
    /// <summary>
    /// Recomputed on every request and again after each bulk update.
    /// </summary>
    protected string[] arr;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A non-numeric "f" throws, the exception is swallowed, and _flag keeps 11.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        if (!this.IsPostBack)
        {
            // Categories are bound only on the first load and only for flags 1 and 2; for other
            // flags the dropdown is not bound here.
            if (this._flag == 2 || this._flag == 1)
            {
                IList<NewsCategoryInfo> listNC = new List<NewsCategoryInfo>();

                // int.MaxValue as the count takes every category with Flag=0 and the matching
                // type, sorted by sequence ascending.
                listNC = HostControler.BaseDalControl.GetTopListByCondition(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0 and type = '{0}'", this._flag), " sequence asc ");
                BindControl.BindList(ddlcategory, listNC, "Name", "ID", true);
            }           
           
            LoadMessages();
           
        }
       
        // This sits outside the IsPostBack check, so it also runs on postbacks.
        arr = Global.GetUsersMsgInfo(true);

    }

   
    /// <summary>
    /// Returns a read flag as a string, "0" or "1". Type "2" returns touserisread unchanged. Type
    /// "1" with systype "2" also returns touserisread. Type "1" with any other systype returns "1"
    /// only when the user ID is missing from readlist. Any other type returns "0".
    /// </summary>
    protected string GetIsRead(string type, string touserisread, string systype, string readlist)
    {
        string str = "0";
        if (type == "2")
        {
            return touserisread;
        }
        else if (type == "1")
        {
            if (systype == "2")
            {
                return touserisread;
            }
            else
            {
                // Wrapping both sides in commas makes this a whole-ID match. For example, user 2
                // with readlist "5,12" looks for ",2," in ",5,12,", finds nothing, and gets "1";
                // user 12 is found and gets "0".
                if (("," + readlist + ",").IndexOf("," + Global.LoginUser.ID.ToString() + ",") == -1)
                {
                    str = "1";
                }
            }
        }
        return str;
    }

    protected void LoadMessages()
    {
       
        #region 公告、任务等类型
        if (this._flag == 11)
        {
            // The subject is HTML-encoded and then passed through Tools.SqlNoHtml_Email before
            // being placed in a LIKE pattern.
            string subject = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtSubject.Text.Trim()));
            string start = txtStart.Text.Trim();
            string end = txtEnd.Text.Trim();
            string orderby = "CreateTime DESC";
            string condition = @"where Flag = 0 ";
            if (_flag == 11)
            {
                // Type 1 rows are kept when they are addressed to this user (systype 2), have
                // systype 0, or have systype 1 with the user's level in UserLevelIDList. Rows
                // whose DeleteList contains the user ID are excluded. The comma wrapping means
                // level 3 matches "1,3" but not "13".
                condition += @" and   Type = 1  and ((systype = 2 and touserid = '"
                                                + Global.LoginUser.ID + "') or systype = 0 or (systype = 1 and  (',' + isnull(UserLevelIDList,'') + ',') like '%,"
                                                + Global.LoginUser.UsersLevelID + ",%')) and  (',' + isnull(DeleteList,'') + ',') not like '%,"
                                                + Global.LoginUser.ID + ",%'";
            }
            if (subject != string.Empty)
            {
                // Single quotes are replaced by a full-width quote before being embedded in the
                // string literal.
                condition += string.Format(" and Subject like '%{0}%'", subject.Replace("'", "‘"));
            }

            DateTime dtStart, dtEnd;
            // Dates that fail to parse are ignored silently rather than reported.
            if (start != string.Empty && DateTime.TryParse(start, out dtStart))
            {
                condition += string.Format(" and CreateTime >='{0}'", dtStart.ToString("yyyy-MM-dd"));
            }
            if (end != string.Empty && DateTime.TryParse(end, out dtEnd))
            {
                // Adding one day and using a strict less-than includes the whole end day: an end
                // of day D becomes "< D+1" at midnight.
                condition += string.Format(" and CreateTime < '{0}'", dtEnd.AddDays(1d).ToString("yyyy-MM-dd"));
            }
            int RecordCount = 0;

            // GetTableInfo returns only the rows for the pager's current page. It sets RecordCount
            // to the total number of matches, and the pager uses that to size itself.
            DataTable dt = LogicLayer.BLL.Message.GetTableInfo(condition, "MessageView",
                 orderby,
                 AspNetPager1.StartRecordIndex,
                 AspNetPager1.PageSize, ref RecordCount);
            // The two repeaters are toggled so that only the one for the current branch renders.
            Repeater1.Visible = false;
            rpMessages.Visible = true;
            AspNetPager1.RecordCount = RecordCount;
            rpMessages.DataSource = dt;
            rpMessages.DataBind();
            return;
        }
        #endregion
        #region 新闻类
        else {

            string start = txtStart.Text.Trim();
            string end = txtEnd.Text.Trim();
            string subject = Tools.SqlNoHtml_Email(Server.HtmlEncode(this.txtSubject.Text.Trim()));
            string flag = ddlDisplay.SelectedValue;


            string orderby = " sequence desc, CreateDate DESC";
            // News rows are limited to the current user's own items, with NewsFlag 0 and a type
            // equal to _flag.
            string condition = @"where NewsFlag = 0   and UserID = '" + Global.LoginUser.ID + "' and type = '" + this._flag + "'  ";
            DateTime dtStart, dtEnd;
            if (start != string.Empty && DateTime.TryParse(start, out dtStart))
            {

                condition += string.Format(" and CreateDate >='{0}'", dtStart.ToString("yyyy-MM-dd"));
            }
            if (end != string.Empty && DateTime.TryParse(end, out dtEnd))
            {
                condition += string.Format(" and CreateDate < '{0}'", dtEnd.AddDays(1d).ToString("yyyy-MM-dd"));
            }

            // "-1" means no category filter.
            if (ddlcategory.SelectedValue != "-1")
            {
                condition += string.Format("and CategoryID ='{0}' ", ddlcategory.SelectedValue);
            }

            if (flag != "-1")
            {
                // A display value of "2" is matched against NewsFlag; any other value other than
                // "-1" is matched against status, with NewsFlag 0.
                if (flag == "2")//单独处理
                {
                    condition += string.Format("and  NewsFlag = '{0}' ", flag);
                }
                else
                {
                    condition += string.Format("and  NewsFlag = 0 ");
                    condition += string.Format("and  status = '{0}' ", flag);
                }
            }

            int RecordCount = 0;

            DataTable dt = LogicLayer.BLL.Message.GetTableInfo(condition, "NewsView",
                 orderby,
                 AspNetPager1.StartRecordIndex,
                 AspNetPager1.PageSize, ref RecordCount);
            Repeater1.Visible = true;
            rpMessages.Visible = false;
            AspNetPager1.RecordCount = RecordCount;
            Repeater1.DataSource = dt;
            Repeater1.DataBind();

        }
        #endregion
      

    }


    /// <summary>
    /// 删除
    /// </summary>
    protected void repList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // CommandArgument is converted before the command name is checked, so a non-numeric
        // argument throws for every command.
        int ID = Convert.ToInt32(e.CommandArgument);
        if (e.CommandName == "del")
        {
            bool ret = LogicLayer.BLL.News.ChangeFlag(ID, 1);
            if (ret)
            {
                LoadMessages();
            }
            else
            {
                Tools.Alert("删除失败！");
            }
        }
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resetting to page 1 keeps a narrower search from starting on a page past its last
        // result.
        AspNetPager1.CurrentPageIndex = 1;
        LoadMessages();
    }
    protected void btnQuery2_Click(object sender, EventArgs e)
    {
        // Unlike btnQuery_Click, this keeps the current page index.
        LoadMessages();
    }   

    //标记已读
    protected void btnQuery_Click1(object sender, EventArgs e)
    {
        // For flags 1 and 2 this clears istop on all of the user's news rows. For flag 11 it sets
        // touserisread to 0 on the Type 1 messages addressed to the user.
        string str = "";
        if (this._flag == 1 || this._flag == 2)
        {
            str = string.Format(@"update news set istop = 0  
                        where userid = '{0}'", Global.LoginUser.ID);
        }
        if (this._flag == 11)
        {
            str = string.Format(@"update message set touserisread = 0 
                        where Flag = 0 and Type = 1 and touserid = '{0}'", Global.LoginUser.ID,
                        Global.LoginUserLevel().ID);
        }
        HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(str));
        // Recomputed because the statement above changes what GetUsersMsgInfo reports.
        this.arr = Global.GetUsersMsgInfo(true);
        this.LoadMessages();
    }
    //全部删除
    protected void btnQuery_Click2(object sender, EventArgs e)
    {

        // For flags 1 and 2, the user's news rows in categories of this type get NewsFlag 1. For
        // flag 11, the user's Flag 0 messages are deleted outright.
        string str = "";
        if (this._flag == 1 || this._flag == 2)
        {

            str = string.Format(@"update news set NewsFlag = 1  
                        where userid = '{0}' and CategoryID in (select ID from NewsCategory where Type = '{1}')", Global.LoginUser.ID, this._flag);


        }
        if (this._flag == 11)
        {
            str = string.Format("delete message where Flag = 0 and touserid={0} ", Global.LoginUser.ID,
                        Global.LoginUserLevel().ID);
        }
        HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(str));
        this.arr = Global.GetUsersMsgInfo(true);
        this.LoadMessages();
    }

    /// <summary>
    /// The pager has already moved to the new index, so reloading fetches that page.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadMessages();
    }
    //公告 通知
    protected void rpMessages_ItemCommand2(object source, RepeaterCommandEventArgs e)
    {
        // "del" marks the row as a UserMessageInfo with Flag 1. For flags 1 and 2, the same ID is
        // also written as a NewsInfo with NewsFlag 1.
        int ID = Convert.ToInt32(e.CommandArgument);
        string command = e.CommandName;

        switch (command)
        {
            case "del":
                UserMessageInfo info = new UserMessageInfo();
                info.ID = ID;
                info.Flag = 1;
                HostControler.BaseDalControl.Update(info);
                break;
            default:
                break;
        }
        if (_flag == 1 || this._flag == 2)
        {
            NewsInfo temp = new NewsInfo();
            temp.NewsID = ID;
            temp.NewsFlag = 1;
            HostControler.BaseDalControl.Update(temp);
        }
        this.LoadMessages();
    }
    //消息
    protected void rpMessages_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int ID = Convert.ToInt32(e.CommandArgument);
        string command = e.CommandName;

        switch (command)
        {
            case "del":
                #region 删除
                bool flag = false;
                // With flag 2 the whole message row is marked Flag 1, and the result of Update
                // decides success.
                if (_flag == 2)
                {
                    MessageInfo info = new MessageInfo();
                    info.ID = ID;
                    info.Flag = 1;
                    flag = HostControler.BaseDalControl.Update(info);
                }
                else
                {
                    MessageInfo temp = HostControler.BaseDalControl.GetObjectByPK<MessageInfo>(ID);
                    // For messages that are not systype 2, the first statement appends the user's
                    // ID to DeleteList, which hides the row only for that user through the NOT
                    // LIKE test in LoadMessages. For example, a null DeleteList with user 8
                    // becomes ",8", and ",,8," contains ",8,". Systype 2 rows are set to Flag 1
                    // instead.
                    string sql = @"update message set DeleteList = isnull(DeleteList,'') + ',' + @UserID where ID = @ID and systype <> 2;
                        update message set Flag = 1 where ID = @ID and systype = 2";
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder().Append(sql),
                        new System.Data.SqlClient.SqlParameter("@UserID", Global.LoginUser.ID.ToString()), new System.Data.SqlClient.SqlParameter("@ID", ID));
                    // Success is reported as soon as ExecuteNonQuery returns.
                    flag = true;
                }
                if (flag)
                {
                    LoadMessages();
                }
                else
                {
                    Tools.Alert("删除失败，请重试！");
                }
                #endregion
                break;
            case "top":
                // On success, the user is alerted and the list is rebound so the new order shows.
                bool ret = LogicLayer.BLL.Message.TopMessage(ID);
                if (ret)
                {
                    Tools.Alert("置顶成功！");
                    this.LoadMessages();
                }
                else
                {
                    Tools.Alert("置顶失败，请重试！");
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// The ID is encoded and then URL-encoded so it can go in a query string; MessageReply.aspx
    /// reads it back with Encrypt.Decode on "id".
    /// </summary>
    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

}
