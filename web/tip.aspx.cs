/*
 * Page load shows the owner link only when the query string has a non-empty uid; otherwise the
 * link keeps its markup settings.
 */
using System;
using System.Web.UI.WebControls;

/// <summary>
/// 文档页（book.aspx、book_1.aspx、book_2.aspx）在文档不存在、未通过审核或只对指定用户开放时转到的提示页；
/// uid为文档作者编码后的ID时，链接到作者的主页
/// </summary>
public partial class tip : System.Web.UI.Page
{
    protected HyperLink LinkOwner;

    protected void Page_Load(object sender, EventArgs e)
    {
        string uid = Request.QueryString["uid"];
        if (!string.IsNullOrEmpty(uid))
        {
            // Encoding keeps characters such as & or # in uid from changing the target URL.
            LinkOwner.NavigateUrl = "User.aspx?id=" + Server.UrlEncode(uid);
            LinkOwner.Visible = true;
        }
    }
}
