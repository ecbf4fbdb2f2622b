/*
 * Lists book groups in a paged repeater, filtered by category and name, and lets users recommend,
 * unrecommend or remove them. Page_Load reads the optional "f" value into _flag. On the first
 * request it fills the category list and calls LoadAwards, which the query buttons and the pager
 * also call to rebind. Each row command carries an ID made by EncryptID, which
 * rpAwards_ItemCommand decodes. Removal sets Flag to 1 and deletes the group's directory rows and
 * book links with raw SQL. If the owner holds a positive creation score for the group, it also
 * adds a matching negative score and a notice message.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.Collections.Generic;
using Common.ControlOperation;
using ControlOperation = Common.ControlOperation;
using UserScoreType = Common.EnumManager.UserScoreType;
using Common.Text;

public partial class FlexPaper_BookGroup : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox txtName;
    protected System.Web.UI.WebControls.DropDownList ddlcate;
    protected System.Web.UI.WebControls.Button btnQuery;
    protected System.Web.UI.WebControls.Button btnQuery2;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {
      
        if (Request["f"] != null)
        {
            // A missing or non-numeric "f" makes int.Parse throw; the empty catch then leaves
            // _flag at its default of 0.
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            {
            }
        }
        // The category list and the first page are bound only on the initial request. Postbacks
        // keep the bound controls from view state, and the event handlers rebind the list.
        if (!IsPostBack)
        {
            IList<BookGroupCategoryInfo> lstType = new List<BookGroupCategoryInfo>();
            lstType = FlexPaper.GetBookGroupCategory(-1, false);
            ControlOperation.BindControl.BindList<BookGroupCategoryInfo>(ddlcate, lstType, "Title", "ID", true);
            LoadAwards();
        }
    }
  
    /// <summary>
    /// 加载专辑
    /// </summary>
    protected void LoadAwards()
    {
       
            // The search text is HTML-encoded before it is used as a filter, so input such as
            // "A&B" is passed as "A&amp;B".
            string Name = Server.HtmlEncode(txtName.Text.Trim());
      
       
            IList<BookGroupInfo> list = new List<BookGroupInfo>();
            int RecoundCount = 0;
         
      
            // Users with RoleID 9 pass -1 in place of a user ID, and everyone else passes their
            // own ID. The pager supplies the page index and size, and the total row count comes
            // back through the out parameter to size the pager.
            list = FlexPaper.GetBookGroupInfo(int.Parse(ddlcate.SelectedValue), Global.LoginUser.RoleID == 9 ? -1 : Global.LoginUser.ID, _flag, string.Empty, Name, string.Empty, " ID Desc", AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out RecoundCount);
            AspNetPager1.RecordCount = RecoundCount;
            rpAwards.DataSource = list;
            rpAwards.DataBind(); 
       
    }

    protected void btnQuery2_Click(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new search starts again at page 1, because the new filter may return fewer pages than
        // the current index. btnQuery2 keeps the current page.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    /// <summary>
    /// 翻页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected void rpAwards_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int criticismid = 0;
        // This reverses EncryptID: it URL-decodes, then applies Encrypt.Decode. Any argument that
        // does not decode to a nonzero integer leaves criticismid at 0, and the handler stops.
        int.TryParse(Common.Text.Encrypt.Decode(System.Web.HttpUtility.UrlDecode(e.CommandArgument + "")), out criticismid);
        if (criticismid == 0)
        {
            return;
        }
        //推荐专辑
        if (e.CommandName == "tuijian" && Global.LoginUser.RoleID == 9)
        {
            // Update receives a new object that sets only the ID and IsTop = 1. Both this command
            // and "canceltuijian" are honoured only for RoleID 9.
            BookGroupInfo bookgro = new BookGroupInfo();
            bookgro.ID = criticismid;
            bookgro.IsTop = 1;
            bool result = HostControler.BaseDalControl.Update<BookGroupInfo>(bookgro);
            if (result)
            {
                LoadAwards();
            }
            else
            {
                Tools.Alert("推荐失败！");
            }
        }
        //取消推荐专辑
        if (e.CommandName == "canceltuijian" && Global.LoginUser.RoleID == 9)
        {
            BookGroupInfo bookgro = new BookGroupInfo();
            bookgro.ID = criticismid;
            bookgro.IsTop = 0;
            bool result = HostControler.BaseDalControl.Update<BookGroupInfo>(bookgro);
            if (result)
            {
                LoadAwards();
            }
            else
            {
                Tools.Alert("取消推荐失败！");
            }
        }
        if (e.CommandName == "del")
        {
            BookGroupInfo group = HostControler.BaseDalControl.GetObjectByPK<BookGroupInfo>(criticismid);
            // A group already flagged 1 has been removed by this handler before, so it is skipped.
            // Callers other than the owner are skipped too, unless their RoleID is 9.
            if (group.Flag == 1 || (group.UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9))
            {
                return;
            }
            BookGroupInfo article = new BookGroupInfo();
            article.ID = criticismid;
            article.Flag = 1;
            // The group is flagged first. If that update fails, the handler returns before
            // touching the child rows.
            bool result = HostControler.BaseDalControl.Update<BookGroupInfo>(article);
            if (!result)
            {
                Tools.Alert("删除失败！");
                return;
            }
            //专辑内的图书集
            string sql = string.Format(@"delete BookGroupMuluBook where muluid in (select id from BookGroupMulu where GroupID = '{0}') ", criticismid);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
            //专辑内的图书目录
            sql = string.Format(@"delete BookGroupMulu  where GroupID = '{0}' ", criticismid);
            HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
            //删除积分
            article = HostControler.BaseDalControl.GetObjectByPK<BookGroupInfo>(criticismid);
            if (article != null)
            {//结责专辑获得的积分  
                // This fetches at most one unflagged score row of type 结责专辑 for this owner and
                // group.
                IList<UserScoreInfo> userscorelist = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new UserScoreInfo(), 1, string.Format(@" UserID='{0}' and RelID='{1}' and type='{2}' and flag = 0", article.UserID, criticismid, (int)UserScoreType.结责专辑), "");
                if (userscorelist.Count > 0 && userscorelist[0].Score > 0) 
                {
                    string sqljifen = @"INSERT INTO [UserScore]([UserID] ,[RelID] ,[Score],[Type],[CreateTime],[Flag] )
                        select {0},{1},{2},{3},getdate(),0";
                  
                     // The refund row stores the negated score under type 删除专题退积分. For example, a
                     // creation score of 20 is written as -20.
                     sql = string.Format(sqljifen, article.UserID, criticismid,-userscorelist[0].Score,(int)UserScoreType.删除专题退积分);
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));

                    string sqlmessage = @"INSERT INTO [Message]([UserID] ,[Subject] ,[Content] ,[OrderID],[CreateTime],[Flag]
                        ,[Type] ,[SysType],[ToUserID],[IsRead],[ToUserIsRead] )
                        select 1,('删除专题退还赠送积分{0}{3}'),
                        ('您的专题【{4}】在{5}被删除，您退还创建此专题时获取的赠送积分{0}{3}。') ,1,getdate(),0,1,2,{1},0,1";

                    // The placeholders are: {0} the refunded score, {1} the recipient user, {2} an
                    // empty string, {3} the site's score name, {4} the group name with single
                    // quotes doubled so the SQL literal stays intact, and {5} the current time.
                    sql = string.Format(sqlmessage, userscorelist[0].Score, article.UserID, "", Global.WebSite_ScoreName(), (article.Name ?? "").Replace("'", "''"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    HostControler.SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder(sql));
                }
            }
            LoadAwards();
        }
    }
    /// <summary>
    /// url编码
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // The ID is encoded, then URL-encoded so it survives as a command argument.
        // rpAwards_ItemCommand undoes both steps in reverse order.
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }

}
