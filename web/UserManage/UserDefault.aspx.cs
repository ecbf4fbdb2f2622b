/*
 * Builds the logged-in user's home view: the user and company records, how many user levels they
 * can still apply for, and book counts per top-level category. The first load fetches the user and
 * company and keeps them in ViewState. Each later request restores them from there instead of
 * querying again. The category statistics are re-queried and re-bound on every request.
 */
using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

using Common.ControlOperation;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.Web;
using Wuqi.Webdiyer;
using HostControler;

public partial class UserManage_UserDefault : System.Web.UI.Page
{
    protected UsersInfo curUser;
    protected int userLevelCount;
    protected CompanyInfo cinfo;
    protected int c = 0;
    protected int pass = 0;
    protected int wait = 0;
    protected int refuse = 0;
    protected int deal = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            LoadCurUser();

            IList<UsersLevelInfo> userslevel = new List<UsersLevelInfo>();
            // Counts levels with a higher VipLevel that allow user applications. It is set only on
            // first load and stays 0 on postbacks.
            userslevel = BaseDalControl.GetTopListByCondition<UsersLevelInfo>(new UsersLevelInfo(), int.MaxValue, string.Format(@" Flag=0  and VipLevel>'{0}'  and IsAllowUserApply = 1 ",Global.LoginUserLevel().VipLevel), " VipLevel asc ");
            userLevelCount = userslevel.Count;

        }
        if (this.ViewState["curUser"] != null)
        {
            curUser = (UsersInfo)this.ViewState["curUser"];
        }
        if (this.ViewState["cinfo"] != null)
        {
            cinfo = (CompanyInfo)this.ViewState["cinfo"];
        }
        //资源目录排序
        string sqptr = string.Format(@"select title, isnull(c,0) as c,isnull(pass,0) as pass,isnull(wait,0) as wait,isnull(refuse,0) as refuse,
isnull(deal,0) as deal,sequence from (
select count(*) as c,substring(nodecode,1,5) as nodecode,
sum(case when b.flag=0 and (isonline=1 or status = 1) then 1 else 0 end) as pass,
sum(case when b.flag=-10 then 1 else 0 end) as wait,
sum(case when (b.flag=-2 or (b.flag=0 and (isonline=0 and status <>1))) then 1 else 0 end) as deal,
sum(case when b.flag=2 then 1 else 0 end) as refuse  
 from  
(select id,cid,status,flag,isonline from book where flag <> 1   and userid = '{0}'
union select id,cid,status,flag,isonline from book_temp where flag =0   and userid = '{0}') as b left outer join
(select id,title,nodecode from bookcategory where flag = 0) as c on b.cid = c.id
group by substring(nodecode,1,5) )  as b right outer join  
(select title,nodecode,sequence from bookcategory where flag = 0 and len(nodecode) =5 ) as c on b.nodecode = c.nodecode 
order by sequence", Global.LoginUser.ID);

        // Combines the user's book rows (flag other than 1) with book_temp rows (flag 0), and
        // UNION drops identical duplicates. Rows are grouped by the first five characters of the
        // category nodecode, so "00102003" counts under "00102". The right join keeps every
        // top-level category, and isnull turns empty groups into zeros.
        System.Data.DataTable sqDt = HostControler.SQLPlus.ExecuteDataTable(
            CommandType.Text, new StringBuilder().Append(sqptr));
        Repeater2.DataSource = sqDt;
        Repeater2.DataBind();

        // Totals across all categories feed the page's summary fields. int.Parse cannot hit
        // DBNull, because the query wraps every count in isnull.
        foreach (DataRow row in sqDt.Rows)
        {
            c += int.Parse(row["c"].ToString());
            pass += int.Parse(row["pass"].ToString());
            wait += int.Parse(row["wait"].ToString());
            refuse += int.Parse(row["refuse"].ToString());
            deal += int.Parse(row["deal"].ToString());
        }
    }
    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(Global.LoginUser.ID);
        if (curUser == null)
        {
            // Redirect ends the response by default, so a null curUser does not reach the
            // CompanyID check.
            Response.Redirect("../login.aspx");
        }

        // Appending "" treats a null and a zero company ID alike as no company. cinfo then stays
        // null, as it also does when no active row matches.
        if (curUser.CompanyID + "" != "" && curUser.CompanyID + "" != "0")
        {

            IList<CompanyInfo> cifs = new List<CompanyInfo>();
            cifs = BaseDalControl.GetTopListByCondition<CompanyInfo>("CompanyView", 1, string.Format(@" Flag=0  and id='{0}'  ", curUser.CompanyID), "");
            if(cifs.Count>0)
            cinfo = cifs[0];
        }
        // Objects stored in ViewState must be serializable, and Page_Load reads them back on
        // postbacks.
        this.ViewState["curUser"] = this.curUser;
        this.ViewState["cinfo"] = this.cinfo;

       
    }

}
