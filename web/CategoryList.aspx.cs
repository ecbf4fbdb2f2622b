/*
 * Builds a category index page: on first load it binds group categories to Repeater1, top-level
 * categories to Repeater2, and the four newest book groups with Flag=0 and IsTop=1 to rpFlexPaper.
 * BindFlexPapers fills both category lists in a single pass over Global.GetBookCategoryInfo().
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer;
using System.Collections.Generic;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;

public class CategoryList : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{

    /// <summary>
    /// Second-level categories (10-character codes), whose ParentID is reused as a has-children
    /// flag.
    /// </summary>
    protected IList<BookCategoryInfo> list2 = new List<BookCategoryInfo>();
    /// <summary>
    /// Top-level categories, codes of at most 5 characters, bound to Repeater2.
    /// </summary>
    protected IList<BookCategoryInfo> list1 = new List<BookCategoryInfo>();

    protected Repeater Repeater1;
    protected DataList rpFlexPaper;
    protected Repeater Repeater2;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)Context.Profile; }
    }
    protected Global ApplicationInstance
    {
        get { return (Global)Context.ApplicationInstance; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
            if (!IsPostBack)
            {
                IList<BookGroupCategoryInfo> gcList = new List<BookGroupCategoryInfo>();
                gcList = LogicLayer.BLL.FlexPaper.GetBookGroupCategory(-1, false);
                Repeater1.DataSource = gcList;
                Repeater1.DataBind();

                BindFlexPapers();
                //编辑推荐
                IList<BookGroupInfo> list = new List<BookGroupInfo>();
                list = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and IsTop=1", ""), "ID desc");
                rpFlexPaper.DataSource = list;
                rpFlexPaper.DataBind();
            }
    }
    protected void BindFlexPapers()
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        for (int i = 0; i < list.Count; i++)
        {
            BookCategoryInfo bookCategoryInfo = list[i];
            if (bookCategoryInfo.NodeCode.Length == 10)
            {
                bookCategoryInfo.ParentID = 0;
                list2.Add(bookCategoryInfo);
            }
            if (bookCategoryInfo.NodeCode.Length <= 5)
            {
                list1.Add(bookCategoryInfo);
            }
            // ParentID becomes 1 when the item right after the last second-level entry is its
            // direct child (code 5 characters longer with that prefix). This depends on children
            // directly following their parent in list order.
            if (list2.Count > 0 && bookCategoryInfo.NodeCode.Length == list2[list2.Count - 1].NodeCode.Length + 5 && bookCategoryInfo.NodeCode.IndexOf(list2[list2.Count - 1].NodeCode) == 0 && list2[list2.Count - 1].ParentID == 0)
            {
                list2[list2.Count - 1].ParentID = 1;
            }
        }
           Repeater2.DataSource = list1;
           Repeater2.DataBind();
       
    }

    protected string EncryptID(string ID)
    {
        // Encrypt.Encode output is URL-encoded so it can be used in a link.
        string encryStr = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return encryStr;
    }
}
