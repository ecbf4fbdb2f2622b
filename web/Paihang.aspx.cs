/*
 * The page calls an empty binding method on first load. A helper encodes an ID with Encrypt.Encode
 * and URL-encodes the result for use in links.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;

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

    /// <summary>
    /// 返加加密字符串
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        // URL-encoding the encoded ID lets it sit in a query string.
        var newID = System.Web.HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return newID;
    }
}
