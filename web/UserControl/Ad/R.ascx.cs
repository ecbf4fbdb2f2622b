/*
 * Loads the ads for category `_cid` on each page load. Their image, link, title, content, width
 * and height go into six parallel dictionaries keyed by 1-based position. The fields are public,
 * so code outside the class can read them after `Page_Load` runs.
 */
using System;
using System.Collections.Generic;
using LogicLayer.Model;

public partial class UserControl_Ad_R : System.Web.UI.UserControl
{
    #region 公共属性
    /// <summary>
    /// 横幅ID
    /// </summary>
    public int CID
    {
        get { return this._cid; }
        set { this._cid = value; }
    }
    /// <summary>
    /// 节点代码
    /// </summary>
    public string NodeCode
    {
        get { return this._nodecode; }
        set { this._nodecode = value; }
    }
    /// <summary>
    /// 广告显示数量
    /// </summary>
    public int ADShowCount
    {
        get { return this._showCount; }
        set { this._showCount = value; }
    }
    #endregion

    /// <summary>
    /// These backing fields are public, so they can be set directly as well as through the
    /// properties; `_cid` defaults to 2.
    /// </summary>
    public int _cid = 2;
    public string _nodecode = "";
    public int _showCount = 1;

    /// <summary>
    /// Ad `i` of the loaded list is stored under key `i + 1` in each of these dictionaries, so key
    /// 1 is the first ad.
    /// </summary>
    public Dictionary<int, string> images = new Dictionary<int, string>();
    public Dictionary<int, string> imageUrl = new Dictionary<int, string>();
    public Dictionary<int, string> imageTitle = new Dictionary<int, string>();
    public Dictionary<int, string> imageData = new Dictionary<int, string>();
    public Dictionary<int, string> imageWidth = new Dictionary<int, string>();
    public Dictionary<int, string> imageHeight = new Dictionary<int, string>();


    #region Page_Load
    protected void Page_Load(object sender, EventArgs e)
    {
        LoadFlashList();
    }
    #endregion

    #region LoadFlashList
    private void LoadFlashList()
    {
        // New dictionaries are made on each load, so `Add` cannot throw on a key left from an
        // earlier call.
        images = new Dictionary<int, string>();
        imageUrl = new Dictionary<int, string>();
        imageTitle = new Dictionary<int, string>();
        imageData = new Dictionary<int, string>();
        imageWidth = new Dictionary<int, string>();
        imageHeight = new Dictionary<int, string>();
        IList<EU_ADInfo> list = Global.GetAD(this._cid);
        // A null or empty list leaves all six dictionaries empty.
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string listid = Convert.ToString(list[i].ListID);
                string strListId = Common.Text.ShareUrl.IDEncryTo(listid);

                images.Add(i + 1, GetUrl(list[i].ImagePath));

                // A null Url is treated as an empty link.
                string url = (list[i].Url ?? "").Trim();
                // A link containing "http:" (any case) is replaced by `ADMiddle.aspx` with the
                // encoded list ID. Any other link is kept as it is.
                if (url.ToLower().Contains("http:"))
                {
                    url = string.Format("{0}ADMiddle.aspx?t={1}", Global.UrlRoot(), strListId);
                }
                imageUrl.Add(i + 1, url);
                // Null content becomes an empty string.
                imageData.Add(i + 1, list[i].Content ?? "");
                imageTitle.Add(i + 1, list[i].AdName);
                imageWidth.Add(i + 1, Convert.ToString(list[i].Width));
                imageHeight.Add(i + 1, Convert.ToString(list[i].Height));
            }
        }
    }
    #endregion

    #region GetUrl
    /// <summary>
    /// 获取通用地址
    /// </summary>
    /// <param name="url">路径</param>
    /// <returns>路径</returns>
    protected string GetUrl(string url)
    {
        // The root and the path are joined directly, with no separator added between them.
        return Global.UrlRoot() + url;
    }
    #endregion
}
