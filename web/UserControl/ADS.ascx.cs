/*
 * Loads the ads of category CID (default 2) on every request, postbacks included. Each ad is
 * flattened into six parallel dictionaries that the markup reads: image path, link, title,
 * content, width and height. Ad i of the list sits under key i+1 in every dictionary, so keys run
 * 1..n. NodeCode and ADShowCount are only stored here.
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
using Common.Text;
using LogicLayer.Model;
using System.Collections.Generic;
using LogicLayer.BLL;

public partial class UserControl_ADS : System.Web.UI.UserControl
{
    public int _cid = 2;
    public string _nodecode = "";
    public int _showCount = 1;

    public Dictionary<int, string> images = new Dictionary<int, string>();
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>();
    public Dictionary<int, string> imageData = new Dictionary<int, string>();

    public Dictionary<int, string> imageWidth = new Dictionary<int, string>();
    public Dictionary<int, string> imageHeight = new Dictionary<int, string>();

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
        // New dictionaries on each call mean the keys 1..n added below never collide with keys
        // from an earlier call.
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();
        imageData = new Dictionary<int, string>();
        imageWidth = new Dictionary<int, string>();
        imageHeight = new Dictionary<int, string>();
        IList<EU_ADInfo> list = Global.GetAD(this._cid);
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string ListID = Convert.ToString(list[i].ListID);
                // The ad's ListID in encoded form, used only when the link is rewritten below.
                string urlstr = Common.Text.ShareUrl.IDEncryTo(ListID);

                images.Add(i + 1, GetUrl(list[i].ImagePath));
                // A null Url is treated as an empty link.
                string AdUrl = (list[i].Url ?? "").Trim();
                // Only links containing "http:" go through ADMiddle.aspx with the encoded ID;
                // "https:" links do not contain that text, so they and relative links are kept as
                // written.
                if (AdUrl.ToLower().Contains("http:"))
                {
                    AdUrl = Global.UrlRoot() + "ADMiddle.aspx?t=" + urlstr;
                }
                imageUrl.Add(i + 1, AdUrl);
                // Null content becomes an empty string so the markup always gets text.
                imageData.Add(i + 1, list[i].Content == null ? "" : list[i].Content);

                imageTitle.Add(i + 1, list[i].AdName);

                // Concatenating with "" turns the numeric sizes into strings for the dictionaries.
                imageWidth.Add(i + 1, list[i].Width + "");
                imageHeight.Add(i + 1, list[i].Height + "");
            }
        }
    }

    protected string GetUrl(string url)
    {
        // Prefixes the site root, so image paths are read as relative to it.
        return Global.UrlRoot() + url;
    }
}
