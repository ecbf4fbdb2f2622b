/*
 * Each page load fetches the ads for the control's category and node code from
 * Global.GetPrefixADList and copies them into six public dictionaries. The image URL, link,
 * content, title, width and height of one ad share one key, counting from 1 in list order. The
 * dictionaries are rebuilt at the start of each load, so they hold only the current request's ads.
 * CID starts at 2 and NodeCode starts empty unless the hosting page sets them.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LogicLayer;
using LogicLayer.Model;
using System.Collections.Generic;
using Common.Text;
using LogicLayer.BLL;

	
public partial class UserControl_AD : System.Web.UI.UserControl
{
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
    public int ADShowCount
    {
        get
        {
            return this._showCount;
        }
        set
        {
            this._showCount = value;
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        LoadFlashList();
    }
    private void LoadFlashList()
    {
        // The dictionaries are replaced rather than added to, so a second call cannot throw on
        // duplicate keys.
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();
        imageData = new Dictionary<int, string>();
        imageWidth = new Dictionary<int, string>();
        imageHeight = new Dictionary<int, string>();
        // Same as ADS except that ads are chosen by CID together with NodeCode.
        IList<EU_ADInfo> list = Global.GetPrefixADList(this._cid, this._nodecode);
        // A null or empty list leaves all six dictionaries empty.
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string ListID = Convert.ToString(list[i].ListID);
                // The encoded ID is used only when the link is rewritten to go through
                // ADMiddle.aspx.
                string urlstr = Common.Text.ShareUrl.IDEncryTo(ListID);

                // Keys are i + 1, so the third ad in the list (i = 2) is stored under key 3 in
                // every dictionary.
                images.Add(i + 1, GetUrl(list[i].ImagePath));
                // A null Url is treated as an empty link.
                string AdUrl = (list[i].Url ?? "").Trim();
                // Absolute http links are routed through ADMiddle.aspx with an encoded list ID.
                if (AdUrl.ToLower().Contains("http:"))
                {
                    AdUrl = Global.UrlRoot() + "ADMiddle.aspx?t=" + urlstr;
                }
                imageUrl.Add(i + 1, AdUrl);
                // Null content becomes an empty string, but the title below is stored exactly as
                // given, null included.
                imageData.Add(i + 1, list[i].Content == null ? "" : list[i].Content);

                imageTitle.Add(i + 1, list[i].AdName);

                // Concatenating with "" turns a numeric width of 300 into the text "300".
                imageWidth.Add(i + 1, list[i].Width + "");
                imageHeight.Add(i + 1, list[i].Height + "");
            }
        }
    }

    protected string GetUrl(string url)
    {
        // No separator is added, so the root is put directly in front of the path, for example the
        // root followed by "upload/a.jpg".
        return Global.UrlRoot() + url;
    }
    /// <summary>
    /// Field initialisers run before the constructor wherever they appear, so declaring them here
    /// has no effect on order.
    /// </summary>
    public int _cid = 2;
    public string _nodecode = "";
    public int _showCount = 1;

    public Dictionary<int, string> images = new Dictionary<int, string>();
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>();
    public Dictionary<int, string> imageData = new Dictionary<int, string>();

    public Dictionary<int, string> imageWidth = new Dictionary<int, string>();
    public Dictionary<int, string> imageHeight = new Dictionary<int, string>();

}
