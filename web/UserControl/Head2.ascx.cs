/*
 * On the first load for a signed-in visitor for whom Global.IsFromPachong() is false, renders the
 * user's bookmarks into LiteralM and favorites into LiteralF as list items linking to each
 * p-{ID}.html page. Both lists come from session-cached loaders that query at most ten rows each.
 * Each list gets a trailing more-link to its full page only when it has rows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;

using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Web.Caching;
using System.Collections.Generic;
using System.Collections.Generic;

using HostControler;

using Common.Text;

using LogicLayer.Model;




public partial class UserControl_Head2 : System.Web.UI.UserControl
{







    #region 来自用户个人中心

    protected void Page_Load(object sender, EventArgs e)
    {
        // Guests, IsFromPachong requests and postbacks skip everything, so the literals keep
        // whatever text they already had.
        if (!Page.IsPostBack && !Global.IsFromPachong() && !Global.LoginUser.IsGuest)
        {
            IList<FlexPaperInfo> models = LoadBookMarkView();
            foreach (FlexPaperInfo flexPaperInfo in models)
            {
                // Titles are cut by Tools.SubStrEx with length 32 here and 36 for favorites, then
                // HTML-encoded; the span shows PageIndex over FileCount, such as (3/120).
                LiteralM.Text += string.Format(@"<li><a href=""{0}"" target=""_blank"">
                    {1} <span>({2}/{3})</span></a></li>",
                                              Global.UrlRoot() + "p-" + flexPaperInfo.ID + ".html", HttpUtility.HtmlEncode(Tools.SubStrEx(flexPaperInfo.Title, 32)),

                    flexPaperInfo.PageIndex, flexPaperInfo.FileCount);

            }
            // The link to BookMark.aspx is added only after at least one bookmark row.
            if (models.Count > 0)
            {
                LiteralM.Text += string.Format(@"<li><a href=""{0}"" target=""_blank"">
                    更多>></a></li>", Global.UrlRoot() + "FlexPaper/BookMark.aspx");
            }
            IList<FlexPaperInfo> models2 = LoadBookFavoritesView();
            foreach (FlexPaperInfo flexPaperInfo in models2)
            {
                LiteralF.Text += string.Format(@"<li><a href=""{0}"" target=""_blank"">
                    {1}</a></li>",
                   Global.UrlRoot() + "p-" + flexPaperInfo.ID + ".html", HttpUtility.HtmlEncode(Tools.SubStrEx(flexPaperInfo.Title, 36)),
                    flexPaperInfo.PageIndex);
            }
            if (models2.Count > 0)
            {
                LiteralF.Text += string.Format(@"<li><a href=""{0}"" target=""_blank"">
                    更多>></a></li>", Global.UrlRoot() + "FlexPaper/BookFavorites.aspx");
            }

        }
    }


    /// <summary>
    /// A missing or empty cached list triggers a query for up to ten rows ordered by MarkDate
    /// ascending, which is stored back; once the session holds rows it is not refreshed.
    /// </summary>
    protected IList<FlexPaperInfo> LoadBookMarkView()
    {
        IList<FlexPaperInfo> list = new List<FlexPaperInfo>();
        if (Session[ "BookMarkView" ] != null)
        {
            list = (IList<FlexPaperInfo>)Session[ "BookMarkView" ];
        }

        if (list.Count > 0) { return list; }
        list = BaseDalControl.GetTopListByCondition2<FlexPaperInfo>("BookMarkView", 10, string.Format(@" Flag=0 and MarkUserID='{0}'  ",

                                                                                            Global.LoginUser.ID), " MarkDate asc ");
        Session[ "BookMarkView" ] = list;

        return list;


    }

    /// <summary>
    /// Same pattern for favorites, ordered by FavoritesDate ascending and cached under
    /// BookFavoritesView.
    /// </summary>
    protected IList<FlexPaperInfo> LoadBookFavoritesView()
    {
        IList<FlexPaperInfo> list = new List<FlexPaperInfo>();
        if (Session[ "BookFavoritesView" ] != null)
        {
            list = (IList<FlexPaperInfo>)Session[ "BookFavoritesView" ];
        }

        if (list.Count > 0) { return list; }
        list = BaseDalControl.GetTopListByCondition2<FlexPaperInfo>("BookFavoritesView", 10, string.Format(@" Flag=0 and FavoritesUserID='{0}'  ",

                                                                                            Global.LoginUser.ID), " FavoritesDate asc ");
        Session[ "BookFavoritesView" ] = list;

        return list;


    }

    #endregion





    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected new Global ApplicationInstance
    {
        get { return (Global)Context.ApplicationInstance; }
    }
}
