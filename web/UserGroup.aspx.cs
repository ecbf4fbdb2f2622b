/*
 * Shows a user group page. Page_Load loads the group named by the id query parameter and redirects
 * to UserCenter.aspx when the id is missing, invalid or matches no active group. On first load it
 * binds the owner's other groups that the logged-in user belongs to, the newest members and the
 * group's documents, while the shared folder list is bound on every request. BindFlexPapers builds
 * its filter from two hidden fields, one for the file type and one for the folder, and both the
 * tab handler and the pager handler call it after those fields change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;


using LogicLayer.BLL;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using System.Data.SqlClient;

public partial class UserGroup : System.Web.UI.Page
{   
    /// <summary>
    /// Group found by Page_Load; every path that leaves it null redirects.
    /// </summary>
    protected BookUserGroupInfo curUser = null;

    /// <summary>
    /// Stays -1 when the id parameter is missing or unparsable, which leads to a redirect.
    /// </summary>
    protected int _id = -1;
    protected int recordNum;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            try
            {
                _id = int.Parse(Request.QueryString["id"]);
            }
            catch
            {
            }
        }

        if (_id > 0)
        {          
            IList<BookUserGroupInfo> ls = new List<BookUserGroupInfo>();
            ls = BaseDalControl.GetTopListByCondition<BookUserGroupInfo>("BookUserGroupView",1, string.Format(" Flag=0 and ID='{0}'  ", _id), "");
            if (ls.Count == 0)
            {
                // Response.Redirect with only a URL ends the response, so the code below never
                // runs with a null curUser.
                Response.Redirect("UserCenter.aspx");
            }
            else
            {
                curUser = ls[0];
            }
        }
        else
        {
            Response.Redirect("UserCenter.aspx");
        }


        this.Title = curUser.Name;
        if (!IsPostBack)
        {          
            // Up to five other groups with the same UserID as this one, excluding this group, in
            // which the logged-in user has a membership with flag 0, ordered by name.
            string sql = string.Format("select top 5 * from BookUserGroup where UserID = '{0}' and id <> '{1}' and id in (select usergroupid from BookUserGroupUser where flag = 0 and userid = '{2}')  order by name", curUser.UserID, _id, Global.LoginUser.ID);
            DataTable dt = SQLPlus.ExecuteDataTable(System.Data.CommandType.Text, new StringBuilder().Append(sql));
            Repeater2.DataSource = dt;
            Repeater2.DataBind();


            // The twelve most recently added members of the group.
            sql = string.Format("select top 12 * from BookUserGroupUserView where UserGroupID = '{0}'  order by CreateTime DESC", _id);
            dt = SQLPlus.ExecuteDataTable(System.Data.CommandType.Text, new StringBuilder().Append(sql));
            DataList2.DataSource = dt;
            DataList2.DataBind();


            BindFlexPapers();
        }


        // Shared folders with flag 0 linked to this group; DISTINCT removes repeats when a folder
        // is linked more than once.
        string z_sql = string.Format("select distinct  b.* from BookShareFolderUserGroup as bf inner join BookShareFolder as b on bf.ShareFolderID = b.id and b.flag = 0 where bf.UserGroupID = '{0}'  order by name",_id);           
        DataTable z_dt = SQLPlus.ExecuteDataTable(System.Data.CommandType.Text, new StringBuilder().Append(z_sql));
        Repeater1.DataSource = z_dt;
        Repeater1.DataBind();       
    }

    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

    /// <summary>
    /// Highlights the tab that matches hiddenLevel2, then restarts paging at page one with a zero
    /// count before rebinding.
    /// </summary>
    protected void linkbuttonZiyuan_Click(object sender, EventArgs e)
    {
        linkbutton0.CssClass = hiddenLevel2.Value == "0" ? "current" : "";
        linkbutton1.CssClass = hiddenLevel2.Value == "1" ? "current" : "";
        linkbutton2.CssClass = hiddenLevel2.Value == "2" ? "current" : "";
        linkbutton3.CssClass = hiddenLevel2.Value == "3" ? "current" : "";
        linkbutton4.CssClass = hiddenLevel2.Value == "4" ? "current" : "";
        linkbutton5.CssClass = hiddenLevel2.Value == "5" ? "current" : "";
        linkbutton6.CssClass = hiddenLevel2.Value == "6" ? "current" : "";
        linkbutton7.CssClass = hiddenLevel2.Value == "7" ? "current" : "";
        linkbutton8.CssClass = hiddenLevel2.Value == "8" ? "current" : "";
        linkbutton9.CssClass = hiddenLevel2.Value == "9" ? "current" : "";
        linkbutton10.CssClass = hiddenLevel2.Value == "10" ? "current" : "";
        AspNetPager1.CurrentPageIndex = 1;
        AspNetPager1.RecordCount = 0;
        BindFlexPapers();
    }

    protected void BindFlexPapers()
    {
        string sortField = "CreateDate Desc";
        int currentUserID = Global.LoginUser.ID;
        string where = " Flag = 0 ";

        // hiddenLevel2 selects the file type; "0" or any unmatched value adds no type condition,
        // and the trailing space of the base clause keeps the joined SQL valid.
        if (hiddenLevel2.Value == "2")
        {
            where += "and  fileType=3";
        }
        else if (hiddenLevel2.Value == "1")
        {
            where += "and  fileType =1";
        }
        else if (hiddenLevel2.Value == "3")
        {
            where += "and  fileType = 10";
        }
        else if (hiddenLevel2.Value == "4")
        {

            where += "and  fileType = 8";
        }
        else if (hiddenLevel2.Value == "5")
        {

            where += "and  fileType = 6";
        }
        else if (hiddenLevel2.Value == "6")
        {
            where += "and  fileType = 7";
        }
        else if (hiddenLevel2.Value == "7")
        {
            where += "and  fileType = 2";
        }
        else if (hiddenLevel2.Value == "8")
        {
            where += "and  fileType = 5";
        }
        else if (hiddenLevel2.Value == "9")
        {
            where += "and  fileType = 4";
        }
        else if (hiddenLevel2.Value == "10")
        {
            where += "and  fileType = 12";
        }

        // A nonzero hiddenLevel1 limits results to one folder, with its apostrophes doubled; "0"
        // means every folder with flag 0 shared with this group.
        if (hiddenLevel1.Value != "0")
        {
            where += string.Format(" and  BookShareFolderID = '{0}'", hiddenLevel1.Value.Replace("'", "''"));
        }
        else
        {
            where += string.Format(" and BookShareFolderID in (select b.id from BookShareFolderUserGroup as bf inner join BookShareFolder as b on bf.ShareFolderID = b.id and b.flag = 0 where bf.UserGroupID = '{0}')", _id);
        }

        // The highlight is applied here too, so it also holds after a page change.
        linkbutton0.CssClass = hiddenLevel2.Value == "0" ? "current" : "";
        linkbutton1.CssClass = hiddenLevel2.Value == "1" ? "current" : "";
        linkbutton2.CssClass = hiddenLevel2.Value == "2" ? "current" : "";
        linkbutton3.CssClass = hiddenLevel2.Value == "3" ? "current" : "";
        linkbutton4.CssClass = hiddenLevel2.Value == "4" ? "current" : "";
        linkbutton5.CssClass = hiddenLevel2.Value == "5" ? "current" : "";
        linkbutton6.CssClass = hiddenLevel2.Value == "6" ? "current" : "";
        linkbutton7.CssClass = hiddenLevel2.Value == "7" ? "current" : "";
        linkbutton8.CssClass = hiddenLevel2.Value == "8" ? "current" : "";
        linkbutton9.CssClass = hiddenLevel2.Value == "9" ? "current" : "";
        linkbutton10.CssClass = hiddenLevel2.Value == "10" ? "current" : "";

        // recordNum receives the total number of matches, which the pager uses to build its page
        // links.
        IList<FlexPaperInfo> ls = FlexPaper.GetYueduFlexPapers(where, sortField, string.Empty, string.Empty, string.Empty, string.Empty, 50, -1, -1, 0, AspNetPager1.CurrentPageIndex, AspNetPager1.PageSize, out recordNum);
        AspNetPager1.RecordCount = recordNum;
        rpFlexPaper.DataSource = ls;
        rpFlexPaper.DataBind();
    }

    /// <summary>
    /// Rebinds the documents for the pager's current page index.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

}
