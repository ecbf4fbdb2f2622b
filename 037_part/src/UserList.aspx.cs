/*
 * Lists users for the user-type tab chosen by the id query value, sorted by BookCount, beside a
 * tab list of all active user types. In BindFlexPapers the id selects one of three filters: a
 * positive user-type ID, 0 for institution accounts, or -1 (the default) for non-institution
 * accounts. On the first load Page_Load parses id and page and sets the label, column count and
 * title. BindFlexPapers then runs the paged query, using AspNetPager1 or AspNetPager2 depending on
 * Global.IsFromPachong.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using System.Collections.Generic;
using LogicLayer.BLL;

public partial class UserList : System.Web.UI.Page
{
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
                // An unparseable id leaves -1, which selects the personal-user list.
                _id = int.Parse(Request["id"]);
            }
            catch { }
        }
        if (Request["page"] != null)
        {
            try
            {
                this.page = int.Parse(Server.HtmlEncode(Request.QueryString["page"].Trim()));
            }
            catch { }
        }
        if (!IsPostBack)
        {
            if (_id > 0)
            {
                UserTypeInfo userTypeInfo = HostControler.BaseDalControl.GetObjectByPK<UserTypeInfo>(this._id);
                if (userTypeInfo == null)
                {
                    // An unknown type ID falls back to 0, the institution filter. Label1 and the
                    // column count are left as they were.
                    this._id = 0;
                }
                else
                {
                    Label1.Text = userTypeInfo.Name;
                    Repeater3.RepeatColumns = 4;
                  
                    this.Page.Title = userTypeInfo.Name+"_找人";                  
                }
            }
            if (_id == -1)
            {
                Label1.Text = "个人用户";
                Repeater3.RepeatColumns = 3;
            }

            IList<UserTypeInfo> userTypeList = new List<UserTypeInfo>();
            // With int.MaxValue as the limit, every active type 0 row is returned, in sequence
            // order.
            userTypeList = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", int.MaxValue, string.Format(" Flag=0 and type = 0"), " sequence asc ");
            Repeater1.DataSource = userTypeList;
            Repeater1.DataBind();

            BindFlexPapers();
        }
    }


    protected string  EncryptID(string ID)
    {
       string p = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
       return p;
    }

    protected string EncryptID(object ID)
    {
        // This overload lets a data-bound value be passed without converting it to a string first.
        string p = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID.ToString() ));
        return p;
    }


    protected void BindFlexPapers()
    {
        String sortExpression = "BookCount DESC";
        // All three filters exclude rows with RoleID 9.
        String searchText = string.Format("where Flag = 0  and  UserTypeID = '{0}' and RoleID <> 9 ", _id);
     
        if (_id == 0)
        {
            searchText = string.Format("where Flag = 0  and IsInstitutions = 1   and RoleID <> 9 ");
           
        }
        if (_id == -1)
        {
            
            searchText = string.Format("where Flag = 0  and IsInstitutions <> 1  and RoleID <> 9 ");  
        }
      
        int recordCount = 0;
        // The window starts at (page-1)*size+1, so page 2 with size 20 starts at row 21. The page
        // number comes from the query string, not from the pager.
        DataTable dataTable = LogicLayer.BLL.Message.GetTableInfo(searchText, "UsersInfoView", sortExpression, (page - 1) * (Global.IsFromPachong() ? this.AspNetPager2.PageSize : this.AspNetPager1.PageSize) + 1, Global.IsFromPachong() ? this.AspNetPager2.PageSize : this.AspNetPager1.PageSize, out recordCount);
        if (!Global.IsFromPachong())
        {
            this.AspNetPager1.RecordCount = recordCount;
        }
        else
        {
            this.AspNetPager2.RecordCount =recordCount;
        }

        Repeater3.DataSource = dataTable;
        Repeater3.DataBind();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

}
