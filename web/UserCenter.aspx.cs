/*
 * On first load the page fills Repeater1 with user types having Flag 0 and type 0, ordered by
 * sequence; as each item binds, Repeater1_ItemDataBound reads that item's type ID from its hdnID
 * field and fills its nested RepeaterDoc with up to four users of that type, excluding role 9,
 * highest bookcount first.
 */
using Common;
using Common.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class UserCenter : System.Web.UI.Page
{
  
    protected int _id;
    protected UsersInfo curUser;
    protected int recordNum;

    protected void Page_Load(object sender, EventArgs e)
    {
 

        if (!this.IsPostBack)
        {
            BindFlexPapers();


        }
    }


    protected string EncryptID(string ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return s;
    }

    /// <summary>
    /// Encodes the argument's ToString text, so a null argument throws before encoding.
    /// </summary>
    protected string EncryptID(object ID)
    {
        string s = HttpUtility.UrlEncode(Encrypt.Encode(ID.ToString()));
        return s;
    }

    protected void BindFlexPapers()
    {
        IList<UserTypeInfo> infoList = new List<UserTypeInfo>();

      

        // Passing int.MaxValue as the row count leaves the list effectively unlimited.
        infoList = BaseDalControl.GetTopListByCondition<UserTypeInfo>("UserType", int.MaxValue, string.Format(" Flag=0 and type = 0"),
" sequence asc ");


        Repeater1.DataSource = infoList;
        Repeater1.DataBind();
    }

    protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
    {
        Repeater repDoc = e.Item.FindControl("RepeaterDoc") as Repeater;

        HiddenField hdnID = e.Item.FindControl("hdnID") as HiddenField;

        // Doubling single quotes keeps the ID inside the quoted SQL literal; a null value becomes
        // empty.
        string typeID = (hdnID.Value ?? string.Empty).Replace("'", "''");

        string sql= string.Format("select top 4 * from UsersInfoView where  Flag=0 and UserTypeID = '{0}' and RoleID <> 9 order by bookcount desc", typeID);

        DataTable dt = SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder().Append(sql));

        repDoc.DataSource = dt.DefaultView;
        repDoc.DataBind();
    }
}
