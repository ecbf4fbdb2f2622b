/*
 * Page whose first load calls the empty BindFlexPapers routine. Its EncryptID applies
 * Encrypt.Encode and then URL-encodes the result for use in links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Services;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
 
public partial class Paihang : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {  
            BindFlexPapers();
        } 
    }
    protected void BindFlexPapers()
    { 
    }
   
    protected string EncryptID(string ID)
    {
        string id = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return id;

    } 
}
