/*
 * Holds the settings a host page gives a related-items list: category, item id, count, order type,
 * title, node code and keywords. Each is a public field behind a same-named property. It also
 * offers two helpers the markup can call. EncryptID produces encrypted IDs that can go in a URL.
 * GetDateString turns a timestamp into a Chinese "time ago" label. Page_Load does no work, so
 * nothing is loaded here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
using Common.DataOperation;
public partial class UserControl_BookRel2 : System.Web.UI.UserControl
{

    public int _cid = -1;
    public int _id=-1;
    public int _total=10;

    public int _OrderType = 0;
    public int _count = 0;
    public int _cvid = 0;

    public string _title = string.Empty;
    public string _nodecode = string.Empty;

    public string _keyWords = string.Empty;
    public int CVID
    {
        get
        {
            return this._cvid;
        }
        set
        {
            this._cvid = value;
        }
    }

    public int CID
    {
        get
        {
            return this._cid;
        }
        set
        {
            this._cid = value;
        }
    }

    public string NodeCode
    {
        get
        {
            return this._nodecode;
        }
        set
        {
            this._nodecode = value;
        }
    }

    public int BID
    {
        get
        {
            return this._id;
        }
        set
        {
            this._id = value;
        }
    }

    public int Total
    {
        get
        {
            return this._total;
        }
        set
        {
            this._total = value;
        }
    }
    public int OrderType
    {
        get
        {
            return this._OrderType;
        }
        set
        {
            this._OrderType = value;
        }
    }
    public string Title
    {
        get
        {
            return this._title;
        }
        set
        {
            this._title = value;
        }
    }
    public string KeyWords
    {
        get
        {
            return this._keyWords;
        }
        set
        {
            this._keyWords = value;
        }
    }
    protected string EncryptID(string ID)
    {
        // The encrypted text is URL-encoded afterwards so it can be placed in a query string
        // unchanged.
        string enCryID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return enCryID;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
        }
    }

        /// <summary>
        /// Parses date.ToString() with DateTime.Parse, so the value must not be null and must parse
        /// under the current culture. It reports the largest non-zero unit of the time since then,
        /// truncated: 1 day 3 hours gives "1天前", and 2 hours 59 minutes gives "2小时前".
        /// </summary>
        protected string GetDateString(object date)
    {
        string dateString = "1天前";

        TimeSpan ts = (DateTime.Now - DateTime.Parse(date.ToString()));
        if (ts.Days > 0)
        {
            dateString = string.Format("{0}天前", ts.Days);
        }
        else if (ts.Hours > 0)
        {
            dateString = string.Format("{0}小时前", ts.Hours);
        }
        else if (ts.Minutes > 0)
        {
            dateString = string.Format("{0}分钟前", ts.Minutes);
        }
        else if (ts.Seconds > 0)
        {
            // A time in the future gives negative parts, so it skips every branch above and falls
            // through to the else.
            dateString = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {
            // Reached for a difference under one second or a future time; the result is the fixed
            // label "1秒钟".
            dateString = string.Format("1秒钟", ts.Days);
        }
        return dateString;
    }

}
