/*
 * Code-behind for the header control; Page_Load checks for the first request but takes no action
 * in either case.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


	
public partial class UserControl_Head : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
  
        if (!Page.IsPostBack)
        {
        }
    }
   
}
