/*
 * Shows one book group, found by an encoded id, to its owner or to a user whose RoleID is 9, and
 * lets that user set the group's Flag through two buttons. On the first request it binds the
 * group's catalog entries and a list of related groups. rpList_ItemDataBound loads the documents
 * for each catalog item. A logged-in non-guest also gets a read record for the group the first
 * time they visit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using HostControler;

public partial class GroupDeal : System.Web.UI.Page
{

    /// <summary>
    /// Row from BookGroupView for the current id. It is loaded on every request, and BindFlexPapers
    /// reads its Tag, CID and ID.
    /// </summary>
    protected BookGroupInfo bookGroupInfo;
    protected int nid = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out nid);

        if (nid == 0)
        {
            Response.Redirect("Group.aspx");
            return;
        }

        IList<BookGroupInfo> nmlist = new List<BookGroupInfo>();
        nmlist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 1, string.Format(" id = '{0}'", nid), "ID desc");
        if (nmlist.Count == 0)
        {
            Response.Redirect("Group.aspx");
            return;
        }

        bookGroupInfo = nmlist[0];
        // RoleID 9 skips the ownership check. Anyone else whose ID is not the group's UserID is
        // sent back to Group.aspx.
        if (Global.LoginUser.RoleID == 9)
        { }
        else if (Global.LoginUser.ID != bookGroupInfo.UserID)
        {
            Response.Redirect("Group.aspx");
            return;
        }

        this.Page.Title = bookGroupInfo.Name;

        if (!IsPostBack)
        {
            BindFlexPapers();

            if (!Global.LoginUser.IsGuest)
            {
                IList<BookGroupReadInfo> nlist = new List<BookGroupReadInfo>();
                // In this format {0} is the group id and {1} is the user id. A row is inserted
                // only when none exists, so repeat visits add no more rows.
                nlist = BaseDalControl.GetTopListByCondition<BookGroupReadInfo>(new BookGroupReadInfo(), Int32.MaxValue, string.Format(" UserID='{1}' and GroupID = '{0}' ", nid, Global.LoginUser.ID), "");
                if (nlist.Count == 0)
                {
                    BookGroupReadInfo model = new BookGroupReadInfo();
                    model.UserID = Global.LoginUser.ID;
                    model.GroupID = nid;
                    BaseDalControl.Insert<BookGroupReadInfo>(model);
                }
            }
        }
    }

    /// <summary>
    /// 发布
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Only ID and Flag are set on the model. btnAdd_Click2 does the same with Flag 2, and both
        // then run the page's Success() script.
        BookGroupInfo model = new BookGroupInfo();
        model.ID = nid;
        model.Flag = 0;

        BaseDalControl.Update<BookGroupInfo>(model);

        Tools.ExeScript("Success();");
    }

    protected void btnAdd_Click2(object sender, EventArgs e)
    {
        BookGroupInfo model = new BookGroupInfo();
        model.ID = nid;
        model.Flag = 2;

        BaseDalControl.Update<BookGroupInfo>(model);

        Tools.ExeScript("Success();");
    }

    /// <summary>
    /// 绑定FlexPaper目录
    /// </summary>
    protected void BindFlexPapers()
    {
        IList<BookGroupMuluInfo> nlist = new List<BookGroupMuluInfo>();

        nlist = BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMuluView", int.MaxValue, string.Format(" Flag=0 and GroupID = '{0}' ", nid), " sequence asc ");
        Repeater1.DataSource = nlist;
        Repeater1.DataBind();

        // Repeater1 and Repeater3 show the same catalog list, ordered by sequence.
        Repeater3.DataSource = nlist;
        Repeater3.DataBind();

        string strQuery = string.Empty;
        // Each comma-separated tag longer than one character becomes a LIKE test, the tests are
        // joined by or, and the trailing or is cut off. For example, Tag math,ab,x gives ( Tag
        // like '%math%' or Tag like '%ab%') and skips x. If no tag is usable, groups with the same
        // CID are matched instead.
        string[] s1 = bookGroupInfo.Tag.Split(',');
        foreach (string s in s1)
        {
            if (s.Length > 1)
            {
                strQuery += string.Format(" Tag like '%{0}%' or", s.Replace("'", "''"));
            }
        }

        if (strQuery != string.Empty)
        {
            strQuery = strQuery.Substring(0, strQuery.Length - 2);
            strQuery = "(" + strQuery + ")";
        }
        else
        {
            strQuery = " CID = '" + bookGroupInfo.CID.ToString() + "'";
        }

        IList<BookGroupInfo> nlist2 = new List<BookGroupInfo>();
        nlist2 = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10, string.Format(" Flag=0 and ID <> '{1}' and {0}", strQuery, bookGroupInfo.ID), "ID desc");
        // When there are fewer than 5 tag matches, the list is topped up with groups of the same
        // CID. The query asks for 10 minus the current count and skips IDs already in the list.
        // For example, 3 matches ask for 7 more, so the list never exceeds 10.
        if (nlist2.Count < 5)
        {
            strQuery = " CID = '" + bookGroupInfo.CID.ToString() + "'";
            IList<BookGroupInfo> nlist3 = new List<BookGroupInfo>();
            nlist3 = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10 - nlist2.Count, string.Format(" Flag=0 and ID <> '{1}' and {0}", strQuery, bookGroupInfo.ID), "ID desc");

            foreach (BookGroupInfo n in nlist3)
            {
                bool b1 = false;
                foreach (BookGroupInfo n2 in nlist2)
                {
                    if (n.ID == n2.ID)
                    {
                        b1 = true;
                        break;
                    }
                }

                if (!b1)
                {
                    nlist2.Add(n);
                }
            }
        }

        rpFlexPaper.DataSource = nlist2;
        rpFlexPaper.DataBind();
    }

    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        // This runs once for each catalog item. The item's hdnID holds the catalog entry ID, and
        // that entry's documents are bound to the nested RepeaterDoc in sequence order.
        Repeater rpWebFile = e.Item.FindControl("RepeaterDoc") as Repeater;
        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;

        IList<FlexPaperInfo> nlist = new List<FlexPaperInfo>();
        nlist = BaseDalControl.GetTopListByCondition2<FlexPaperInfo>("BookGroupMulubookView",int.MaxValue, string.Format(" Flag=0 and MuluID = '{0}' ", hdnID.Value), " sequence asc ");

        rpWebFile.DataSource = nlist;
        rpWebFile.DataBind();
    }

    /// <summary>
    /// 返加加密字符串
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // URL-encodes the Encrypt.Encode result so the ID can be placed in a link.
        var newID = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return newID;
    }
}
