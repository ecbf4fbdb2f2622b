/*
 * Shows one book group's detail page: the encrypted "id" query value picks the group, "mid"
 * narrows the listed books to one directory entry, and "page" and "vt" pick the page and the list
 * or view layout. Page_Load reads these into fields, loads the group, and stores its read count
 * plus one unless Global.IsFromPachong() is true. On the first request it binds the directory and
 * related groups, then the paged book list, and records a logged-in user as a reader once.
 * BindFlexPapers needs bookGroupInfo loaded first, and GetMuluBook uses nid, mid, page and vt as
 * Page_Load set them.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using LogicLayer.Model;
using Wuqi.Webdiyer;

public partial class GroupDetail : System.Web.UI.Page
{
    #region Model
    protected BookGroupInfo bookGroupInfo;
    /// <summary>
    /// Compared against "view" to choose page size and repeater; any other value gets the list
    /// layout.
    /// </summary>
    protected string vt = "list";//查看类型，详细，列表
    /// <summary>
    /// Stays 0 when the decoded id is not a number, which sends the visitor back to the group list.
    /// </summary>
    protected int nid;//详细的ID
    protected int page = 1;//当前页码
    /// <summary>
    /// Directory entry id; 0 means books from every directory of the group.
    /// </summary>
    protected int mid = 0;
    /// <summary>
    /// Name of the chosen directory, or the fixed fallback label when mid finds no entry.
    /// </summary>
    protected string title = string.Empty;
    protected UsersInfo usersInfo;
    #endregion
    #region Profile and ApplicationInstance Properties

    protected new DefaultProfile Profile
    {
        get
        {
            // Cast to the site's own profile type so pages can use its typed properties.
            return (DefaultProfile)this.Context.Profile;
        }
    }

    protected new HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        // The id arrives encoded by EncryptID, so it is decoded before parsing.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out nid);
        if (Request["mid"] != null)
        {
            try
            {
                // A value that is not a number is ignored and mid stays 0.
                mid = Int32.Parse(Request.QueryString["mid"]);
            }
            catch
            {

            }
        }
        if (nid == 0)
        {
            Response.Redirect("group.html");
            return;
        }
        if (Request["page"] != null)
        {
            // A value that fails to parse keeps page at 1.
            try { page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim())); }
            catch
            {
            }
        }
        vt = Server.HtmlEncode(Request["vt"] == null || Request["vt"] == "" ? "list" : Request["vt"].ToLower());

        IList<BookGroupInfo> items = new List<BookGroupInfo>();

            items = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 1, string.Format(" id = '{0}'", nid), "ID desc");

        if (items.Count == 0)
        {
            Response.Redirect("group.html");
            return;
        }
        bookGroupInfo = items[0];
        // The count is raised only on the loaded object, so the page shows the new value whatever
        // happens to the stored one.
        bookGroupInfo.ReadCount = bookGroupInfo.ReadCount + 1;

        if (vt == "view")
            AspNetPager1.PageSize = 15;
        else
            AspNetPager1.PageSize = 15;
        Page.Title = bookGroupInfo.Name;
        ///设置mulu name
        BookGroupMuluInfo muluinfo = HostControler.BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(mid);
        if (muluinfo != null) title = muluinfo.Name; else title = "全部";

        // The stored count changes only when Global.IsFromPachong() is false; the update sends a
        // new object holding just the id and the new count.
        if (!Global.IsFromPachong())
        {
            BookGroupInfo tempmodel = new BookGroupInfo();
            tempmodel.ID = nid;
            tempmodel.ReadCount = bookGroupInfo.ReadCount;
            HostControler.BaseDalControl.Update(tempmodel);
        }
        if (!IsPostBack)
        {
            //加载书
            BindFlexPapers();

            // Runs after BindFlexPapers, and both run only on the first request, so a postback
            // keeps the bound repeaters from view state.
            GetMuluBook();
            #region 更新浏览用户列表
            if (!Global.LoginUser.IsGuest)
            {
                IList<BookGroupReadInfo> list = new List<BookGroupReadInfo>();

                    list = HostControler.BaseDalControl.GetTopListByCondition<BookGroupReadInfo>(new BookGroupReadInfo(), Int32.MaxValue, string.Format(" UserID='{1}' and GroupID = '{0}' ", nid,Global.LoginUser.ID), "");
                // A reader row is added only when none exists for this user and group, so each
                // user is stored once per group.
                if (list.Count == 0)
                {
                    BookGroupReadInfo tmodel = new BookGroupReadInfo();
                    tmodel.UserID = Global.LoginUser.ID;
                    tmodel.GroupID = nid;
                    HostControler.BaseDalControl.Insert(tmodel);
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// 加载当前组
    /// </summary>
    protected void GetMuluBook()
    {

        // AspNetPager2 takes the place of AspNetPager1 whenever Global.IsFromPachong() is true,
        // here and in the query below.
        if (!Global.IsFromPachong())
            AspNetPager1.RecordCount = 0;
        else
            AspNetPager2.RecordCount = 0;

        LabelDuration.Text = string.Empty;
        int records = 0;

        string order_string = "CreateTime desc";
        int userid = Global.LoginUser.ID;
        string strWhere = " where Flag=0 and GroupID = '" + nid + "' ";
        // Flag=0 rows of this group, narrowed to one directory only when mid is set.
        if (mid != 0) strWhere += " and muluid = '" + mid + "'";




        DateTime tem = DateTime.Now;
        // The start row is (page - 1) * PageSize + 1; page 3 with size 15 starts at row 31, and
        // records gets the total row count for the pager.
        System.Data.DataTable tab = LogicLayer.BLL.FlexPaper.GetDataTable("BookGroupMulubookView", strWhere, order_string, (page - 1) * (Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize) + 1, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, out records);
        LabelDuration.Text = "用时:" + (DateTime.Now - tem).Milliseconds.ToString() + "ms";


        if (!Global.IsFromPachong())
            AspNetPager1.RecordCount = records;
        else
            AspNetPager2.RecordCount = records;

        // The "view" layout binds Repeater7 and every other value binds Repeater5, so only one
        // repeater gets data.
        if (vt == "view")
        {
            Repeater7.DataSource = tab;
            Repeater7.DataBind();
        }
        else
        {
            Repeater5.DataSource = tab;
            Repeater5.DataBind();
        }
    }
    /// <summary>
    /// 绑定相关FLEXPAPER 资源
    /// </summary>
    protected void BindFlexPapers()
    {

        IList<BookGroupMuluInfo> items = new List<BookGroupMuluInfo>();
        // Directory entries of this group in ascending sequence order, feeding Repeater1.
        items = HostControler.BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMuluView", Int32.MaxValue, string.Format(" Flag=0 and GroupID = '{0}' ", nid), " sequence asc ");
        Repeater1.DataSource = items;
        Repeater1.DataBind();

        string Strwhere123 = string.Empty;
        string[] btags = Common.Text.Tools.SqlNoHtml(bookGroupInfo.Tag).Split(',');
        foreach (string tag in btags)
        {
            // Single-character tags are skipped; tags "ab,c,de" give " Tag like '%ab%' or Tag like
            // '%de%' or" before the trailing "or" is cut.
            if (tag.Length > 1)
            {
                Strwhere123 += String.Format(" Tag like '%{0}%' or", tag);
            }
        }
        if (Strwhere123 != string.Empty)
        {
            // Drops the final "or" and wraps the remaining conditions in parentheses so they
            // combine with the AND filters below.
            Strwhere123 = Strwhere123.Substring(0, Strwhere123.Length - 2);
            Strwhere123 = "(" + Strwhere123 + ")";
        }
        else
        {
            // With no usable tag the related list falls back to groups of the same CID.
            Strwhere123 = " CID = '" + bookGroupInfo.CID.ToString() + "'";
        }
        {
            IList<BookGroupInfo> items123 = new List<BookGroupInfo>();
            //按标签查找
            items123 = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10, string.Format(" Flag=0 and ID <> '{1}' and {0}", Strwhere123, bookGroupInfo.ID), "ID desc");
            //补足 5条数据
            if (items123.Count < 5)
            {
                // Fewer than 5 tag matches triggers a fill from the same CID, asking for 10 minus
                // the count found; 3 matches asks for 7 more.
                Strwhere123 = " CID = '" + bookGroupInfo.CID.ToString() + "'";
                IList<BookGroupInfo> items12342 = new List<BookGroupInfo>();
                items12342 = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10 - items123.Count, string.Format(" Flag=0 and ID <> '{1}' and {0}", Strwhere123, bookGroupInfo.ID), "ID desc");
                foreach (BookGroupInfo model in items12342)
                {
                    bool isexist = false;
                    foreach (BookGroupInfo model2 in items123)
                    {
                        if (model.ID == model2.ID)
                        {
                            isexist = true;
                            break;
                        }
                    }
                    // Groups already found through tags are skipped, so no group appears twice.
                    if (!isexist) items123.Add(model);

                }


            }
        
        rpFlexPaper.DataSource = items123;
                rpFlexPaper.DataBind();
                //同作者
                items123 = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10, string.Format(" Flag=0 and ID <> '{1}' and UserID='{0}'", bookGroupInfo.UserID, bookGroupInfo.ID), "ID desc");
                Repeater2.DataSource = items123;
                Repeater2.DataBind();
            }
        }


    protected string EncryptID(string ID)
    {
        // Gives the form that Page_Load turns back into nid, URL-encoded so it can sit in a query
        // string.
        string str = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str;
    }
}
