/*
 * Lists users in pages, chosen by the "id" query value. A positive id is a user type, 0 selects
 * institutions, and -1, the default, selects individual users. On the first request it sets the
 * label, column count and title, binds the type-0 user types to Repeater1, and binds the users.
 * BindFlexPapers takes its page size from AspNetPager2 when Global.IsFromPachong is true,
 * otherwise from AspNetPager1, and sets the record count on that same pager.
 */
using System;
using LogicLayer.Model;
using LogicLayer.BLL;
using System.Collections.Generic;
using Wuqi.Webdiyer;
using Common.Text;
using LogicLayer.DAL;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class UserList : System.Web.UI.Page
{
    /// <summary>
    /// Stays -1 when id is missing or does not parse.
    /// </summary>
    protected int _id = -1;
    protected int page = 1;

    protected UsersInfo curUser;
    protected int recordNum = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            try
            {
                _id = int.Parse(Request["id"]);
            }
            catch
            {
            }
        }

        if (Request["page"] != null)
        {
            try
            {
                // A parse failure leaves page at 1.
                page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {
            }
        }




        if (!Page.IsPostBack)
        {
            if (_id > 0)
            {
                UserTypeInfo _userTypeInfo = HostControler.BaseDalControl.GetObjectByPK<UserTypeInfo>(_id);
                if (_userTypeInfo == null)
                {
                    // An id with no matching user type falls back to the institution listing.
                    _id = 0;
                }
                else
                {
                    Label1.Text = _userTypeInfo.Name;
                    Repeater3.RepeatColumns = 4;
                    Page.Title = _userTypeInfo.Name + "_找人";
                }
            }
            // Only the default listing uses three columns; a found type uses four.
            if (_id == -1)
            {
                Label1.Text = "个人用户";
                Repeater3.RepeatColumns = 3;
            }


            IList<UserTypeInfo> userTypeInfo = new List<UserTypeInfo>();

            userTypeInfo = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", Int32.MaxValue, string.Format(" Flag=0 and type = 0"), " sequence asc ");
            Repeater1.DataSource = userTypeInfo;
            Repeater1.DataBind();

            BindFlexPapers();
        }


    }

    protected string EncryptID(string ID)
    {
        string _ID = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return _ID;
    }

    protected string EncryptID(Object ID)
    {
        // ToString is called on the argument before encoding, then the result is URL-encoded like
        // the string overload.
        string _ID = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID.ToString()));
        return _ID;
    }

    protected void BindFlexPapers()
    {
        string orderBy = @"BookCount DESC";
        // Rows with RoleID 9 are excluded in every case; the two branches below replace the type
        // filter.
        string condition = String.Format("where Flag = 0  and  UserTypeID = '{0}' and RoleID <> 9 ", _id);
        if (_id == 0)
        {
            condition = String.Format("where Flag = 0  and IsInstitutions = 1   and RoleID <> 9 ");
        }
        if (_id == -1)
        {
            condition = String.Format("where Flag = 0  and IsInstitutions <> 1  and RoleID <> 9 ");
        }
        int recordCount = 0;
        // The start index is one-based: page 2 with a page size of 12 starts at 13.
        var table = Message.GetTableInfo(condition, "UsersInfoView", orderBy, (page-1) * (Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize) + 1, (Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize), ref recordCount);
        if (!Global.IsFromPachong())
        {
            AspNetPager1.RecordCount = recordCount;
        }
        else
        {
            AspNetPager2.RecordCount = recordCount;
        }

        Repeater3.DataSource = table;
        Repeater3.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // The page number comes from the query string, not the pager's current index.
        BindFlexPapers();
    }

}
