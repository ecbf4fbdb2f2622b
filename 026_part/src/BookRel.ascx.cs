/*
 * Renders a list of books as HTML into LiteralContent on the first request. BindFlexPapers chooses
 * its data from OrderType and BID. With a book ID and an OrderType other than 10, it runs a search
 * and tops the result up with the newest books in the same category. With OrderType 10, it loads
 * the newest books from all categories. Each book becomes an li item whose second line shows
 * either its creation time or a score image with a rating count, depending on Title, and the items
 * are then wrapped in container divs. The properties only wrap public fields that the hosting page
 * sets before load.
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
using LogicLayer.BLL;
using System.Collections.Generic;
using LogicLayer.Model;
using Common.Text;
using Common.DataOperation;
public partial class UserControl_BookRel : System.Web.UI.UserControl
{

    /// <summary>
    /// A value of -1 for category or book ID means it is not set, and BindFlexPapers compares _id
    /// against -1 to choose a branch. _total caps the rows returned by the search and by the
    /// OrderType 10 query.
    /// </summary>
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
    /// <summary>
    /// Encodes the ID with the project's Encrypt.Encode and URL-encodes the result so it can sit in
    /// a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string enCryID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return enCryID;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding runs only on the first request, not on postbacks.
        if (!IsPostBack)
        {
            BindFlexPapers();
        }
    }


/// <summary>
/// Hides the whole control when there are no keywords and no category but a book ID is set.
/// </summary>
protected void BindFlexPapers2()
{
  if((this._keyWords == string.Empty)&&(this._cid == -1)&&(this._id != -1)){
      this.Visible=false;
  }
}
    protected void BindFlexPapers()
    {
        int totalCount = 0;
        IList<FlexPaperInfo> flexList = null;
        ArrayList IDList = new ArrayList();
        // Branch choice, for example: OrderType 0 with BID 5 takes the search branch; OrderType 10
        // takes the newest-books branch whatever BID is; OrderType 0 with BID -1 matches neither,
        // so flexList stays null and the method returns without touching the literal.
        if (this._OrderType != 10 && this._id != -1)
        {
            // The search runs for the logged-in user's ID and passes the book ID as text, the
            // keywords, the category and _total among fixed literal arguments.
            flexList = FlexPaper.GetSearchFlexPapers(Global.LoginUser.ID, 1, (this._id).ToString(), string.Empty, this._keyWords, string.Empty, string.Empty, 50, -1, this._cid, -1, 0, 1, _total, out totalCount);

            // IDList records the IDs already listed so the top-up below adds no duplicates.
            foreach (FlexPaperInfo item in flexList)
            {
                IDList.Add(item.ID);
            }
            // The top-up threshold is a fixed 10, not _total. For example, 4 search hits plus the
            // 10 newest category books, 2 of which repeat, give 12 items.
            if (flexList.Count < 10)
            {
                {
                    {
                        int UserID = Global.LoginUser.ID;

                        string where = " Flag=0 and CID = '" + this._cid + "'";

                        // Selects the listed columns from Book for rows with Flag 0, status 1 or
                        // isonline 1, and the same category, newest ID first, returning at most 10
                        // rows.
                        var temp = BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("Book",
                         "ID,FileName,Title,AttachmentPath,VirtualRoot,TempFileName,PictrueUrl,Seconds,FileCount,createdate,ReadCount,DownloadCount",
                         10, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", where), " ID desc ");
                        foreach (var item in temp)
                        {
                            // ArrayList.Contains compares boxed values with Equals, so an ID
                            // already present is matched by value and skipped.
                            if (!IDList.Contains(item.ID))
                            {
                                IDList.Add(item.ID);
                                flexList.Add(item);
                            }
                        }
                    }
                }
            }

        }
        else if (this._OrderType == 10)
        {
            int UserID = Global.LoginUser.ID;

            string where = " Flag=0";
            // The newest books across all categories, at most _total rows, using the same Flag and
            // status filter.
            flexList = BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("Book",
                       "ID,FileName,Title,AttachmentPath,VirtualRoot,TempFileName,PictrueUrl,Seconds,createdate,FileCount,ReadCount,DownloadCount",
                       this._total, string.Format(" Flag=0   and (status = 1 or isonline=1) and {0} ", where), " ID desc ");
        }
        if (flexList == null)
        {
            return;
        }


        string content = string.Empty;



        for (int i = 0; flexList != null && i < flexList.Count; i++)
        {
            FlexPaperInfo flexPaper = flexList[i];
            string bookinfo = "";
            // For the "最新资源" title, the second line is the creation time as yyyy-MM-dd HH:mm:ss.
            // For any other title, it is the score image, two non-breaking spaces, then the rating
            // count followed by "人评".
            if (this._title == "最新资源")
            {
                bookinfo = flexPaper.CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                bookinfo = Global.GetScoreImage(flexPaper.BookScore) + "&nbsp;&nbsp;" + flexPaper.ScoreCount.ToString() + "人评";
            }

            // The link {0} is p-ID.html under the site root, {4} is the file-format CSS class, {5}
            // is the attribute-encoded title used for title and alt, {6} is the HTML-encoded title
            // used as link text, and {7} is the second line. Argument {2} is built from
            // VirtualRoot, or from flexpaper/FileRoot/ under the root when VirtualRoot is null,
            // followed by TempFileName, a slash and PictrueUrl.
            content += string.Format(@" <li>
                    <dl>
                        <dt><span class=""{4}"" style=""padding-top: 0px;
                                margin-top: 2px; width: 20px; height: 18px;"">
                                <img style=""clear: both"" src=""Images/s.gif"" align=""absmiddle"" width=""20"" height=""18""
                                    alt=""{5}"" border=""0"" /></span></dt>
                        <dd style=""float: left; line-height: 20px;"">
                            <a title=""{5}""   href=""{0}"" target=""_self"">
                                        {6}</a><br /> 
                                {7}<br />
                                <img src=""images/s.gif"" width=""100%"" height=""10"" alt=""{5}"" /> </dd></dl> 
                </li>
                    ", Global.UrlRoot() + "p-" + flexPaper.ID.ToString() + ".html", Global.UrlRoot(), (flexPaper.VirtualRoot == null ? Global.UrlRoot() + "flexpaper/FileRoot/" : flexPaper.VirtualRoot) + flexPaper.TempFileName + "/" + flexPaper.PictrueUrl, flexPaper.FileCount, Global.GetFileFormatCss2(flexPaper.FileName, flexPaper.AttachmentPath), HttpUtility.HtmlAttributeEncode(flexPaper.Title), HttpUtility.HtmlEncode(flexPaper.Title), bookinfo);
        }
        // For titles other than "最新资源", the items are wrapped only when a book ID is set and there
        // is content. For "最新资源", any content is wrapped, and the ul gets height:auto.
        if (_title != "最新资源")
        {
          if(_id!=-1)
            if (content != string.Empty)
            {
                content = "<div class=\"p-content clear\" style=\"float: none\"> \r\n" +
                    "            <div id=\"colRecomove3\" class=\"colReco-move\" style=\"float: none\">\r\n" +
                    "                <div class=\"colReco-box\" style=\"float: none\">\r\n" +
                    "                    <ul class=\"b-content2 clear\" >" + content + "</ul> </div></div></div>";
            }
        }
        else if (_title == "最新资源")
        {
            if (content != string.Empty)
            {
                content = "<div class=\"p-content clear\" style=\"float: none\"> \r\n" +
                    "            <div id=\"colRecomove3\" class=\"colReco-move\" style=\"float: none\">\r\n" +
                    "                <div class=\"colReco-box\" style=\"float: none\">\r\n" +
                    "                    <ul class=\"b-content2 clear\" style=\"height:auto;\" >" + content + "</ul> </div></div></div>";
            }
        }
        {
            // The literal always receives content, so an empty result sets it to an empty string.
            this.LiteralContent.Text = content;
        }
    }
        /// <summary>
        /// Reports elapsed time in its largest nonzero unit. For example, 26 hours ago gives Days
        /// 1, so "1天前"; 90 minutes ago gives Hours 1, so "1小时前". A zero or future time falls
        /// through to "1秒钟". The date must be non-null and parse as a DateTime under the current
        /// culture, or the call throws.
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
            dateString = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {
            dateString = string.Format("1秒钟", ts.Days);
        }
        return dateString;
    }

}
