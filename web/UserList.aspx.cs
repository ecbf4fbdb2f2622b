/*
 * Lists users page by page, ordered by BookCount and filtered by the id query value. The default
 * -1 selects non-institution users, 0 selects institutions and a positive value selects that
 * UserTypeID. Users with RoleID 9 are always excluded. On first load the heading and column count
 * are set from the type, the user types with type 0 are bound in sequence order, and the user page
 * is bound using the page number from the query string.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using LogicLayer.Model;
using LogicLayer.BLL;

using HostControler;
using System.Collections;
using Common.Text;
using System.Data.SqlClient;
using Common;
using Common.Web;
using System.Security.Cryptography;
using System.Data;
using System.DirectoryServices;

public partial class UserList : System.Web.UI.Page
{
    protected LogicLayer.Model.UsersInfo curUser;
    protected int _id = -1;
    protected int page = 1;//第几页
    protected int recordNum = 0;//总记录数

    /// <summary>
    /// 页面加载
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request["id"] != null)
        {
            try
            {
                // A non-numeric id leaves _id at -1, while other negatives such as -5 fall through
                // to the UserTypeID filter.
                _id = Int32.Parse(Request["id"]);
            }
            catch
            {
            }
        }

        if (Request["page"] != null)
        {
            try
            {
                page = Int32.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch
            {
            }
        }

        if (!this.IsPostBack)
        {
            if (_id > 0)
            {
                UserTypeInfo ut = BaseDalControl.GetObjectByPK<UserTypeInfo>((int)_id);
                if (ut == null)
                {
                    // An unknown positive type falls back to the institution listing.
                    _id = 0;
                }
                else
                {
                    this.Label1.Text = ut.Name;
                    // Type listings use four columns and the individual listing three; institution
                    // listings set neither here.
                    this.Repeater3.RepeatColumns = 4;
                    this.Page.Title = ut.Name + "_找人";
                }
            }
            if (_id == -1)
            {
                Label1.Text = "个人用户";
                this.Repeater3.RepeatColumns = 3;
            }
            IList<UserTypeInfo> list = new List<UserTypeInfo>();

            list = BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType"
                , int.MaxValue
                , string.Format(" Flag=0 and type = 0")
                , " sequence asc ");
            this.Repeater1.DataSource = list;
            this.Repeater1.DataBind();
            BindFlexPapers();

        }
    }

    protected string EncryptID(string ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));

        return str2;
    }

    protected string EncryptID(object ID)
    {
        string str2 = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString()));
        return str2;
    }

    protected void BindFlexPapers()
    {

        #region 搜索条件
        string order = "BookCount DESC";

        string where = string.Format("where Flag = 0  and  UserTypeID = '{0}' and RoleID <> 9 ", _id);
        if (_id == 0)
        {
            where = string.Format("where Flag = 0  and IsInstitutions = 1   and RoleID <> 9 ");
        }
        if (_id == -1)
        {
            where = string.Format("where Flag = 0  and IsInstitutions <> 1  and RoleID <> 9 ");
        }
        #endregion

        int recordNum = 0;
        // The start record is (page - 1) * PageSize + 1, so page 3 with 20 per page starts at 41.
        // The pager used depends on Global.IsFromPachong().
        DataTable dt = LogicLayer.BLL.Message.GetTableInfo(where, "UsersInfoView", order, ((page - 1) * (Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize)) + 1, Global.IsFromPachong() ? AspNetPager2.PageSize : AspNetPager1.PageSize, ref recordNum);

        if (!Global.IsFromPachong())
        {
            AspNetPager1.RecordCount = recordNum;
        }
        else
        {
            AspNetPager2.RecordCount = recordNum;
        }
        this.Repeater3.DataSource = dt;
        this.Repeater3.DataBind();
    }


    /// <summary>
    /// Rebinds using the page number from the query string, not the pager's own index.
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }
}
