/*
 * Loads the signed-in user's bookmarks and favorites, up to ten of each, through loaders that
 * cache the list in session state; Page_Load does no work, so the loaders run only when something
 * calls them.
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






public partial class UserControl_Head : System.Web.UI.UserControl
{







    



    #region 来自用户个人中心


    protected void Page_Load(object sender, EventArgs e)
    {
        // Nothing is bound here, on first load or on postback.
        if (!Page.IsPostBack)
        {

        }
    }

    /// <summary>
    /// Returns the session copy when it holds rows; an empty cached list counts as a miss and is
    /// queried again on each call. Rows are ordered by MarkDate ascending, so the ten oldest
    /// bookmarks come back, and the cast throws if the session key holds another type.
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
    /// Same caching as LoadBookMarkView, keyed by BookFavoritesView and ordered by FavoritesDate
    /// ascending.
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
