/*
 * Admin statistics page: it builds one of nine SQL report queries, picked by the integer in the
 * "f" query-string value, then either shows one page of rows or exports every row to Excel.
 * Page_Load reads that value into _flag on every request, so BindLogs and btnExportAll_Click
 * always see the report the URL names. Both methods rebuild the same per-report query text.
 * BindLogs asks Message.GetTableInfo for one pager-sized page and binds it to that report's
 * repeater. The export runs the whole query unpaged and fills computed columns in C#. The
 * cascading category list boxes store the chosen node code and title in hidden fields, which
 * reports 5 and 6 read as a prefix filter.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using LogicLayer.Model;
using Common.DataOperation;
using Common.Text;
using System.Text;
using LogicLayer.BLL;
using Wuqi.Webdiyer;

public partial class MMLogs_UserReport : System.Web.UI.Page
{
    /// <summary>
    /// Report selector, parsed from the "f" query-string value on each request. It stays 0, the
    /// per-day registration report, when the value is missing or is not an integer. Every branch in
    /// BindLogs and the export keys on it, and values outside 0 to 8 match none of them.
    /// </summary>
    protected int _flag;
    protected void Page_Load(object sender, EventArgs e)
    {
       // The admin check runs first on every request, postbacks included.
       Global.IsAdminLegal_Nav();
        // When the host version number is below 2, the page shows an alert and returns early, so
        // no control is filled and no query runs.
        if (HostControler.Hosts.GetHostBanben() < 2)
        {
            Tools.Alert("对不起，您所用系统的版本不支持统计报表功能，请联系官网www.vendor.example 升级版本！");
            return;
        }

       

        // _flag is a plain field, not view state, so it must be parsed on every request. ASP.NET
        // runs Load before postback event handlers, so the click and pager handlers see the value
        // set here.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
                
            }
        }
        // Defaults are set only on the first GET, so postbacks keep the user's dates and
        // selections.
        if (!IsPostBack)
        {
            // Only the book reports, 5 and 6, filter by category, so only they need the top-level
            // category list.
            if (_flag == 5 || _flag==6)
            {
                InitBookCategory();
            }
            // Report 8 starts with empty date boxes, which leaves its score sums unbounded by
            // date. Every other report starts with today as both start and end, a single-day
            // range.
            if (_flag != 8)
            {
                txtStartTime.Text = DateTime.Now.AddDays(0).ToString("yyyy-MM-dd");
                txtEndTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
            }
            BindLogs();
        }
    }

    /// <summary>
    /// Fills the first category list with top-level nodes, recognised by a 5-character NodeCode.
    /// Deeper levels are loaded on demand by GetBookCategory2 as the user selects.
    /// </summary>
    private void InitBookCategory()
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> newlist = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo c in list)
        {
            if (c.NodeCode.Length == 5)
            {
                newlist.Add(c);
            }
        }
        ListBoxLevel21.DataSource = newlist;
        ListBoxLevel21.DataTextField = "Title";
        ListBoxLevel21.DataValueField = "NodeCode";
        ListBoxLevel21.DataBind();
        // The "all" entry, with an empty value, is inserted after DataBind so that binding does
        // not remove it and it stays first.
        ListBoxLevel21.Items.Insert(0, new ListItem("-全部-", ""));
    }

    /// <summary>
    /// Clears levels 2 to 4 before reloading level 2, so no stale child of an earlier parent
    /// remains. Picking the empty "all" entry leaves the lower lists empty and stores an empty node
    /// code, which reports 5 and 6 treat as no category filter. The hidden fields hold the most
    /// recently changed level, not necessarily the deepest one.
    /// </summary>
    protected void category_SelectedChanged(object sender, EventArgs e)
    {
        ListBoxLevel22.Items.Clear();
        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();

        if (ListBoxLevel21.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel21.SelectedValue, 2);
        }
        hiddenNodeCode.Value = this.ListBoxLevel21.SelectedValue;
        hiddenTitle.Value = this.ListBoxLevel21.SelectedItem.Text;
    }
    /// <summary>
    /// Same pattern one level down: clears levels 3 and 4, loads level 3 from the chosen level-2
    /// code, and records this selection in the hidden fields.
    /// </summary>
    protected void category_SelectedChanged2(object sender, EventArgs e)
    {
        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();
        if (ListBoxLevel22.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel22.SelectedValue, 3);
        }
        hiddenNodeCode.Value = this.ListBoxLevel22.SelectedValue;
        hiddenTitle.Value = this.ListBoxLevel22.SelectedItem.Text;

    }
    /// <summary>
    /// Clears level 4, loads it from the chosen level-3 code and records the level-3 selection.
    /// </summary>
    protected void category_SelectedChanged3(object sender, EventArgs e)
    {
        ListBoxLevel24.Items.Clear();
        if (ListBoxLevel23.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel23.SelectedValue, 4);
        }
        hiddenNodeCode.Value = this.ListBoxLevel23.SelectedValue;
        hiddenTitle.Value = this.ListBoxLevel23.SelectedItem.Text;
    }
    /// <summary>
    /// The deepest level has no children to load, so it only records its value and text.
    /// </summary>
    protected void category_SelectedChanged4(object sender, EventArgs e)
    {

        hiddenNodeCode.Value = this.ListBoxLevel24.SelectedValue;
        hiddenTitle.Value = this.ListBoxLevel24.SelectedItem.Text;
    }

    /// <summary>
    /// Loads the children of nodecode into the list box for the given level. Codes grow by five
    /// characters per level, so a child at level L has exactly 5*L characters and starts with its
    /// parent's code. For example, a level-2 child of a 5-character parent has a 10-character code
    /// beginning with those 5 characters. A level other than 2, 3 or 4 filters the list but binds
    /// nothing.
    /// </summary>
    private void GetBookCategory2(string nodecode, int level)
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> newlist = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo c in list)
        {
            // IndexOf(...) == 0 is a starts-with test: a code that contains the parent code
            // anywhere else is rejected.
            if (c.NodeCode.Length == 5 * level && c.NodeCode.IndexOf(nodecode) == 0)
            {
                newlist.Add(c);
            }
        }

        if (level == 2)
        {
            ListBoxLevel22.DataSource = newlist;
            ListBoxLevel22.DataTextField = "Title";
            ListBoxLevel22.DataValueField = "NodeCode";
            ListBoxLevel22.DataBind();
            ListBoxLevel22.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 3)
        {
            ListBoxLevel23.DataSource = newlist;
            ListBoxLevel23.DataTextField = "Title";
            ListBoxLevel23.DataValueField = "NodeCode";
            ListBoxLevel23.DataBind();
            ListBoxLevel23.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 4)
        {
            ListBoxLevel24.DataSource = newlist;
            ListBoxLevel24.DataTextField = "Title";
            ListBoxLevel24.DataValueField = "NodeCode";
            ListBoxLevel24.DataBind();
            ListBoxLevel24.Items.Insert(0, new ListItem("-全部-", ""));
        }
    }

    /// <summary>
    /// 绑定操作日志记录
    /// </summary>
    protected void BindLogs()
    {
        string starttime = this.txtStartTime.Text.Trim().Replace("'", "''");
        string endtime = this.txtEndTime.Text.Trim();

        // A non-empty end date is reparsed and rewritten as that day's 23:59:59, so the "<" bounds
        // below reach the end of the chosen day. Text that DateTime.Parse cannot read throws here.
        if (endtime != "")
        {
            DateTime dtEnd = DateTime.Parse(endtime);
            endtime = dtEnd.ToString("yyyy-MM-dd 23:59:59");
        }
        // sourceString is always a parenthesised derived table aliased c, and orderString sorts
        // it; both feed the paging call below. whereString collects date clauses that each begin
        // with " and ", so they can be appended to an existing WHERE.
        string orderString = "";
        string whereString = "";
        string sourceString = "";
        string filterString = "";
        string _conn = "";
        // Report 0: one row per registration day in range. ucd is the number of users registered
        // that day. uc is the number of flag-0 users registered before that day began, found by
        // comparing against the day's yyyy-MM-dd string.
        if (_flag == 0)//--个人
        {
            if (starttime != string.Empty) whereString += " and regdate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and regdate < '" + endtime + "'";
            orderString = "d asc";
            sourceString = string.Format(@"(select CONVERT(VARCHAR(10),Regdate,120) as d ,count(ID) as ucd, 
            (select count(id) as c from users where flag = 0 and regdate < CONVERT(VARCHAR(10),u.Regdate,120) ) as uc 
             from users as u where flag = 0 {0} group by CONVERT(VARCHAR(10),Regdate,120)) as c ", whereString);
        }
        // Report 1: one row per day that had logins. ucd is the number of distinct users who
        // logged in, uc the flag-0 users registered on or before that day, ucl = uc - ucd, and ucr
        // the login percentage to one decimal. For example, 25 logged-in users out of 200 gives
        // ucl 175 and ucr "12.5%".
        if (_flag == 1)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "d asc";
            sourceString = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
            (select CONVERT(VARCHAR(10),Operatedate,120) as d ,count(distinct UserID) as ucd, 
            (select count(id) as c from users where flag = 0 and CONVERT(VARCHAR(10),regdate,120) <= CONVERT(VARCHAR(10),u.Operatedate,120) ) as uc  
             from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
            group by CONVERT(VARCHAR(10),Operatedate,120)) as b ) as c "
                , whereString);
        }
        // Report 2: a single summary row over the whole range. ucd counts distinct users who
        // logged in. uc counts flag-0 users registered before the end bound, or before tomorrow
        // when no end date was entered. d is a fixed literal, so the row has the same columns as
        // report 1 and can share its repeater.
        if (_flag == 2)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "ucd asc";
            sourceString = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
                (select  count(distinct UserID) as ucd, '2000-01-01' as d,
                (select count(id) as c from users where flag = 0 and regdate < '{0}' ) as uc 
                 from OperateLog as u where actiontype = '登录' and UserID Is not null   {1}) as b) as c "
                , (endtime != string.Empty ? endtime : DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), whereString);
        }

        // Report 3: a user list. Value "0" lists flag-0 users with at least one login in range.
        // Value "1" lists flag-0 users registered before the end bound with no login in range. Any
        // other value leaves sourceString empty.
        if (_flag == 3)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "UserName asc";
            if (ddlActionType.SelectedValue == "0")
            {
                sourceString = string.Format(@"(select  * from users where flag = 0 and id in  
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c "
                    , whereString);
            }
            if (ddlActionType.SelectedValue == "1")
            {
                sourceString = string.Format(@"(select  * from users where flag = 0 and regdate < '{1}' and id  not in   
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c "
                    , whereString, (endtime != string.Empty ? endtime : DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")));
            }
        }
        // Report 4: one row per day, user and IP. bd is the earliest login that day, and ed is the
        // latest OperateLog time for the same user, IP and day. Users can be narrowed by a
        // UserName substring. The IP's Address comes from a left join, so an unknown IP gives an
        // empty string. urllist is an empty placeholder column.
        if (_flag == 4)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "UserName asc,d asc";
            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            sourceString = string.Format(@"(select a.*,b.UserName,isnull(c.Address,'') as ipAddress,'' as urllist from (
                select CONVERT(VARCHAR(10),Operatedate,120) as d ,UserID,IP,Min(Operatedate) as bd ,
                (select max(Operatedate) from OperateLog where userid = u.userid and ip = u.ip and CONVERT(VARCHAR(10),Operatedate,120) = CONVERT(VARCHAR(10),u.Operatedate,120)) as ed
                 from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
                group by CONVERT(VARCHAR(10),Operatedate,120) ,UserID,IP) as a 
                inner join( select * from  Users {1} ) as b on a.UserID = b.ID
                left outer join UserLoginIPAddress as c on a.ip = c.ip) as c "
                , whereString, (sname == "" ? "" : " where UserName like '%" + sname.Replace("'", "''") + "%'"));
        }
        // Report 5: uploads per CreateDate day for flag-0 books, narrowed by the file-type choice
        // in DropDownList1 and by the chosen category prefix. uc comes back as 0 and is replaced
        // with a running total after the query. An empty node code resets the displayed title.
        if (_flag == 5)
        {
            if (starttime != string.Empty) whereString += " and CreateDate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateDate < '" + endtime + "'";
            filterString = "";
            if (this.DropDownList1.SelectedValue == "1")
            {
                filterString += " and fileType not in (6,7,10) ";
            }
            if (this.DropDownList1.SelectedValue == "2")
            {
                filterString += " and  fileType = 10 ";
            }
            if (this.DropDownList1.SelectedValue == "3")
            {
                filterString += " and  fileType = 6 ";
            }
            if (this.DropDownList1.SelectedValue == "4")
            {
                filterString += " and  fileType = 7 ";
            }
            if (this.hiddenNodeCode.Value != "")
            {
                filterString += " and  NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                this.hiddenTitle.Value = "全部";
            }
            orderString = "d asc";
            // _conn joins the fixed flag condition with the date and filter clauses, each of which
            // begins with " and ", and becomes the WHERE body of the daily count.
            _conn = "flag = 0" + whereString + filterString;
            if (_conn.Length > 0) _conn = " where " + _conn;
            sourceString = string.Format(@"(select CONVERT(VARCHAR(10),CreateDate,120) as d ,count(ID) as ucd, 0 as uc 
                 from book as u
                 {0}
                group by CONVERT(VARCHAR(10),CreateDate,120) ) as c ", _conn, filterString);
        }
        // Report 6: a per-book ranking. With DropDownList2 at "0", d counts type-0 download rows
        // in range and r is the book's stored readcount. Otherwise r counts flag-0 read rows in
        // range and d is the stored downloadcount. The date clauses apply to the download or read
        // table, not to the book itself.
        if (_flag == 6)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            // The download ranking sorts by d only; the read ranking sorts by r, with d breaking
            // ties.
            if (this.DropDownList2.SelectedValue == "0")
            {
                orderString = "d desc";
            }
            else {
                orderString = "r desc,d desc";
            }
            filterString = "";
            if (this.DropDownList1.SelectedValue == "1")
            {
                filterString += " and a.fileType not in (6,7,10) ";
            }
            if (this.DropDownList1.SelectedValue == "2")
            {
                filterString += "  and  a.fileType = 10 ";
            }
            if (this.DropDownList1.SelectedValue == "3")
            {
                filterString += " and  a.fileType = 6 ";
            }
            if (this.DropDownList1.SelectedValue == "4")
            {
                filterString += " and  a.fileType = 7 ";
            }
            if (this.hiddenNodeCode.Value != "")
            {
                filterString += " and  a.NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                this.hiddenTitle.Value = "全部";
            }
            string _where = "";
            // _where keeps only books whose ranked count is above 0. The isnull in the outer
            // select turns books with no matching rows into 0 before that test, so such books are
            // dropped.
            if (this.DropDownList2.SelectedValue == "0")
            {
                _where = " d > 0";
            }
            else {
                _where = " r > 0";
            }

            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
         
            if (this.DropDownList2.SelectedValue == "0")
            {
                sourceString = string.Format(@"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype from (
select a.title,a.id,a.nodecode,a.categorytitle,readcount as r,d.d,a.filetype from book   as a 
left outer join  (select count(*) as d,docid from bookdownload where type = 0 {0} group by docid)  as d on d.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", whereString, filterString, _where);
            }
            else
            {
                sourceString = string.Format(@"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype from (
select a.title,a.id,a.nodecode,a.categorytitle,r.r,downloadcount as d,a.filetype from book   as a
left outer join  (select count(*) as r,docid from bookread where flag = 0 {0}  group by docid)  as r on r.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", whereString, filterString, _where);
            }
        }

        // Report 7: each flag-0 download row in range, joined with its book and the downloading
        // user. username2 and userid2 come from the book row; username comes from the downloader.
        if (_flag == 7)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            orderString = "id desc";

            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            sourceString = string.Format(@"(select d.*,b.title,b.username as username2,u2.username,b.userid as userid2 from 
(select * from BookDownLoad where flag = 0 {0}) as d
inner join book as b on d.docid = b.id 
inner join users as u2 on u2.id = d.userid) as c ", whereString);
        }
        string totalstr = "";
        // Report 8: per-user score totals from flag-0 userscore rows in range. shouru sums score
        // where type is 3, tixian sums the negated score where type is 40, and score sums all
        // rows. weitixian is the smaller of shouru - tixian and score, floored at 0. For example,
        // shouru 500, tixian 200 and score 250 give weitixian 250, while score 400 gives 300. Only
        // users with shouru above 0 appear.
        if (_flag == 8)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            // DropDownList3 picks the sort column: 1 sorts by tixian, 2 by weitixian, and any
            // other integer keeps shouru. A non-integer value throws.
            int orderFlag = int.Parse(this.DropDownList3.SelectedValue);
            orderString = "shouru desc";
            if (orderFlag == 1)
            {
                orderString = "tixian desc";
            }
            if (orderFlag == 2)
            {
                orderString = "weitixian desc";
            }
            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            string uname = "";
            // The search text is matched as a substring of openid and UserName but only as a
            // prefix of Name. Single quotes are removed rather than doubled.
            if (sname != "")
            {
                uname = " where (u.openid like '%" + sname.Replace("'", "") + "%'" +
                " or u.UserName like '%" + sname.Replace("'", "") + "%'" +
                " or u.Name like '" + sname.Replace("'", "") + "%')";
            }
            sourceString = string.Format(@"(select UserID,UserName,shouru,tixian,
                ( case when weitixian > 0 then weitixian else 0 end) as weitixian,score from (
                select s.userid,u.username,s.shouru,s.tixian,
                (case when (s.shouru-s.tixian)>s.score then s.score else s.shouru-s.tixian end) as weitixian,s.score from 
                (select isnull(sum(case when type = 3 then score else 0 end),0) as shouru,
                isnull(sum(case when type = 40 then -score else 0 end),0) as tixian, isnull(SUM(score),0) as score, userid  
                from userscore where  flag=0  {0}
                group by userid ) as s 
                inner join (select id,username,Score from  users as u {1}) as u on s.userid = u.id ) as a
                where shouru>0) as c ", whereString, uname);
            // totalstr repeats the per-user query without paging and sums its three amount columns
            // across all matching users. It runs only for report 8, further down.
            totalstr= string.Format(@"select isnull(sum(shouru),0) as shouru,isnull(sum(tixian),0) as tixian,
isnull(sum(( case when weitixian > 0 then weitixian else 0 end)),0) as weitixian  from (
select s.userid,u.username,s.shouru,s.tixian,
(case when (s.shouru-s.tixian)>s.score then s.score else s.shouru-s.tixian end) as weitixian,s.score from 
(select isnull(sum(case when type = 3 then score else 0 end),0) as shouru,
isnull(sum(case when type = 40 then -score else 0 end),0) as tixian, isnull(SUM(score),0) as score, userid  
from userscore where  flag=0   {0}
group by userid ) as s 
inner join (select id,username,Score from  users as u {1}) as u on s.userid = u.id ) as a
where shouru>0", whereString, uname);
        }

        int RecordCount = 0;

        // GetTableInfo receives the derived table, the sort order, and the pager's start index and
        // page size, and returns the full row count through RecordCount.
        DataTable dt = LogicLayer.BLL.Message.GetTableInfo("", sourceString, orderString, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, false, out  RecordCount);
        // The total is stored only when fetching the first page, and later page changes keep that
        // count. The query buttons reset CurrentPageIndex to 1 so that a new filter stores a new
        // count.
        if (AspNetPager1.StartRecordIndex == 1)
        {
            AspNetPager1.RecordCount = RecordCount;
        }

        // Reports 0, 1 and 2 return the same column set, so they share one repeater.
        if (_flag == 0 || _flag == 1 || _flag == 2)
        {
            this.retUserList.Visible = true;
            this.retUserList.DataSource = dt;
            retUserList.DataBind();
        }
        if (_flag == 3)
        {
            this.Repeater1.Visible = true;
            this.Repeater1.DataSource = dt;
            Repeater1.DataBind();
        }
        if (_flag == 4)
        {
            this.Repeater2.Visible = true;
            this.Repeater2.DataSource = dt;
            Repeater2.DataBind();
        }
        if (_flag == 5)
        {
           
            
            // Report 5's running total starts from the number of matching books created before the
            // first row's day; each row then adds its day's ucd. With 100 earlier books and days
            // of 3 and 5 uploads, uc becomes 103 then 108. It relies on the ascending date order
            // and only sees the current page, so on later pages the base counts books before that
            // page's first day.
            int l = 0;
            if (dt.Rows.Count > 0)
            {
               
                string wn = @" and CreateDate < '" + dt.Rows[0]["d"].ToString() + "'";
              
                string wn1 = wn + filterString;
                // Substring(5) strips the leading " and " from wn, so the condition can follow
                // "where flag = 0 and ".
                if (wn1.Length > 0) wn1 = " where flag = 0 and " + wn1.Substring(5);
                string sql = string.Format(@"select count(id) as c from book {0} ", wn1);
                // If the count query fails or returns text int.Parse rejects, l stays 0 and the
                // running total starts from zero.
                try
                {
                    l = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql)).ToString());
                }
                catch
                {

                }
            }
            this.Repeater3.Visible = true;
            foreach (DataRow dr in dt.Rows)
            {
                int u = int.Parse(dr["ucd"].ToString());
                l += u;
                dr["uc"] = l.ToString();
            }
            this.Repeater3.DataSource = dt;
            Repeater3.DataBind();
        }
        if (_flag == 6)
        {
            this.Repeater4.Visible = true;
            this.Repeater4.DataSource = dt;
            Repeater4.DataBind();
        }

        if (_flag == 7)
        {
            this.Repeater5.Visible = true;
            this.Repeater5.DataSource = dt;
            Repeater5.DataBind();

        }
        if (_flag == 8)
        {
            this.Repeater6.Visible = true;
            this.Repeater6.DataSource = dt;
            Repeater6.DataBind();

            // Report 8's grand totals are queried only on the first page. Columns are read by
            // position: shouru, tixian, weitixian. Each is divided by WebSite_ScoreRate and shown
            // with thousands separators and no decimals, so a total of 12340 with a rate of 10
            // shows as "1,234".
            if (AspNetPager1.StartRecordIndex == 1)
            {
                DataTable tm = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(totalstr));
                if (tm.Rows.Count > 0)
                {
                    this.literalshouru.Text = string.Format("{0:N0}", double.Parse(tm.Rows[0][0].ToString()) / Global.WebSite_ScoreRate());
                    this.literaltixian.Text = string.Format("{0:N0}", double.Parse(tm.Rows[0][1].ToString()) / Global.WebSite_ScoreRate());
                    this.literalweitixian.Text = string.Format("{0:N0}", double.Parse(tm.Rows[0][2].ToString()) / Global.WebSite_ScoreRate());
                }
            }
        }

    }

    /// <summary>
    /// Returns HTML links for the distinct actioncontent values logged for this user and IP under
    /// the two visit action types during day d. The range runs from d's midnight to the next
    /// midnight using BETWEEN, which includes both ends. Each value has its leading slashes trimmed
    /// and is appended to UrlRoot. Links are separated by &lt;br/&gt;, with none after the last; no
    /// rows give an empty string. The export calls it once per report-4 row.
    /// </summary>
    protected string GetPage(string userid,DateTime d,string  ip)
    {
        
        string urlstr = "";

        string cm = @"select distinct actioncontent from OperateLog where (actiontype = '前台访问' or actiontype = '后台访问' )
                    and Userid = '{0}' and ip = '{1}' and Operatedate between '{2}' and '{3}' ";
        string sql = string.Format(cm, userid, ip, d.ToString("yyyy-MM-dd"), d.AddDays(1).ToString("yyyy-MM-dd"));
        DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql));
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            urlstr += string.Format(@"<a href='{0}' target='_blank'>{0}</a>{1}", Global.UrlRoot() + dr["actioncontent"].ToString().TrimStart('/'), (i < dt.Rows.Count - 1 ? "<br/>" : ""));
        }
        return urlstr;
    }
    protected void Querybutton_Click(object sender, EventArgs e)
    {
        // A new query restarts at page 1, so BindLogs takes the first-page path and stores a new
        // record count.
        this.AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }
    /// <summary>
    /// 最近7天
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Querybutton2_Click(object sender, EventArgs e)
    {
        // Start is six days back and end is today. With the end extended to 23:59:59, this covers
        // seven calendar days including today.
        this.txtStartTime.Text = DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
        this.txtEndTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
        this.AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }
    protected void Querybutton21_Click(object sender, EventArgs e)
    {
        // Today only: start and end are both today's date.
        this.txtStartTime.Text = DateTime.Now.AddDays(0).ToString("yyyy-MM-dd");
        this.txtEndTime.Text = DateTime.Now.ToString("yyyy-MM-dd");
        this.AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }
    protected void Querybutton22_Click(object sender, EventArgs e)
    {
        // Yesterday only, used as both bounds, so the range is that single day.
        this.txtStartTime.Text = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        this.txtEndTime.Text =DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        this.AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Page changes rebind the current filters and keep the record count stored on page 1.
        BindLogs();
    }
    #region 导出
    /// <summary>
    /// Rebuilds the same per-report query as BindLogs. For each report it adds an export name in
    /// _conn and two parallel comma-separated lists, column headers and column names, matched by
    /// position. It then runs the whole query unpaged and sorted, fills computed columns in C#, and
    /// passes the table to ExportToExcel. If no rows match, it shows an alert instead. Report 8's
    /// export holds per-user rows only, without the grand totals.
    /// </summary>
    protected void btnExportAll_Click(object sender, EventArgs e)
    {
        string starttime = this.txtStartTime.Text.Trim().Replace("'", "''");
        string endtime = this.txtEndTime.Text.Trim();

        if (endtime != "")
        {
            DateTime dtEnd = DateTime.Parse(endtime);
            endtime = dtEnd.ToString("yyyy-MM-dd 23:59:59");
        }
        string orderString = "";
        string whereString = "";
        string filterString = "";
        string sourceString = "";
        string _conn = "";
        string fields_title = null;
        string fields_name = null;
        if (_flag == 0)//--个人
        {
            if (starttime != string.Empty) whereString += " and regdate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and regdate < '" + endtime + "'";
            orderString = "d asc";
            sourceString = string.Format(@"(select CONVERT(VARCHAR(10),Regdate,120) as d ,count(ID) as ucd, 
            (select count(id) as c from users where flag = 0 and regdate < CONVERT(VARCHAR(10),u.Regdate,120) ) as uc 
             from users as u where flag = 0 {0} group by CONVERT(VARCHAR(10),Regdate,120)) as c ", whereString);
            _conn = "UserSum";
            fields_title = "日期,用户总数,当日增长用户数";
            fields_name = "d,uc,ucd";
        }
        if (_flag == 1)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "d asc";
            sourceString = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
            (select CONVERT(VARCHAR(10),Operatedate,120) as d ,count(distinct UserID) as ucd, 
            (select count(id) as c from users where flag = 0 and CONVERT(VARCHAR(10),regdate,120) <= CONVERT(VARCHAR(10),u.Operatedate,120) ) as uc  
             from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
            group by CONVERT(VARCHAR(10),Operatedate,120)) as b ) as c "
                , whereString);
            _conn = "UserLoginStatic";
            fields_title = "日期,登录用户数,未登录用户数,用户总数,活跃度";
            fields_name = "d,ucd,ucl,uc,ucr";
        }
        if (_flag == 2)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "ucd asc";
            sourceString = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
                (select  count(distinct UserID) as ucd, '2000-01-01' as d,
                (select count(id) as c from users where flag = 0 and regdate < '{0}' ) as uc 
                 from OperateLog as u where actiontype = '登录' and UserID Is not null   {1}) as b) as c "
                , (endtime != string.Empty ? endtime : DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")), whereString);
            _conn = "UserActiveStatic";
            fields_title = "用户总数,沉默用户,活跃用户,活跃度";
            fields_name = "uc,ucl,ucd,ucr";

        }

        if (_flag == 3)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "UserName asc";
            // Each user list gets its own export name. With any other selection, sourceString and
            // _conn stay empty.
            if (ddlActionType.SelectedValue == "0")
            {
                sourceString = string.Format(@"(select  * from users where flag = 0 and id in  
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c "
                    , whereString);
                _conn = "UserActiveList";
            }
            if (ddlActionType.SelectedValue == "1")
            {
                sourceString = string.Format(@"(select  * from users where flag = 0 and regdate < '{1}' and id  not in   
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c "
                    , whereString, (endtime != string.Empty ? endtime : DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")));
                _conn = "UserNoLoginList";
            }
            fields_title = "用户名,邮箱";
            fields_name = "UserName,Email";
        }
        if (_flag == 4)
        {
            if (starttime != string.Empty) whereString += " and Operatedate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and Operatedate < '" + endtime + "'";
            orderString = "UserName asc,d asc";
            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            sourceString = string.Format(@"(select a.*,b.UserName,isnull(c.Address,'') as ipAddress,'' as urllist from (
                select CONVERT(VARCHAR(10),Operatedate,120) as d ,UserID,IP,Min(Operatedate) as bd ,
                (select max(Operatedate) from OperateLog where userid = u.userid and ip = u.ip and CONVERT(VARCHAR(10),Operatedate,120) = CONVERT(VARCHAR(10),u.Operatedate,120)) as ed
                 from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
                group by CONVERT(VARCHAR(10),Operatedate,120) ,UserID,IP) as a 
                inner join( select * from  Users {1} ) as b on a.UserID = b.ID
                left outer join UserLoginIPAddress as c on a.ip = c.ip) as c "
                , whereString, (sname == "" ? "" : " where UserName like '%" + sname.Replace("'", "''") + "%'"));
            _conn = "UserLog";
            fields_title = "用户名,日期,登录开始时间,登录结束时间,ip,ip归属地,访问页面";
            fields_name = "UserName,d,bd,ed,ip,ipAddress,urllist";
        }
        if (_flag == 5)
        {
            if (starttime != string.Empty) whereString += " and CreateDate >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateDate < '" + endtime + "'";
           
            filterString = "";
            if (this.DropDownList1.SelectedValue == "1")
            {
                filterString += " and fileType not in (6,7,10) ";
            }
            if (this.DropDownList1.SelectedValue == "2")
            {
                filterString += "  and  fileType = 10 ";
            }
            if (this.DropDownList1.SelectedValue == "3")
            {
                filterString += " and  fileType = 6 ";
            }
            if (this.DropDownList1.SelectedValue == "4")
            {
                filterString += " and  fileType = 7 ";
            }
            if (this.hiddenNodeCode.Value != "")
            {
                filterString += " and  NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                this.hiddenTitle.Value = "全部";
            }
           
            orderString = "d asc";
            string where2 = "flag = 0" + whereString + filterString;
            if (where2.Length > 0) where2 = " where " + where2;
            // Report 5's export adds the category title and the file-type dropdown text as
            // constant columns, so every exported row carries the filters it was produced with.
            // The title has its quotes doubled before insertion.
            sourceString = string.Format(@"(select CONVERT(VARCHAR(10),CreateDate,120) as d ,count(ID) as ucd, '{2}' as title, '{3}' as title1 ,0 as uc 
                 from book as u
                 {0}
                group by CONVERT(VARCHAR(10),CreateDate,120)  ) as c", where2, filterString, this.hiddenTitle.Value.Replace("'", "''"), this.DropDownList1.SelectedItem.Text);
            _conn = "BookStatic";
            fields_title = "日期,栏目,资源类型,资源总数,当日增长（上传）";
            fields_name = "d,title,title1,uc,ucd";
        }
        if (_flag == 6)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            // The two rankings differ in sort order and export name, as in BindLogs.
            if (this.DropDownList2.SelectedValue == "0")
            {
                orderString = "d desc";
                _conn = "BookDownList";
            }
            else
            {
                orderString = "r desc,d desc";
                _conn = "BookReadList";
            }
            filterString = "";
            if (this.DropDownList1.SelectedValue == "1")
            {
                filterString += " and a.fileType not in (6,7,10) ";
            }
            if (this.DropDownList1.SelectedValue == "2")
            {
                filterString += "  and  a.fileType = 10 ";
            }
            if (this.DropDownList1.SelectedValue == "3")
            {
                filterString += " and  a.fileType = 6 ";
            }
            if (this.DropDownList1.SelectedValue == "4")
            {
                filterString += " and  a.fileType = 7 ";
            }
            if (this.hiddenNodeCode.Value != "")
            {
                filterString += " and  a.NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                this.hiddenTitle.Value = "全部";
            }
            string _where = "";
            if (this.DropDownList2.SelectedValue == "0")
            {
                _where = " d > 0";
            }
            else
            {
                _where = " r > 0";
            }
            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            if (this.DropDownList2.SelectedValue == "0")
            {
                // The ft column starts as an empty placeholder that the loop after the query fills
                // with a file-type label.
                sourceString = string.Format(@"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype,'' as ft from (
select a.title,a.id,a.nodecode,a.categorytitle,readcount as r,d.d,a.filetype from book   as a 
left outer join  (select count(*) as d,docid from bookdownload where type = 0 {0} group by docid)  as d on d.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", whereString, filterString, _where);
            }
            else
            {
                sourceString = string.Format(@"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype,'' as ft from (
select a.title,a.id,a.nodecode,a.categorytitle,r.r,downloadcount as d,a.filetype from book   as a
left outer join  (select count(*) as r,docid from bookread where flag = 0 {0}  group by docid)  as r on r.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", whereString, filterString, _where);
            }
            fields_title = "栏目,资源类型,资源名称,下载次数,浏览次数";
            fields_name = "CategoryTitle,ft,Title,d,r";


        }

        if (_flag == 7)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            orderString = "id desc";

            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            sourceString = string.Format(@"(select d.*,b.title,b.username as username2,u2.username,b.userid as userid2 from 
(select * from BookDownLoad where flag = 0 {0}) as d
inner join book as b on d.docid = b.id 
inner join users as u2 on u2.id = d.userid) as c ", whereString);
            fields_title = "标题,上传人,积分,下载者,下载时间";
            fields_name = "Title,UserName2,cost,UserName,createtime";
        }
        if (_flag == 8)
        {
            if (starttime != string.Empty) whereString += " and CreateTime >= '" + starttime + "'";
            if (endtime != string.Empty) whereString += " and CreateTime < '" + endtime + "'";
            int orderFlag = int.Parse(this.DropDownList3.SelectedValue);
            orderString = "shouru desc";
            if (orderFlag == 1)
            {
                orderString = "tixian desc";
            }
            if (orderFlag == 2)
            {
                orderString = "weitixian desc";
            }
            string sname = Tools.SqlNoHtml_Email(this.TextBoxUserName.Text.Trim());
            string uname = "";
            if (sname != "")
            {
                uname = " where (u.openid like '%" + sname.Replace("'", "") + "%'" +
                " or u.UserName like '%" + sname.Replace("'", "") + "%'" +
                " or u.Name like '" + sname.Replace("'", "") + "%')";
            }
            sourceString = string.Format(@"(select UserID,UserName,shouru,tixian,
                ( case when weitixian > 0 then weitixian else 0 end) as weitixian,score from (
                select s.userid,u.username,s.shouru,s.tixian,
                (case when (s.shouru-s.tixian)>s.score then s.score else s.shouru-s.tixian end) as weitixian,s.score from 
                (select isnull(sum(case when type = 3 then score else 0 end),0) as shouru,
                isnull(sum(case when type = 40 then -score else 0 end),0) as tixian, isnull(SUM(score),0) as score, userid  
                from userscore where  flag=0  {0}
                group by userid ) as s 
                inner join (select id,username,Score from  users as u {1}) as u on s.userid = u.id ) as a
                where shouru>0) as c ", whereString, uname);
            fields_title = "用户,收入,已提现,未提现";
            fields_name = "username,shouru,tixian,weitixian";
        }


         // Unlike BindLogs, the export selects every row of the derived table and orders it with
         // the same order string.
         string sql = string.Format("select * from  {0}  order by {1}", sourceString, orderString);
         DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql));

         if (_flag == 5)
         {
             // Same running total as in BindLogs, but all rows are present here, so the base is
             // the count before the earliest day in the whole range.
             int l = 0;
             if (dt.Rows.Count > 0)
             {
                 string wn = @" and CreateDate < '" + dt.Rows[0]["d"].ToString() + "'";
                string wn1 = wn + filterString;
                 if (wn1.Length>0) wn1=" where flag = 0 and "+wn1.Substring(5);
                 string sql2 = string.Format(@"select count(id) as c from book {0} ",wn1);
                 try
                 {
                     l = int.Parse(HostControler.SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql2)).ToString());
                 }
                 catch
                 {

                 }
             }
            this.Repeater3.Visible = true;
            foreach (DataRow dr in dt.Rows)
            {
                int u = int.Parse(dr["ucd"].ToString());
                l += u;
                dr["uc"] = l.ToString();
            }
         }

         if (_flag == 6||_flag == 4)
         {
             foreach (DataRow dr in dt.Rows)
             {
                 if (_flag == 6)
                 {
                     // fileType 10, 6 and 7 each get their own label, and any other value gets the
                     // last label. The comparison uses the value's string form, so it does not
                     // depend on the column's numeric type.
                     dr["ft"] = (dr["fileType"] + "" == "10" ? "乐谱图片" : dr["fileType"] + "" == "6" ? "音乐" : dr["fileType"] + "" == "7" ? "视频" : "文档");
                 }
                 if (_flag == 4)
                 {
                     // Report-4 rows get their page list from GetPage, using each row's user, day
                     // and IP; this is one extra query per row.
                     dr["urllist"] = GetPage(dr["userid"].ToString(), DateTime.Parse(dr["d"].ToString()), dr["ip"].ToString());
                 }
             }
         }

         // The empty check comes after the fill loops. An empty result skips the workbook entirely
         // and shows an alert.
         if (dt.Rows.Count == 0)
         {
             Tools.Alert("没有要导出的数据！");
             return;
         }
         else
         {

             // Headers and field names are split on commas and paired by position, so both lists
             // must keep the same order and length.
             FileOperation.ExportToExcel(this.Page, _conn, dt, fields_title.Split(','), fields_name.Split(','), true);

         }
    }
 #endregion
}
