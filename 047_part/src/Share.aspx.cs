/*
 * Backs a page whose Page_Load handler does no work.
 */
using System;

public partial class Share : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

}
