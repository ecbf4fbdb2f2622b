/*
 * Lists the reader groups linked to one share folder, with a name filter and paging, and lets a
 * row remove its link. Page_Load decodes the folder id from the "id" query value, shows the folder
 * name and redirects if the id is 0. LoadAwards reads the filter text and the pager's current
 * page, and the search button, pager and delete handler all rebind through it. Row ids go out
 * through EncryptID and come back decoded in the ItemCommand handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using HostControler;
using LogicLayer;
using LogicLayer.Model;
using System.Data;
using LogicLayer.BLL;
public partial class FlexPaper_BookShareFolderUserGroup : System.Web.UI.Page
{
    /// <summary>
    /// Decoded folder id from the query string; LoadAwards uses it as the filter, and 0 means it
    /// could not be read.
    /// </summary>
    protected int _id = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // TryParse leaves 0 when the decoded text is not a number, and the check below then
            // redirects.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！","BookShareFolder.aspx");
                return;
            }
            BookShareFolderInfo _info = BaseDalControl.GetObjectByPK<BookShareFolderInfo>(_id);
            labelName.Text = _info.Name;
        }
        catch
        {
        }

        if (!IsPostBack)
        {
            LoadAwards();
        }
    }

    protected void LoadAwards()
    {
        // The search text is HTML-encoded before it is passed as the filter.
        string condition = Server.HtmlEncode(txtName.Text.Trim());
        IList<LogicLayer.Model.BookShareFolderUserGroupInfo> infos = new List<LogicLayer.Model.BookShareFolderUserGroupInfo>();
        int total = 0;
        // The total comes back as an out value and sets the pager's record count, so the page
        // links match the filtered result.
        infos = FlexPaper.GetBookShareFolderUserGroupInfo(_id, condition, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out total);
        AspNetPager1.RecordCount = total;

        rpAwards.DataSource = infos;
        rpAwards.DataBind();
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new search starts on the first page; otherwise an old page index could point past the
        // end of a shorter result.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }
    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = 0;
        // This reverses EncryptID: the argument is URL-decoded first and then decoded, and
        // anything that does not parse to a non-zero id ends the handler.
        int.TryParse(Common.Text.Encrypt.Decode(HttpUtility.UrlDecode(e.CommandArgument + "")), out id);
        if (id == 0)
        {
            return;
        }

        if (e.CommandName == "del")
        {
            BookShareFolderUserGroupInfo info2 = BaseDalControl.GetObjectByPK<BookShareFolderUserGroupInfo>(id);
            info2.ID = id;

            double tuifei = 0;
            int tuifeiCount = 0;
            if (tuifeiCount > 0)
            {
                string sql = string.Format(@" select isnull(sum(bd.cost * (({1}-datediff(day,createtime,getdate()))/{1}.00)*bd.scoreprice),0) as CostBack
                    ,count(distinct b.userid) as BackUserCount,count(distinct bd.userid) as GetUserCount
                    ,count(distinct b.id) as DocCount
                    from Bookdownload as bd
                    inner join (select * from book where BookShareFolderID = {2}) as b on bd.docid = b.id 
                    where bd.Type = 1 and (datediff(day,bd.createtime,getdate()) - {1} < 0)
                    and bd.cost >0 and bd.Flag = 0 and bd.userid in (
                    select userid from BookShareFolderUserGroup as bg
                    inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                    where ShareFolderID = {2}
                    and userid not in(
                    select userid from BookShareFolderUserGroup as bg
                    inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                    where ShareFolderID = {2} and bg.UserGroupID <> '{0}'))",info2.UserGroupID,Global.Full_ReadLimitDays(),_id);

                DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));
                if (dt.Rows.Count > 0)
                {
                    tuifei = double.Parse(dt.Rows[0][0].ToString());
                    tuifeiCount = int.Parse(dt.Rows[0][2].ToString());
                }
                
                if (tuifeiCount > 0)
                {
                    LogicLayer.Model.UsersInfo usersInfo = BaseDalControl.GetObjectByPK<UsersInfo>(Global.LoginUser.ID);

                    if (usersInfo.Score < tuifei)
                    {
                        Common.Text.Tools.ExeScript(string.Format("backtip('{0}','{1}')", 0, string.Format("移除此读者群需要向<b>{0}</b>人退费<b>{1}</b>{2}<br/>您当前余额为<b>{3}</b>{2}，余额不足不能移除此读者群。", tuifeiCount, tuifei.ToString("N2"), Global.WebSite_ScoreName(), usersInfo.Score)));
                        return;
                    }
                    else
                    {

                        Common.Text.Tools.ExeScript(string.Format("backtip('{0}','{1}')", 1, string.Format("移除此读者群需要向<b>{0}</b>人退费<b>{1}</b>{2}<br/>您当前余额为<b>{3}</b>{2}，余额充足可以移除此读者群。", tuifeiCount, tuifei.ToString("N2"), Global.WebSite_ScoreName(), usersInfo.Score)));
                        string addback = string.Format(@"INSERT INTO [UserScore]([UserID] ,[RelID] ,[Score],[Type],[CreateTime],[Flag] )
                        select bd.userid,'{0}', (bd.cost * (({1}-datediff(day,createtime,getdate()))/{1}.00))  as CostBack
                        , {2},getdate(),0
                        from Bookdownload as bd
                        inner join (select * from book where BookShareFolderID = {3}) as b on bd.docid = b.id 
                        where bd.Type = 1 and (datediff(day,bd.createtime,getdate()) - {1} < 0)
                        and bd.cost >0 and bd.Flag = 0 and bd.userid in (
                        select userid from BookShareFolderUserGroup as bg
                        inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                        where ShareFolderID = {3}
                        and userid not in(
                        select userid from BookShareFolderUserGroup as bg
                        inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                        where ShareFolderID = {3} and bg.UserGroupID <> '{0}'))", info2.UserGroupID, Global.Full_ReadLimitDays(), 7, _id);
                        string update_del = string.Format(@"update Bookdownload set Flag = 2
                        from Bookdownload as bd
                        inner join (select * from book where BookShareFolderID = {2}) as b on bd.docid = b.id 
                        where bd.Type = 1 and (datediff(day,bd.createtime,getdate()) - {1} < 0)
                        and bd.cost >0 and bd.Flag = 0 and bd.userid in (
                        select userid from BookShareFolderUserGroup as bg
                        inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                        where ShareFolderID = {2}
                        and userid not in(
                        select userid from BookShareFolderUserGroup as bg
                        inner join BookUserGroupUser as bu on bg.UserGroupID = bu.UserGroupID
                        where ShareFolderID = {2} and bg.UserGroupID <> '{0}'))", info2.UserGroupID, Global.Full_ReadLimitDays(), _id);
                        string subtract_admin = string.Format(@"INSERT INTO [UserScore]([UserID] ,[RelID] ,[Score],[Type],[CreateTime],[Flag] )
                select {0},{1},{2},{3},getdate(),0",Global.LoginUser.ID,_id, -tuifei, 5);
                        Session["tuifei"] = string.Format("{0}|{1}|{2}",addback,update_del,subtract_admin);
                    }
                }
                else
                {
                    Session["tuifei"] = "";
                }
            }
            if (tuifeiCount > 0)
            {
                Session["tuifei_usergroup"] = info2;
            }
            else
            {
                // When the delete succeeds, the list is rebound; when it fails, an alert is shown
                // and the list is left unchanged.
                bool result = BaseDalControl.Delete<BookShareFolderUserGroupInfo>(info2);
                if (!result)
                {
                    Tools.Alert("移除失败！");
                }
                else
                {
                    LoadAwards();
                }
            } 
        }
    }

    /// <summary>
    /// Encodes a row id and then URL-encodes it for use as a command argument, which
    /// rpAwards_ItemCommand decodes in the reverse order.
    /// </summary>
    protected string EncryptID(string ID)
    {
        return System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
}
