/*
 * Shows up to eight other books by the same user. It reads optional id and uid values from the
 * request, builds a condition that excludes the current book, and binds the result to Repeater1. A
 * missing or non-numeric value keeps the default of 1.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Data.SqlClient;
using HostControler;
using Common.Text;
using Common.Web;
using LogicLayer;
using LogicLayer.Model;
using System.Web.UI.WebControls;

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
                // int.Parse throws on non-numeric text; the empty catch swallows that, so _id
                // stays 1.
                _id = int.Parse(Request["id"].Trim());
            }
            catch
            {
            }
        }

        
        if (Request["uid"] != null)
        {
            try
            {
                _uid = int.Parse(Request["uid"].Trim());
            }
            catch
            {
            }
        }

        int currentUserId = Global.LoginUser.ID;
        string strCondition = string.Format(" UserID='{0}' and id <> '{1}'", _uid,_id);
        // Fetches at most 8 rows from the book table with Flag 0, newest ID first, reading only
        // the listed columns. For uid 5 and id 9 the filter is " Flag=0  and  UserID='5' and id <>
        // '9' ".
        IList<FlexPaperInfo> flexlist = BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("book", "ID,UserID,flag,  Title,  VirtualRoot, FileName, TempFileName,  PictrueUrl", 8, string.Format(" Flag=0  and {0} ", strCondition), " ID desc ");
        Repeater1.DataSource = flexlist;
        Repeater1.DataBind();
    }
}
