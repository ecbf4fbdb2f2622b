/*
 * Builds a book category page on the first request only. It binds the group categories to
 * Repeater1. It then splits the flat category list by NodeCode length into a short-code list bound
 * to Repeater2 and a ten-character list whose ParentID marks whether a child follows. Last, it
 * binds up to four groups with Flag 0 and IsTop 1, newest first, to rpFlexPaper.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dalrizo.WebControls;
using LogicLayer.DAL;
using LogicLayer.DAL.Common;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using System.Collections.Generic;

public partial class CategoryList : System.Web.UI.Page
{
    /// <summary>
    /// Holds nodes whose NodeCode is exactly 10 characters. ParentID is reused here as a marker: 0
    /// means no child has been seen yet, and 1 means a direct child follows.
    /// </summary>
    protected IList<BookCategoryInfo> list2 = new List<BookCategoryInfo>();
    /// <summary>
    /// Holds nodes whose NodeCode is at most 5 characters; this is the list bound to Repeater2.
    /// </summary>
    protected IList<BookCategoryInfo> list1 = new List<BookCategoryInfo>();
    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
               IList<BookGroupCategoryInfo> _list = new List<BookGroupCategoryInfo>();
            _list =FlexPaper.GetBookGroupCategory(-1,false);
            Repeater1.DataSource = _list;
            Repeater1.DataBind();


            
            BindFlexPapers();



            //在左侧栏显示图书专题
            IList<BookGroupInfo> _Group = new List<BookGroupInfo>();
            _Group = HostControler.BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 4, string.Format(" Flag=0 and IsTop=1"), "ID desc");
            rpFlexPaper.DataSource = _Group;
            rpFlexPaper.DataBind();
        }
    }

    protected void BindFlexPapers()
    {
        // The child test only compares a node with the last entry of list2, so a child must come
        // after its parent and before the next ten-character node.
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();


        for (int i = 0; i < list.Count; i++)
        {
            BookCategoryInfo bookCategory = list[i];
            if (bookCategory.NodeCode.Length == 10)
            {
                // ParentID is cleared here and set to 1 only if a later node extends this code.
                bookCategory.ParentID = 0;
                list2.Add(bookCategory);
            }
            if (bookCategory.NodeCode.Length <= 5)
            {
                list1.Add(bookCategory);
            }
            // Example: parent "0000100001" (10 chars) followed by "000010000100003" (15 chars,
            // starting with the parent's code) sets the parent's ParentID to 1. The ParentID == 0
            // check sets it only once. The node just added never matches itself because the
            // lengths differ.
            if ((list2.Count > 0) && (bookCategory.NodeCode.Length == list2[list2.Count - 1].NodeCode.Length + 5) && bookCategory.NodeCode.IndexOf(list2[list2.Count - 1].NodeCode) == 0 && list2[list2.Count - 1].ParentID == 0)
            {
                list2[list2.Count - 1].ParentID = 1;
            }

        }

        Repeater2.DataSource =list1;
        Repeater2.DataBind();
    }

    protected string EncryptID(string ID)
    {
        // Encrypt.Encode output is URL-encoded so it can be placed in a query string.
        string _ID = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return _ID;
    }

}
