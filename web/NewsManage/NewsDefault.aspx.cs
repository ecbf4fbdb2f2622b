/*
 * Declares a page whose load handler is empty.
 */
using System;
using System.Web.UI.WebControls;   

public class NewsManage_NewsDefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
