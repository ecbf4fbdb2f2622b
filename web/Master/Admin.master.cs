/*
 * Adds keywords and description meta tags, filled from Global, to the page head on each load, then
 * writes the site CSS markup returned by Global.SiteCss into LiteralCss.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Master_Admin : System.Web.UI.MasterPage
{


    protected void Page_Init(object sender, EventArgs e)
    {

    }









    protected void Page_Load(object sender, EventArgs e)
    {

        HtmlMeta tag = new HtmlMeta();
        tag.Name = "keywords";
        tag.Content = Global.meta_keywords();
        // Page.Header is non-null only when the page has a head element marked runat=server, so
        // these additions rely on that markup.
        Page.Header.Controls.Add(tag);

        HtmlMeta tag2 = new HtmlMeta();
        tag2.Name = "description";
        tag2.Content = Global.meta_description();
        Page.Header.Controls.Add(tag2);


        //css
        LiteralCss.Text = Global.SiteCss();

    }
}
