/*
 * Builds the group landing page. On first load, BindFlexPapers fills repeaters with groups from
 * BookGroupView: top-flagged ones, ones the current user has opened, and the newest. It also binds
 * the category list and the ten users with the highest gdocCount. GetGroupByCid returns ready-made
 * HTML list items for one category, and EncryptID produces URL-safe encoded ids.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using HostControler;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class Group : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            BindFlexPapers();
        }


    }

    public string GetGroupByCid(string cid)
    {
        string s = string.Empty;
        IList<BookGroupInfo> groupinfolist = new List<BookGroupInfo>();

        // Up to four active groups of the given category, top-flagged first.
        groupinfolist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and CID = '{0}'",cid), "IsTop desc");

        foreach (BookGroupInfo info in groupinfolist)
        {
            // Each item links to g-{ID}.html and shows the picture from FileUpload/BookGroup,
            // swapping to images/sc.gif on a load error. The name is passed through SubStrEx with
            // 45.
            s += string.Format(@"<li><a target=""_blank"" href=""g-{0}.html"">
                            <img alt=""{2}"" src=""FileUpload/BookGroup/{1}"" onerror=""this.src='images/sc.gif'"" /></a><br />
                            <span><a target=""_blank"" href=""g-{0}.html"">
                                {2}</a></span></li>", info.ID, info.Pic, Common.Text.Tools.SubStrEx(info.Name,45));
        }
        return s;
    }

    protected void BindFlexPapers()
    {

        IList<BookGroupInfo> alist = new List<BookGroupInfo>();
        // Up to four active top-flagged groups, newest ID first.
        alist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and IsTop=1", ""), "ID desc"); ;

        rpFlexPaper.DataSource = alist;
        rpFlexPaper.DataBind();

        alist = new List<BookGroupInfo>();
        // Groups the current user has opened, found through BookGroupRead rows such as those
        // GroupDeal inserts.
        alist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 5, string.Format(" Flag=0 and id in (select groupid from BookGroupRead where userid = '{0}')",Global.LoginUser.ID), "ID desc");
        Repeater1.DataSource = alist;
        Repeater1.DataBind();

        alist = new List<BookGroupInfo>();
        alist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 5, string.Format(" Flag=0", ""), "ID desc"); 
        Repeater3.DataSource = alist;
        Repeater3.DataBind();


        IList<BookGroupCategoryInfo> blist = new List<BookGroupCategoryInfo>();
        // The same category list feeds two repeaters.
        blist =  FlexPaper.GetBookGroupCategory(-1, false);
        Repeater2.DataSource = blist;
        Repeater2.DataBind();
        Repeater5.DataSource = blist;
        Repeater5.DataBind();



        //热门采编
        IList<UsersInfo> artilist = new List<UsersInfo>();
       

        // Ten active users from UserView_Paihang, ranked by gdocCount.
        artilist = BaseDalControl.GetTopListByCondition<UsersInfo>(new UsersInfo(), "UserView_Paihang", 10, string.Format(" Flag=0 ", ""), " gdocCount desc ");


        Repeater4.DataSource = artilist;
        Repeater4.DataBind();
    }
    protected string EncryptID(string ID)
    {
        string result = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return result;
    }
}
