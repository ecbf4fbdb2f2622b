/*
 * Shows one of eight admin statistics reports over a date range taken from two text boxes; the
 * report is chosen by the integer request value "f". BindLogs builds a SQL derived table and a
 * sort clause for the chosen report, fetches one page through a paged query helper and binds it to
 * that report's repeater. btnExportAll_Click rebuilds nearly the same SQL, reads every row without
 * paging, fills in computed columns and passes the table to an Excel export. The resource reports
 * (5 and 6) also read a category filter. That filter comes from four cascading drop-downs, which
 * store the node code of the last chosen level in a hidden field. _flag is set in Page_Load on
 * every request, and Page_Load runs before any postback handler, so every handler sees the same
 * report.
 */
using System;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common;
using Common.Text;
using Common.DataOperation;
using LogicLayer.Model;
using Wuqi.Webdiyer;
using HostControler;

public class MMLogs_UserReport : System.Web.UI.Page
{
    /// <summary>
    /// Report selector read from request value "f" on each request. It stays 0, the new-user
    /// report, when the value is missing or not an integer. Values 0 to 7 each have their own SQL
    /// branch in BindLogs and in the export.
    /// </summary>
    protected int _flag;
    protected System.Web.UI.ScriptManager ScriptManager1;
    protected DropDownList ListBoxLevel21;
    protected DropDownList ListBoxLevel22;
    protected DropDownList ListBoxLevel23;
    protected DropDownList ListBoxLevel24;
    /// <summary>
    /// Node code of the last category level chosen, or empty. Reports 5 and 6 use it as a LIKE
    /// prefix, so a parent code also matches all of its descendants.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenNodeCode;
    /// <summary>
    /// Display title of that category. It is set to "全部" when no code is chosen, and the report 5
    /// export writes it into its title column.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenTitle;
    /// <summary>
    /// Ranking choice for report 6: "0" ranks by downloads, and any other value ranks by reads.
    /// </summary>
    protected DropDownList DropDownList2;
    protected UpdatePanel UpdatePanel1;
    /// <summary>
    /// File-type filter for reports 5 and 6. "1" excludes types 6, 7 and 10; "2", "3" and "4" keep
    /// only type 10, 6 or 7; any other value adds no condition.
    /// </summary>
    protected DropDownList DropDownList1;
    /// <summary>
    /// Report 3 choice: "0" lists users who logged in during the range, and "1" lists users who did
    /// not.
    /// </summary>
    protected DropDownList ddlActionType;
    protected TextBox TextBoxUserName;
    protected TextBox txtStartTime;
    protected TextBox txtEndTime;
    protected Button Querybutton;
    protected Button Button2;
    protected Button Button3;
    protected Button Button1;
    protected Button btnExportAll;
    protected Repeater retUserList;
    protected Repeater Repeater1;
    protected Repeater Repeater2;
    protected Repeater Repeater3;
    protected Repeater Repeater4;
    protected Repeater Repeater5;
    protected AspNetPager AspNetPager1;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        Global.IsAdminLegal_Nav();

        // A host version below 2 stops Page_Load here after the alert, so no report is ever bound.
        if (Hosts.GetHostBanben() < 2)
        {
            Tools.Alert("对不起，您所用系统的版本不支持统计报表功能，请联系官网www.vendor.example 升级版本！");
            return;
        }
        if (Request["f"] != null)
        {
            try
            {
                // A value that fails to parse is swallowed by the empty catch, leaving _flag at
                // its default of 0.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        // On the first request both date boxes default to today, so the initial report covers only
        // the current day; later requests keep whatever the user entered.
        if (!IsPostBack)
        {
            if (_flag == 5 || _flag == 6)  //资源
            {
                InitBookCategory();
            }
            txtStartTime.Text = System.DateTime.Now.AddDays(0).ToString("yyyy-MM-dd");
            txtEndTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");

            BindLogs();
        }
    }

    //初始化栏目
    private void InitBookCategory()
    {
        // Top-level categories are those whose NodeCode is exactly 5 characters. Each deeper level
        // adds 5 more characters, which GetBookCategory2 relies on.
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> list2 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo bci in list)
        {
            if (bci.NodeCode.Length == 5)
            {
                list2.Add(bci);
            }
        }

        ListBoxLevel21.DataSource = list2;
        ListBoxLevel21.DataTextField = "Title";
        ListBoxLevel21.DataValueField = "NodeCode";
        ListBoxLevel21.DataBind();
        // The empty-valued entry is inserted after DataBind so that binding does not remove it; an
        // empty value means no category filter.
        ListBoxLevel21.Items.Insert(0, new ListItem("-全部-", ""));
    }

    /// <summary>
    /// Clears every deeper list before refilling level 2, so children of an earlier choice never
    /// remain. The hidden fields take this level's value even when it is the empty "-全部-" entry, so
    /// choosing it removes the category filter entirely.
    /// </summary>
    protected void category_SelectedChanged(object sender, EventArgs e)
    {
        ListBoxLevel22.Items.Clear();
        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();

        if (ListBoxLevel21.SelectedValue != "")
        {
            this.GetBookCategory2(ListBoxLevel21.SelectedValue, 2);
        }
        this.hiddenNodeCode.Value = ListBoxLevel21.SelectedValue;
        this.hiddenTitle.Value = ListBoxLevel21.SelectedItem.Text;

    }

    /// <summary>
    /// Same pattern one level down: levels 3 and 4 are cleared and level 3 is filled from the
    /// level-2 choice.
    /// </summary>
    protected void category_SelectedChanged2(object sender, EventArgs e)
    {

        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();

        if (ListBoxLevel22.SelectedValue != "")
        {
            this.GetBookCategory2(ListBoxLevel22.SelectedValue, 3);
        }

        this.hiddenNodeCode.Value = ListBoxLevel22.SelectedValue;
        this.hiddenTitle.Value = ListBoxLevel22.SelectedItem.Text;
    }

    /// <summary>
    /// Clears level 4 and fills it from the level-3 choice, then records this level in the hidden
    /// fields.
    /// </summary>
    protected void category_SelectedChanged3(object sender, EventArgs e)
    {
        ListBoxLevel24.Items.Clear();


        if (ListBoxLevel23.SelectedValue != "")
        {
            this.GetBookCategory2(ListBoxLevel23.SelectedValue, 4);
        }

        this.hiddenNodeCode.Value = ListBoxLevel23.SelectedValue;
        this.hiddenTitle.Value = ListBoxLevel23.SelectedItem.Text;
    }

    /// <summary>
    /// The deepest level has no children to load; it only records the choice in the hidden fields.
    /// </summary>
    protected void category_SelectedChanged4(object sender, EventArgs e)
    {
        this.hiddenNodeCode.Value = ListBoxLevel24.SelectedValue;
        this.hiddenTitle.Value = ListBoxLevel24.SelectedItem.Text;
    }


    /// <summary>
    /// Reloads the full category list and keeps codes of length 5 × level that start with the
    /// parent code. For example, a 10-character parent passed with level 3 yields only its
    /// 15-character children. A level other than 2, 3 or 4 filters the list but binds nothing.
    /// </summary>
    private void GetBookCategory2(string nodecode, int level)
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> list2 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo bci in list)
        {
            // IndexOf(...) == 0 works as a starts-with test on the parent code.
            if (bci.NodeCode.Length == 5 * level && bci.NodeCode.IndexOf(nodecode) == 0)
            {
                list2.Add(bci);
            }
        }

        if (level == 2)
        {

            ListBoxLevel22.DataSource = list2;
            ListBoxLevel22.DataTextField = "Title";
            ListBoxLevel22.DataValueField = "NodeCode";
            ListBoxLevel22.DataBind();
            ListBoxLevel22.Items.Insert(0, new ListItem("-全部-", ""));
        }

        if (level == 3)
        {

            ListBoxLevel23.DataSource = list2;
            ListBoxLevel23.DataTextField = "Title";
            ListBoxLevel23.DataValueField = "NodeCode";
            ListBoxLevel23.DataBind();
            ListBoxLevel23.Items.Insert(0, new ListItem("-全部-", ""));
        }

        if (level == 4)
        {

            ListBoxLevel24.DataSource = list2;
            ListBoxLevel24.DataTextField = "Title";
            ListBoxLevel24.DataValueField = "NodeCode";
            ListBoxLevel24.DataBind();
            ListBoxLevel24.Items.Insert(0, new ListItem("-全部-", ""));
        }
    }



    /// <summary>
    /// Builds, for the current _flag, a derived table aliased c and an ORDER BY list, then fetches
    /// one page using the pager's start index and page size. It is called on first load, by every
    /// query button and on page change.
    /// </summary>
    protected void BindLogs()
    {
        string starttime = txtStartTime.Text.Trim();
        string endtime = txtEndTime.Text.Trim();
        // The end date becomes its 23:59:59 moment so the < comparisons below take in that whole
        // day. DateTime.Parse throws on text it cannot read. The start date uses TryParse instead
        // and drops an unreadable bound to empty.
        if (endtime != "")
        {
            DateTime d = DateTime.Parse(endtime);
            endtime = d.ToString("yyyy-MM-dd 23:59:59");
        }
        if (starttime != "")
        {
            DateTime sd;
            starttime = DateTime.TryParse(starttime, out sd) ? sd.ToString("yyyy-MM-dd") : string.Empty;
        }
        // Every date condition added to where starts with " and ", so it can follow the fixed
        // predicate already present in each SQL template.
        string orderby,where,where2, tab,sql;
        orderby = "";
        where = "";
        where2 = "";
        tab = "";
        // Report 0 gives one row per registration day. ucd is that day's new users and uc counts
        // users registered before that day; dates are compared in the 10-character yyyy-MM-dd form
        // that style 120 produces.
        if (_flag == 0)  //新增用户
        {
            if (starttime != string.Empty)
            {
                where = where + " and regdate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and regdate < '" + endtime + "'";
            }
            orderby = " d asc";
            tab = string.Format(@"(select CONVERT(VARCHAR(10),Regdate,120) as d ,count(ID) as ucd, 
            (select count(id) as c from users where flag = 0 and regdate < CONVERT(VARCHAR(10),u.Regdate,120) ) as uc 
             from users as u where flag = 0 {0} group by CONVERT(VARCHAR(10),Regdate,120)) as c ", where);
        }
        // Report 1 gives one row per day with logins. ucd counts distinct users who logged in that
        // day, and uc counts users registered on or before that day.
        if (_flag == 1)  //活跃用户数
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }
            orderby = " d asc";
            tab = string.Format(@"(select CONVERT(VARCHAR(10),Operatedate,120) as d ,count(distinct UserID) as ucd, 
            (select count(id) as c from users where flag = 0 and CONVERT(VARCHAR(10),regdate,120) <= CONVERT(VARCHAR(10),u.Operatedate,120) ) as uc 
             from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
            group by CONVERT(VARCHAR(10),Operatedate,120) ) as c ", where);
        }
        // Report 2 returns a single row for the whole range. ucd is the number of distinct users
        // with a login, and uc counts users registered before the end bound, or before tomorrow
        // when no end date is given. d is a fixed literal so the row has the same columns as
        // reports 0 and 1, which bind to the same repeater.
        if (_flag == 2)   //活跃度
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }


            orderby = " ucd asc";
            tab = string.Format(@"(select  count(distinct UserID) as ucd, '2000-01-01' as d,
                (select count(id) as c from users where flag = 0 and regdate < '{0}' ) as uc 
                 from OperateLog as u where actiontype = '登录' and UserID Is not null   {1}) as c ",
                endtime != string.Empty?endtime:System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd")
                , where);
        }

        // Report 3 lists users whose id is in, or not in, the set of login entries within the
        // range. The "1" case also requires registration before the end bound, so users who
        // registered later are not listed.
        if (_flag == 3)  //用户活跃情况
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }

            orderby = " UserName asc";
            if (ddlActionType.SelectedValue == "0")
            {
                tab = string.Format(
                @"(select  * from users where flag = 0 and id in  
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c ", where);
            }
            if (ddlActionType.SelectedValue == "1")
            {
                tab = string.Format(
                @"(select  * from users where flag = 0 and regdate < '{1}' and id  not in   
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c ", where,
                endtime != string.Empty ? endtime : System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"));
            }
        }

        // Report 4 gives one row per day, user and IP with logins. bd is the first login that day.
        // ed comes from a subquery with no action-type filter, so it is the latest log entry of
        // any kind for that user, IP and day.
        if (_flag == 4) //用户昨日活跃统计
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }

            orderby = " UserName asc,d asc";
            // The name text goes through Tools.SqlNoHtml_Email and is matched as a substring with
            // LIKE; empty text adds no WHERE to the Users subquery.
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            tab = string.Format(
                @"(select a.*,b.UserName,isnull(c.Address,'') as ipAddress,'' as urllist from (
                select CONVERT(VARCHAR(10),Operatedate,120) as d ,UserID,IP,Min(Operatedate) as bd ,
                (select max(Operatedate) from OperateLog where userid = u.userid and ip = u.ip and CONVERT(VARCHAR(10),Operatedate,120) = CONVERT(VARCHAR(10),u.Operatedate,120)) as ed
                 from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
                group by CONVERT(VARCHAR(10),Operatedate,120) ,UserID,IP) as a 
                inner join( select * from  Users {1} ) as b on a.UserID = b.ID
                left outer join UserLoginIPAddress as c on a.ip = c.ip) as c ", where,
                username == "" ? "" : " where UserName like '%" + username + "%'");
        }

        // Report 5 counts new books per creation day. uc is returned as 0 and replaced after the
        // query with a running total.
        if (_flag == 5)   //资源新增量
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateDate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateDate < '" + endtime + "'";
            }

            where2 = "";
            // The DropDownList1 values are mutually exclusive, so at most one fileType condition
            // is added.
            if (DropDownList1.SelectedValue == "1")
            {
                where2 = where2 + " and fileType not in (6,7,10) ";
            }
            if (DropDownList1.SelectedValue == "2")
            {
                where2 = where2 + " and  fileType = 10 ";
            }

            if (DropDownList1.SelectedValue == "3")
            {
                where2 = where2 + " and  fileType = 6 ";
            }


            if (DropDownList1.SelectedValue == "4")
            {
                where2 = where2 + " and  fileType = 7 ";
            }

            if (this.hiddenNodeCode.Value != "")
            {
                // Single quotes in the code are doubled before it goes into the LIKE prefix.
                where2 = where2 + " and  NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                hiddenTitle.Value = "全部";
            }

            


            orderby = " d asc";
            string whereall = where + where2;
            // In this branch every fragment begins with the five characters " and ", so
            // Substring(5) drops the first connector. For example, " and fileType = 6 " becomes "
            // where fileType = 6 ". With no filters at all, whereall stays empty and no WHERE is
            // emitted.
            if (whereall.Length > 0)
                whereall = " where " + whereall.Substring(5);
            tab = string.Format(@"(select CONVERT(VARCHAR(10),CreateDate,120) as d ,count(ID) as ucd, 0 as uc 
                 from book as u
                 {0}
                group by CONVERT(VARCHAR(10),CreateDate,120) ) as c ", whereall);
            
        }

        if (_flag == 6)     //资源下载排行,资源阅读排行
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateTime >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateTime < '" + endtime + "'";
            }
            // Sorts by the ranked count descending; the read ranking breaks ties by download
            // count.
            if (DropDownList2.SelectedValue == "0")
            {
                orderby = " d desc";
            }
            else
            {
                orderby = " r desc,d desc";
            }

            where2 = "";
            if (DropDownList1.SelectedValue == "1")
            {
                where2 = where2 + " and a.fileType not in (6,7,10) ";
            }
            if (DropDownList1.SelectedValue == "2")
            {
                where2 = where2 + " and  a.fileType = 10 ";
            }

            if (DropDownList1.SelectedValue == "3")
            {
                where2 = where2 + " and  a.fileType = 6 ";
            }


            if (DropDownList1.SelectedValue == "4")
            {
                where2 = where2 + " and  a.fileType = 7 ";
            }

            if (this.hiddenNodeCode.Value != "")
            {
                where2 = where2 + " and  a.NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                hiddenTitle.Value = "全部";
            }

            // where3 applies to the inner columns before isnull. A book with no matching rows has
            // a NULL count from the left join and fails the > 0 test, so it is dropped.
            string where3 = "" ;
            if (DropDownList2.SelectedValue == "0")
            {
                where3 = " d > 0";
            }
            else
            {
                where3 = " r > 0";
            }
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            // Download ranking: d counts type-0 BookDownload rows in the range, r is the book's
            // stored readcount. Read ranking: r counts flag-0 BookRead rows in the range, d is the
            // stored downloadcount. Either way the date range limits only the counted column.
            if (DropDownList2.SelectedValue == "0")
            {
                tab = string.Format(
                    @"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype from (
select a.title,a.id,a.nodecode,a.categorytitle,readcount as r,d.d,a.filetype from book   as a 
left outer join  (select count(*) as d,docid from bookdownload where type = 0 {0} group by docid)  as d on d.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", where, where2, where3);
            }
            else
            {
                tab = string.Format(
                    @"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype from (
select a.title,a.id,a.nodecode,a.categorytitle,r.r,downloadcount as d,a.filetype from book   as a
left outer join  (select count(*) as r,docid from bookread where flag = 0 {0}  group by docid)  as r on r.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", where, where2, where3);
            }

        }

        // Report 7 lists flag-0 download rows in the range, joined to the book and the downloading
        // user, newest id first. username2 and userid2 come from the book row, and username comes
        // from the downloader.
        if (_flag == 7)   //资源下载记录
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateTime >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateTime < '" + endtime + "'";
            }
            orderby = " id desc";
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            tab = string.Format(
                @"(select d.*,b.title,b.username as username2,u2.username,b.userid as userid2 from 
(select * from BookDownLoad where flag = 0 {0}) as d
inner join book as b on d.docid = b.id 
inner join users as u2 on u2.id = d.userid) as c ", where);
        }

        int outrecords = 0;
        // Passes the derived table, sort clause, start index and page size; outrecords receives a
        // total row count.
        DataTable dt = LogicLayer.BLL.Message.GetTableInfo("", tab, orderby, AspNetPager1.StartRecordIndex
            , AspNetPager1.PageSize, false, out outrecords);
        // The total is written only when the start index is 1; the query buttons set
        // CurrentPageIndex to 1 before binding, and later page changes keep the stored total.
        if (AspNetPager1.StartRecordIndex == 1)
        {
            AspNetPager1.RecordCount = outrecords;
        }
        // Reports 0, 1 and 2 share one repeater, which is why their tables expose the same d, ucd
        // and uc columns.
        if (_flag == 0 || _flag == 1 ||_flag == 2)
        {
            retUserList.Visible = true;
            retUserList.DataSource = dt;
            retUserList.DataBind();
        }

        if (_flag == 3)
        {
            Repeater1.Visible = true;
            Repeater1.DataSource = dt;
            Repeater1.DataBind();
        }

        if (_flag == 4)
        {
            Repeater2.Visible = true;
            Repeater2.DataSource = dt;
            Repeater2.DataBind();
        }

        if (_flag == 5)
        {
            // The base count covers books created before the first row's date, with the type and
            // category filters but not the range. Because rows are sorted by d ascending, the
            // running total stays correct on any page. For example, 40 earlier books and daily ucd
            // values of 3 and 5 give uc 43 and then 48. If the count query fails, the catch leaves
            // the base at 0.
            int uc = 0;
            if (dt.Rows.Count > 0)
            {
                string whereall = " and CreateDate < '" + dt.Rows[0]["d"].ToString() + "'";
                string whereall2 = whereall + where2;
                if (whereall2.Length > 0)
                    whereall2 = " where " + whereall2.Substring(5);
                sql = string.Format("select count(id) as c from book {0} ", whereall2);
                try
                {
                    uc = int.Parse(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql)).ToString());
                }
                catch { }
            }

            Repeater3.Visible = true;
            foreach (DataRow dr in dt.Rows)
            {

                int _ucd = int.Parse(dr["ucd"].ToString());
                uc = uc + _ucd;
                dr["uc"] = uc.ToString();
                
            }
            Repeater3.DataSource = dt;
            Repeater3.DataBind();
        }

        if (_flag == 6)
        {
            Repeater4.Visible = true;
            Repeater4.DataSource = dt;
            Repeater4.DataBind();
        }

        if (_flag == 7)
        {
            Repeater5.Visible = true;
            Repeater5.DataSource = dt;
            Repeater5.DataBind();
        }
        
    }

    /// <summary>
    /// Returns HTML links to the distinct pages a user opened from one IP on day d. It reads
    /// front-end or back-end access entries between midnight of d and midnight of the next day;
    /// BETWEEN includes that second midnight. Each actioncontent has its leading slashes trimmed,
    /// gets Global.UrlRoot() prefixed, and serves as both href and link text. Links are separated
    /// by &lt;br/&gt; with none after the last, and no rows gives an empty string.
    /// </summary>
    protected string GetPage(string userid,DateTime d,string ip)
    {
        string rtn = "";
        string sql = @"select distinct actioncontent from OperateLog where (actiontype = '前台访问' or actiontype = '后台访问' )
                    and Userid = '{0}' and ip = '{1}' and Operatedate between '{2}' and '{3}' ";
        string tsql;
        // Quotes in userid and ip are doubled; both dates are formatted as yyyy-MM-dd.
        tsql = string.Format(sql, (userid ?? "").Replace("'", "''"), (ip ?? "").Replace("'", "''"), d.ToString("yyyy-MM-dd"), d.AddDays(1).ToString("yyyy-MM-dd"));
        DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(tsql));
        for (int i = 0; i < dt.Rows.Count; i++)
        {
            DataRow dr = dt.Rows[i];
            rtn = rtn + string.Format("<a href='{0}' target='_blank'>{0}</a>{1}", Global.UrlRoot() + dr["actioncontent"].ToString().TrimStart('/'),i < dt.Rows.Count-1?"<br/>":"");
                
        }
        return rtn;
    }

    protected void Querybutton_Click(object sender, EventArgs e)
    {
        // Returning to page 1 lets BindLogs refresh the total record count for the new filters.
        AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }

    protected void Querybutton2_Click(object sender, EventArgs e)
    {
        // Covers the last seven days, from today minus 6 through today.
        txtStartTime.Text = System.DateTime.Now.AddDays(-6).ToString("yyyy-MM-dd");
        txtEndTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }

    protected void Querybutton21_Click(object sender, EventArgs e)
    {
        // Sets both bounds to today.
        txtStartTime.Text = System.DateTime.Now.AddDays(0).ToString("yyyy-MM-dd");
        txtEndTime.Text = System.DateTime.Now.ToString("yyyy-MM-dd");
        AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }

    protected void Querybutton22_Click(object sender, EventArgs e)
    {
        // Sets both bounds to yesterday; BindLogs then stretches the end to yesterday 23:59:59.
        txtStartTime.Text = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        txtEndTime.Text = System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
        AspNetPager1.CurrentPageIndex = 1;
        BindLogs();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // The pager already holds the new page, so rebinding reads its updated StartRecordIndex
        // without resetting the count.
        BindLogs();
    }

    //导出
    protected void btnExportAll_Click(object sender, EventArgs e)
    {
        // Repeats the date handling and per-report SQL of BindLogs, but reads all rows in one
        // query and sets an export name. It also sets parallel lists of column headers and column
        // names for FileOperation.ExportToExcel.
        string starttime = txtStartTime.Text.Trim();
        string endtime = txtEndTime.Text.Trim();
        if (endtime != "")
        {
            DateTime d = DateTime.Parse(endtime);
            endtime = d.ToString("yyyy-MM-dd 23:59:59");
        }
        if (starttime != "")
        {
            DateTime sd;
            starttime = DateTime.TryParse(starttime, out sd) ? sd.ToString("yyyy-MM-dd") : string.Empty;
        }
        string orderby, where, where2, tab,sql;
        orderby = "";
        where = "";
        where2 = "";
        tab = "";
        string tableName;
        string columnNames;
        string columns;

        // columnNames[i] is the header for columns[i], so the two comma lists in each branch must
        // keep the same count and order.
        tableName = "";
        columnNames = null;
        columns = null;
        if (_flag == 0)  //新增用户
        {
            if (starttime != string.Empty)
            {
                where = where + " and regdate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and regdate < '" + endtime + "'";
            }
            orderby = " d asc";
            tab = string.Format(@"(select CONVERT(VARCHAR(10),Regdate,120) as d ,count(ID) as ucd, 
            (select count(id) as c from users where flag = 0 and regdate < CONVERT(VARCHAR(10),u.Regdate,120) ) as uc 
             from users as u where flag = 0 {0} group by CONVERT(VARCHAR(10),Regdate,120)) as c ", where);
            tableName = @"UserSum";
            columnNames = "日期,用户总数,当日增长用户数";
            columns = @"d,uc,ucd";
        }
        if (_flag == 1)  //活跃用户数
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }
            orderby = " d asc";
            // Wraps the daily query to add ucl = uc − ucd, registered users without a login that
            // day. It also adds ucr = 100 × ucd / uc rounded to one decimal with a percent sign;
            // for example, ucd 3 and uc 8 give 37.5%.
            tab = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
            (select CONVERT(VARCHAR(10),Operatedate,120) as d ,count(distinct UserID) as ucd, 
            (select count(id) as c from users where flag = 0 and CONVERT(VARCHAR(10),regdate,120) <= CONVERT(VARCHAR(10),u.Operatedate,120) ) as uc  
             from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
            group by CONVERT(VARCHAR(10),Operatedate,120)) as b ) as c ", where);
            tableName = @"UserLoginStatic";
            columnNames = "日期,登录用户数,未登录用户数,用户总数,活跃度";
            columns = @"d,ucd,ucl,uc,ucr";
        }
        if (_flag == 2)   //活跃度
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }


            orderby = " ucd asc";
            // Adds the same ucl and ucr columns to the single summary row of report 2.
            tab = string.Format(@"(select d,ucd,uc,uc-ucd as ucl, convert(nvarchar, convert(decimal(18,1), (100.00*ucd/uc))) + '%' as ucr  from 
                (select  count(distinct UserID) as ucd, '2000-01-01' as d,
                (select count(id) as c from users where flag = 0 and regdate < '{0}' ) as uc 
                 from OperateLog as u where actiontype = '登录' and UserID Is not null   {1}) as b) as c ",
                (endtime != string.Empty ? endtime : System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"))
                , where);
            tableName = @"UserActiveStatic";
            columnNames = "用户总数,沉默用户,活跃用户,活跃度";
            columns = @"uc,ucl,ucd,ucr";
        }


        if (_flag == 3)  //用户活跃情况
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }

            orderby = " UserName asc";
            if (ddlActionType.SelectedValue == "0")
            {
                tab = string.Format(
                @"(select  * from users where flag = 0 and id in  
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c ", where);
                tableName = @"UserActiveList";
            }
            if (ddlActionType.SelectedValue == "1")
            {
                tab = string.Format(
                @"(select  * from users where flag = 0 and regdate < '{1}' and id  not in   
                (select userid from OperateLog as u where actiontype = '登录' and UserID Is not null   {0} ) ) as c ", where,
                endtime != string.Empty ? endtime : System.DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"));
                // The export name follows the chosen list, while both lists share the same two
                // columns.
                tableName = @"UserNoLoginList";
            }

            columnNames = "用户名,邮箱";
            columns = @"UserName,Email";
        }

        if (_flag == 4) //用户昨日活跃统计
        {
            if (starttime != string.Empty)
            {
                where = where + " and Operatedate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and Operatedate < '" + endtime + "'";
            }

            orderby = " UserName asc,d asc";
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            tab = string.Format(
                @"(select a.*,b.UserName,isnull(c.Address,'') as ipAddress,'' as urllist from (
                select CONVERT(VARCHAR(10),Operatedate,120) as d ,UserID,IP,Min(Operatedate) as bd ,
                (select max(Operatedate) from OperateLog where userid = u.userid and ip = u.ip and CONVERT(VARCHAR(10),Operatedate,120) = CONVERT(VARCHAR(10),u.Operatedate,120)) as ed
                 from OperateLog as u where actiontype = '登录' and UserID Is not null {0}
                group by CONVERT(VARCHAR(10),Operatedate,120) ,UserID,IP) as a 
                inner join( select * from  Users {1} ) as b on a.UserID = b.ID
                left outer join UserLoginIPAddress as c on a.ip = c.ip) as c ", where,
                username == "" ? "" : " where UserName like '%" + username + "%'");
            tableName = @"UserLog";
            columnNames = "用户名,日期,登录开始时间,登录结束时间,ip,ip归属地,访问页面";
            // urllist is empty in the query and is filled per row by GetPage after the table is
            // read.
            columns = @"UserName,d,bd,ed,ip,ipAddress,urllist";
        }



        if (_flag == 5)   //资源新增量
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateDate >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateDate < '" + endtime + "'";
            }

            where2 = "";
            if (DropDownList1.SelectedValue == "1")
            {
                where2 = where2 + " and fileType not in (6,7,10) ";
            }
            if (DropDownList1.SelectedValue == "2")
            {
                where2 = where2 + "  and  fileType = 10 ";
            }

            if (DropDownList1.SelectedValue == "3")
            {
                where2 = where2 + " and  fileType = 6 ";
            }


            if (DropDownList1.SelectedValue == "4")
            {
                where2 = where2 + " and  fileType = 7 ";
            }

            if (this.hiddenNodeCode.Value != "")
            {
                where2 = where2 + " and  NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                hiddenTitle.Value = "全部";
            }


            orderby = " d asc";
            string whereall = where + where2;
            if (whereall.Length > 0)
                whereall = " where " + whereall.Substring(5);
            // Adds literal title and title1 columns holding the category title (or "全部") and the
            // text of the chosen file-type item, with quotes doubled.
            tab = string.Format(@"(select CONVERT(VARCHAR(10),CreateDate,120) as d ,count(ID) as ucd, '{2}' as title, '{3}' as title1 ,0 as uc 
                 from book as u
                 {0}
                group by CONVERT(VARCHAR(10),CreateDate,120)  ) as c",
                whereall, where2, hiddenTitle.Value.Replace("'", "''"), DropDownList1.SelectedItem.Text.Replace("'", "''"));


            tableName = @"BookStatic";
            columnNames = "日期,栏目,资源类型,资源总数,当日增长（上传）";
            columns = @"d,title,title1,uc,ucd";
        }

        if (_flag == 6)     //资源下载排行,资源阅读排行
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateTime >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateTime < '" + endtime + "'";
            }
            if (DropDownList2.SelectedValue == "0")
            {
                orderby = " d desc";
                tableName = @"BookDownList";
            }
            else
            {
                orderby = " r desc,d desc";
                tableName = @"BookReadList";
            }

            where2 = "";
            if (DropDownList1.SelectedValue == "1")
            {
                where2 = where2 + " and a.fileType not in (6,7,10) ";
            }
            if (DropDownList1.SelectedValue == "2")
            {
                where2 = where2 + " and  a.fileType = 10 ";
            }

            if (DropDownList1.SelectedValue == "3")
            {
                where2 = where2 + " and  a.fileType = 6 ";
            }


            if (DropDownList1.SelectedValue == "4")
            {
                where2 = where2 + " and  a.fileType = 7 ";
            }

            if (this.hiddenNodeCode.Value != "")
            {
                where2 = where2 + " and  a.NodeCode like '" + this.hiddenNodeCode.Value.Replace("'", "''") + "%' ";
            }
            else
            {
                hiddenTitle.Value = "全部";
            }

            
            string where3 = "";
            if (DropDownList2.SelectedValue == "0")
            {
                where3 = " d > 0";
            }
            else
            {
                where3 = " r > 0";
            }
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            if (DropDownList2.SelectedValue == "0")
            {
                // The export variant adds an empty ft column, filled below with a readable
                // file-type label.
                tab = string.Format(
                    @"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype,'' as ft from (
select a.title,a.id,a.nodecode,a.categorytitle,readcount as r,d.d,a.filetype from book   as a 
left outer join  (select count(*) as d,docid from bookdownload where type = 0 {0} group by docid)  as d on d.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", where, where2, where3);
            }
            else
            {
                tab = string.Format(
                    @"(select title,id,isnull(r,0) as r,isnull(d,0) as d,nodecode,categorytitle,filetype,'' as ft from (
select a.title,a.id,a.nodecode,a.categorytitle,r.r,downloadcount as d,a.filetype from book   as a
left outer join  (select count(*) as r,docid from bookread where flag = 0 {0}  group by docid)  as r on r.docid = a.id 
                where (a.Flag=0) {1} ) as a
where  {2}) as c ", where, where2, where3);
            }
            columnNames = "栏目,资源类型,资源名称,下载次数,浏览次数";
            columns = @"CategoryTitle,ft,Title,d,r";
        }

        if (_flag == 7)   //资源下载记录
        {
            if (starttime != string.Empty)
            {
                where = where + " and CreateTime >= '" + starttime + "'";
            }
            if (endtime != string.Empty)
            {
                where = where + " and CreateTime < '" + endtime + "'";
            }
            orderby = " id desc";
            string username = Tools.SqlNoHtml_Email(TextBoxUserName.Text.Trim());
            tab = string.Format(
                @"(select d.*,b.title,b.username as username2,u2.username,b.userid as userid2 from 
(select * from BookDownLoad where flag = 0 {0}) as d
inner join book as b on d.docid = b.id 
inner join users as u2 on u2.id = d.userid) as c ", where);
            columnNames = "标题,上传人,积分,下载者,下载时间";
            columns = @"Title,UserName2,cost,UserName,createtime";
        }


        // One unpaged query returns every row of the derived table in the same order the page
        // uses.
        sql = string.Format("select * from  {0}  order by {1}", tab, orderby);
        DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(sql));
        // Same running-total logic as BindLogs, based on the first row's date.
        if (_flag == 5)  
        {
            int uc = 0;
            if (dt.Rows.Count > 0)
            {
                string whereall = " and CreateDate < '" + dt.Rows[0]["d"].ToString() + "'";
                string whereall2 = whereall + where2;
                if (whereall2.Length > 0)
                    whereall2 = " where " + whereall2.Substring(5);
                sql = string.Format("select count(id) as c from book {0} ", whereall2);
                try
                {
                    uc = int.Parse(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder(sql)).ToString());
                }
                catch { }
            }

            Repeater3.Visible = true;
            foreach (DataRow dr in dt.Rows)
            {

                int _ucd = int.Parse(dr["ucd"].ToString());
                uc = uc + _ucd;
                dr["uc"] = uc.ToString();

            }
        }
        if (_flag == 6 || _flag == 4)
        {
            foreach (DataRow dr in dt.Rows)
            {
                if (_flag == 6)
                {
                    // fileType is compared as a string: 10 gives 乐谱图片, 6 gives 音乐, 7 gives 视频, and
                    // anything else, including NULL, gives 文档.
                    dr["ft"] = dr["fileType"] + "" == "10" ? "乐谱图片" :
                        (dr["fileType"] + "" == "6" ? "音乐" :
                        (dr["fileType"] + "" == "7" ? "视频" : "文档"));
                }
                if (_flag == 4)
                {
                    // Runs one extra GetPage query for each exported row to list the pages visited
                    // that day.
                    dr["urllist"] = GetPage(dr["userid"].ToString(), DateTime.Parse(dr["d"].ToString()), dr["ip"].ToString());
                }
            }
        }
        // An empty result shows an alert and produces no file.
        if (dt.Rows.Count == 0)
        {
            Tools.Alert("没有要导出的数据！");
            return;
        }
        FileOperation.ExportToExcel(this.Page, tableName, dt, columnNames.Split(','), columns.Split(','), true);
    }
}
