/*
 * Sends each request for the default page on to wenku/index.html, with the redirect ending the
 * response before the title, user string or viewer colour lines run.
 */
using System;

public class _Default : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Response.Redirect("wenku/index.html");
        this.Title = Global.WebSite_Name();
        if (!Global.LoginUser.IsGuest)
        {
            // Packs ID;name;10;folder into one string, swapping semicolons in the name for
            // full-width ones so the four fields stay separable.
            this._userinfo = string.Format("{0};{1};{2};{3}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；")), "10", "1:默认文件夹");
        }

        if (Request["color"] != null)
        {
            Session["DocinViewerColor"] = Request["color"].Trim();
        }
    }

    protected string _userinfo = string.Empty;
}
