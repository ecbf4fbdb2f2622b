/*
 * Shows one group to its creator or to a RoleID 9 user and lets them change its Flag. Page_Load
 * decodes the encrypted id into nid, loads the group into bookGroupInfo, and redirects to
 * Group.aspx when the id, the group or the access check fails. On first load it binds the group's
 * directory entries and related groups, and adds one BookGroupRead row per signed-in user. Because
 * nid is filled on every request, the two button handlers can use it to set Flag 0 or Flag 2.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HostControler;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.Collections.Generic;

public partial class GroupDeal : System.Web.UI.Page
{
    protected BookGroupInfo bookGroupInfo;
    protected int nid;
    protected void Page_Load(object sender, EventArgs e)
    {

        // A decoded value that does not parse as an integer leaves nid at 0, which redirects.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]),out nid);
        if (nid == 0)
        {
            Response.Redirect("Group.aspx");
            return;
        }

        IList<BookGroupInfo> infos = new List<BookGroupInfo>();
        infos = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 1, string.Format(" id = '{0}'", nid), "ID desc"); ;
        if (infos.Count == 0)
        {
            Response.Redirect("Group.aspx");
            return;
        }
        bookGroupInfo = infos[0];
        // Only the group's creator or a RoleID 9 user may stay. The check runs on postbacks too,
        // before the button handlers.
        if (Global.LoginUser.RoleID != 9 && Global.LoginUser.ID != bookGroupInfo.UserID)
        {
            Response.Redirect("Group.aspx");
            return;
        }
        this.Page.Title = bookGroupInfo.Name;
        if (!IsPostBack)
        {
            BindFlexPapers();

            //增加阅读量
            if (!Global.LoginUser.IsGuest)
            {
                IList<BookGroupReadInfo> alist = new List<BookGroupReadInfo>();
                // A read row is inserted only when none exists for this user and group, so each
                // user counts once.
                alist = BaseDalControl.GetTopListByCondition<BookGroupReadInfo>(new BookGroupReadInfo(), int.MaxValue, string.Format(" UserID='{1}' and GroupID = '{0}' ", nid,Global.LoginUser.ID), "");
                if (alist.Count == 0)
                {
                    BookGroupReadInfo model = new BookGroupReadInfo();
                    model.UserID = Global.LoginUser.ID;
                    model.GroupID = nid;
                    BaseDalControl.Insert<BookGroupReadInfo>(model);
                }
            }
        }
        
    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        // Builds a model with just ID and Flag set, here Flag 0 and Flag 2 in btnAdd_Click2, then
        // runs the client-side Success() script.
        BookGroupInfo model = new BookGroupInfo();
        model.ID = nid;
        model.Flag = 0;
        BaseDalControl.Update<BookGroupInfo>(model);

        Common.Text.Tools.ExeScript("Success();");
    }

    protected void btnAdd_Click2(object sender, EventArgs e)
    {
        BookGroupInfo model = new BookGroupInfo();
        model.ID = nid;
        model.Flag = 2;
        BaseDalControl.Update<BookGroupInfo>(model);
       

        Common.Text.Tools.ExeScript("Success();");
    }

    protected void BindFlexPapers()
    {
        IList<BookGroupMuluInfo> alist = new List<BookGroupMuluInfo>();
         // Active directory entries of this group in sequence order, bound to two repeaters.
         alist = BaseDalControl.GetTopListByCondition<BookGroupMuluInfo>("BookGroupMuluView", int.MaxValue, string.Format(" Flag=0 and GroupID = '{0}' ", nid), " sequence asc ");

        Repeater1.DataSource = alist;
        Repeater1.DataBind();
        Repeater3.DataSource = alist;
        Repeater3.DataBind();

        string sqlcategory = string.Empty;
        // Related groups are matched by tag. The cleaned Tag is split on commas, and each piece
        // longer than one character adds Tag like '%piece%' or. Tags a,bc,de give (Tag like '%bc%'
        // or Tag like '%de%') once the trailing or is cut and the clause is wrapped.
        string[] slist = Common.Text.Tools.SqlNoHtml(bookGroupInfo.Tag) .Split(',');
        foreach (string s in slist)
        {
            if (s.Length > 1)
            {
                sqlcategory += string.Format(" Tag like '%{0}%' or", s);
            }
        }

        if (sqlcategory != string.Empty)
            sqlcategory = sqlcategory.Substring(0, sqlcategory.Length - 2);
        // With no usable tag pieces, the filter falls back to the group's own CID.
        if (sqlcategory != String.Empty)
            sqlcategory = "(" + sqlcategory + ")";
        else
            sqlcategory = " CID = '" + bookGroupInfo.CID.ToString() + "'";

        IList<BookGroupInfo> ilist = new List<BookGroupInfo>();
        // Up to ten active groups other than this one, newest first.
        ilist = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10, string.Format(" Flag=0 and ID <> '{1}' and {0}", sqlcategory, bookGroupInfo.ID), "ID desc"); ;
        // Fewer than five tag matches triggers a top-up from the same category. It asks for 10
        // minus the current count and skips IDs already listed; e.g. 3 matches fetch up to 7 more,
        // so the list stays at ten or fewer.
        if (ilist.Count < 5)
        {
            sqlcategory = " CID = '" + bookGroupInfo.CID.ToString() + "'";
            IList<BookGroupInfo> ilist2 = new List<BookGroupInfo>();
            ilist2 = BaseDalControl.GetTopListByCondition<BookGroupInfo>("BookGroupView", 10 - ilist.Count, string.Format(" Flag=0 and ID <> '{1}' and {0}", sqlcategory, bookGroupInfo.ID), "ID desc"); ;

            foreach (BookGroupInfo i in ilist2)
            {
                bool isexist = false;
                foreach (BookGroupInfo ii in ilist)
                {
                    if (i.ID == ii.ID)
                    {
                        isexist = true;
                        break;
                    }
                }
                if (!isexist)
                    ilist.Add(i);
            }
        }

        rpFlexPaper.DataSource = ilist;
        rpFlexPaper.DataBind();

    }

    /// <summary>
    /// Runs once per repeater item. It reads the entry id from hdnID (0 if it does not parse) and
    /// binds that entry's active documents from BookGroupMulubookView, in sequence order, to the
    /// nested RepeaterDoc.
    /// </summary>
    protected void rpList_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {

        Repeater rpDocs = e.Item.FindControl("RepeaterDoc") as Repeater;
        HiddenField hdndhzid = e.Item.FindControl("hdnID") as HiddenField;

        int muluId;
        int.TryParse(hdndhzid.Value, out muluId);

        IList<FlexPaperInfo> ilist = new List<FlexPaperInfo>();
        ilist = BaseDalControl.GetTopListByCondition2<FlexPaperInfo>("BookGroupMulubookView", int.MaxValue, string.Format(" Flag=0 and MuluID = '{0}' ",  muluId), " sequence asc ");



        rpDocs.DataSource = ilist;
        rpDocs.DataBind();
    }
    protected string EncryptID(string ID)
    {
        string result = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return result;
    }
}
