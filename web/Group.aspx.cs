/*
 * Fills a book-group page. On the first request BindFlexPapers runs several top-N queries and
 * binds each result to its own repeater. GetGroupByCid and EncryptID are string helpers: the first
 * returns a ready-made HTML list of groups for one category, and the second returns a URL-encoded
 * encrypted ID. Every query on "BookGroupView" keeps only rows with Flag=0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using HostControler;
using LogicLayer.Model;
using Common.Text;
using LogicLayer.BLL;

/// <summary>
///Group 的摘要说明
/// </summary>
public class Group : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
  
    /// <summary>
    ///rpFlexPaper 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater rpFlexPaper;

    /// <summary>
    ///Repeater5 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater5;

    /// <summary>
    ///Repeater2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater2;

    /// <summary>
    ///AD2 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::UserControl_AD AD2;

    /// <summary>
    ///Repeater1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    /// <summary>
    ///Repeater3 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater3;

    /// <summary>
    ///Repeater4 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.WebControls.Repeater Repeater4;

    /// <summary>
    ///Group 构造函数。
    /// </summary>
    public Group()
    {
    }

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {

        // Binding only when this is not a postback stops postbacks from re-running all the
        // queries.
        if (!IsPostBack)
        {
            BindFlexPapers();
        }
    }
    /// <summary>
    /// Builds the list for one category: up to 4 groups with that CID, pinned ones (IsTop) first,
    /// each rendered as an &lt;li&gt; linking to g-{ID}.html. It returns an empty string when no
    /// group matches.
    /// </summary>
    public string GetGroupByCid(string cid)
    {
        string s = string.Empty;
        IList<BookGroupInfo> bookGroups = new List<BookGroupInfo>();
        // Single quotes in cid are doubled so the value stays inside the SQL literal, so a'b
        // becomes a''b. A null cid formats as nothing, which gives CID = ''.
        bookGroups = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and CID = '{0}'", cid == null ? null : cid.Replace("'", "''")), "IsTop desc");
        foreach (var f in bookGroups)
        {
            // {0} is the ID and {1} the picture file under FileUpload/BookGroup. {2} is the name
            // cut by Tools.SubStrEx to 45 and serves as both alt text and link text. onerror swaps
            // in images/sc.gif when the picture fails to load.
            s += string.Format(@"<li><a target=""_blank"" href=""g-{0}.html"">
                            <img alt=""{2}"" src=""FileUpload/BookGroup/{1}"" onerror=""this.src='images/sc.gif'"" /></a><br />
                            <span><a target=""_blank"" href=""g-{0}.html"">
                                {2}</a></span></li>", f.ID, f.Pic, Tools.SubStrEx(f.Name, 45));
        }
        return s;
    }
    protected void BindFlexPapers()
    {

        #region rpFlexPaper
        IList<BookGroupInfo> bookGroups = new List<BookGroupInfo>();

        // Top 4 pinned groups, newest ID first.
        bookGroups = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and IsTop=1"), "ID desc");
        rpFlexPaper.DataSource = bookGroups;
        rpFlexPaper.DataBind();
        #endregion

        #region Repeater1
        bookGroups = new List<BookGroupInfo>();
        // Up to 5 groups listed in BookGroupRead against the current Global.LoginUser's ID, newest
        // first.
        bookGroups = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 5, string.Format(" Flag=0 and id in (select groupid from BookGroupRead where userid = '{0}')", Global.LoginUser.ID), "ID desc");

        Repeater1.DataSource = bookGroups;
        Repeater1.DataBind();
        #endregion

        #region Repeater3
        bookGroups = new List<BookGroupInfo>();
        // The 5 newest groups, pinned or not.
        bookGroups = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 5, string.Format(" Flag=0"), "ID desc");

        Repeater3.DataSource = bookGroups;
        Repeater3.DataBind();
        #endregion

        #region Repeater2,Repeater5
        IList<BookGroupCategoryInfo> bookGroupCategorys = new List<BookGroupCategoryInfo>();

        // One category fetch feeds both Repeater2 and Repeater5.
        bookGroupCategorys = FlexPaper.GetBookGroupCategory(-1, false);
        Repeater2.DataSource = bookGroupCategorys;
        Repeater2.DataBind();

        Repeater5.DataSource = bookGroupCategorys;
        Repeater5.DataBind();
        #endregion

        #region Repeater4
        IList<UsersInfo> users = new List<UsersInfo>();
        // Top 10 users from UserView_Paihang, ordered by gdocCount from highest to lowest.
        users = HostControler.BaseDalControl.GetTopListByCondition(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 "), " gdocCount desc ");
        Repeater4.DataSource = users;
        Repeater4.DataBind();
        #endregion

    }
    /// <summary>
    /// Runs Encrypt.Encode and URL-encodes its output so the value can sit in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string str = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return str;
    }
}
