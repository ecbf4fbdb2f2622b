/*
 * Exposes the system name and full function name as properties over the Text of lblSysName and
 * lblFuncName, so a host page can set the heading.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public partial class UserControl_Navigation : System.Web.UI.UserControl
{
    public string SystemName
    {
        set { this.lblSysName.Text = value; }
        get { return this.lblSysName.Text; }
    }
    public string FullFunctionName
    {
        set { this.lblFuncName.Text = value; }
        get { return this.lblFuncName.Text; }
    }
}
