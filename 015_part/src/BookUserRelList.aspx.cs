/*
 * Lists up to eight other active (Flag=0) documents by one user, newest ID first, and binds them
 * to Repeater1. The "id" and "uid" query values fall back to 1 when they are absent or not
 * integers.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Data.SqlClient;

public partial class BookUserRelList : System.Web.UI.Page
{

    private int _id = 1;
    protected int _uid = 1;

    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request["id"] != null)
        {
            try
            {
                _id = int.Parse(Request["id"].Trim());
            }
            catch { }
        }

        if (Request["uid"] != null)
        {
            try
            {
                _uid = int.Parse(Request["uid"].Trim());
            }
            catch { }
        }

        int userid = Global.LoginUser.ID;

        IList<FlexPaperInfo> lst;
        // Leaves out the current document so it does not appear in its own list; e.g. id=5, uid=3
        // gives " UserID='3' and id <> '5'", which is then prefixed with " Flag=0  and ".
        string where = " UserID='" + _uid.ToString() + "' and id <> '" + _id.ToString() + "'";
        lst = HostControler.BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,UserID,flag,  Title,  VirtualRoot, FileName, TempFileName,  PictrueUrl"
            , 8, string.Format(" Flag=0  and {0} ", where), " ID desc ");

        Repeater1.DataSource = lst;
        Repeater1.DataBind();
    }
}
