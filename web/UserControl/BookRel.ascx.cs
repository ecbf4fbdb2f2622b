/*
 * Builds an HTML list of related books and writes it into LiteralContent on the first,
 * non-postback load. Host pages set it up through the public properties, whose backing fields hold
 * -1 for an unset book or category ID. BindFlexPapers picks its data source from OrderType and
 * BID. It either runs a search seeded with the book ID and keywords, topped up from the same
 * category when the search returns fewer than ten rows, or, when OrderType is 10, lists the newest
 * online books. Title switches each row's second line between the creation time and a score
 * summary.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.Profile;
using System.Web.UI;

using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections;

using LogicLayer.BLL;
using LogicLayer.Model;

using Common.Text;

using HostControler;

public partial class UserControl_BookRel : System.Web.UI.UserControl
{
    /// <summary>
    /// When 10, BindFlexPapers lists the newest books and ignores BID, CID and KeyWords; any other
    /// value needs BID set to produce output.
    /// </summary>
    public int _OrderType;
    public int _count;
    public int _cvid;
    /// <summary>
    /// -1 marks CID and BID as unset; when BID stays -1 and OrderType is not 10, nothing is
    /// rendered.
    /// </summary>
    public int _cid = -1;
    public int _id = -1;
    /// <summary>
    /// Row count passed to the search and to the newest-books query; the category top-up stays
    /// capped at ten regardless.
    /// </summary>
    public int _total = 10;
    public string _title = string.Empty;
    public string _nodecode = string.Empty;
    public string _keyWords = string.Empty;
    public int CVID
    {
        set { _cvid = value; }
        get { return _cvid; }
    }
    public int CID
    {
        set { _cid = value; }
        get { return _cid; }
    }
    public string NodeCode
    {
        set { _nodecode = value; }
        get { return _nodecode; }
    }
    public int BID
    {
        set { _id = value; }
        get { return _id; }
    }
    public int Total
    {
        set { _total = value; }
        get { return _total; }
    }
    public int OrderType
    {
        set { _OrderType = value; }
        get { return _OrderType; }
    }
    public string Title
    {
        set { _title = value; }
        get { return _title; }
    }
    public string KeyWords
    {
        set { _keyWords = value; }
        get { return _keyWords; }
    }

    /// <summary>
    /// Encodes the ID with Common.Text.Encrypt, then URL-encodes the result so it can sit in a
    /// query string without further escaping.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string str = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return str;



    }



    protected void Page_Load(object sender, EventArgs e)
    {
        // Binding runs only on the initial request; postbacks do not query again.
        if (!this.IsPostBack)
        {
            BindFlexPapers();

        }
    }

    /// <summary>
    /// Hides the whole control when a book ID is set but neither keywords nor a category are.
    /// </summary>
    protected void BindFlexPapers2()
    {
        if (_keyWords == string.Empty && _cid == -1 && _id != -1)
        {
            this.Visible = false;
        }
    }
    protected void BindFlexPapers()
    {
        int PageCount = 0;
        IList<FlexPaperInfo> _lstIFlexPaperInfo = null;
        ArrayList lst = new ArrayList();

        // With OrderType not 10 and BID still -1, neither branch runs, the list stays null and the
        // method returns before touching LiteralContent.
        if (_OrderType != 10 && _id!=-1)
        {
           
            _lstIFlexPaperInfo = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers(Global.LoginUser.ID, 1, _id.ToString(), string.Empty, _keyWords, string.Empty, string.Empty, 50, -1, _cid, -1, 0
            , 1, _total, out PageCount);

            foreach (var item in _lstIFlexPaperInfo)
            {
                lst.Add(item.ID);
            }
            // Fewer than ten search hits triggers a top-up with up to ten newest online books in
            // the same CID, skipping IDs already in lst. For example, 7 hits plus 10 top-up rows,
            // 3 of them repeats, gives 14 rows. The rows are appended to the list the search
            // returned.
            if (_lstIFlexPaperInfo.Count < 10)
            {
                int userID = Global.LoginUser.ID;

                string swhere = " Flag=0" + " and CID = '" + _cid + "'";


                IList<FlexPaperInfo> _lstIFlexPaperInfo2 = BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("Book", "ID,FileName,Title,AttachmentPath,VirtualRoot,TempFileName,PictrueUrl,Seconds,FileCount,createdate,ReadCount,DownloadCount",
                   10, string.Format(@" Flag=0   and (status = 1 or isonline=1) and {0} ", swhere), " ID desc ");
                foreach (var item in _lstIFlexPaperInfo2)
                {
                    if (!lst.Contains(item.ID))
                    {
                        lst.Add(item.ID);
                        _lstIFlexPaperInfo.Add(item);
                    }
                }


            }
            

        }
        else if (_OrderType == 10)
        {
            int userID = Global.LoginUser.ID;
            string swhere = " Flag=0";


            // Newest-first online books with no category or keyword filter, limited to Total rows.
            _lstIFlexPaperInfo = BaseDalControl.GetTopListByCondition_GetColomlist<FlexPaperInfo>("Book", "ID,FileName,Title,AttachmentPath,VirtualRoot,TempFileName,PictrueUrl,Seconds,createdate,FileCount,ReadCount,DownloadCount",
                  _total, string.Format(@" Flag=0   and (status = 1 or isonline=1) and {0} ", swhere), " ID desc ");
        }

        if (_lstIFlexPaperInfo == null)
        {
            return;
        }


        string strHtml = string.Empty;


        for (int i = 0; i < _lstIFlexPaperInfo.Count; i++)
        {
            var entity = _lstIFlexPaperInfo[ i ];
            string time = "";
            // The 最新资源 title shows the creation timestamp; any other title shows the score image
            // followed by the rating count.
            if (_title == "最新资源")
            {
                time = entity.CreateDate.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                time = Global.GetScoreImage(entity.BookScore) + "&nbsp;&nbsp;" + entity.ScoreCount + "人评";
            }
            // Placeholder 0 is the p-{ID}.html link, 4 the file-format CSS class, 5 and 6 the
            // HTML-encoded title for alt and link text, and 7 the time or score line, inserted
            // unencoded so the score image markup renders.
            strHtml += String.Format(@" <li>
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
                    ",
                                           Global.UrlRoot() + "p-" + entity.ID + ".html",
                                           Global.UrlRoot(),

                                            (entity.VirtualRoot == null ? Global.UrlRoot() + "flexpaper/FileRoot/" : entity.VirtualRoot) + entity.TempFileName + "/" + entity.PictrueUrl,
                                          entity.FileCount,
                                            Global.GetFileFormatCss2(entity.FileName, entity.AttachmentPath),
                                            HttpUtility.HtmlEncode(entity.Title),
                                            HttpUtility.HtmlEncode(entity.Title),
                                            time);

        }


            // The rows are wrapped only when at least one was built, so an empty result leaves
            // LiteralContent blank; the two wrappers differ only by height:auto on the ul.
            if ( _title != "最新资源")
            {
               if ( strHtml != string.Empty)
               {
                  strHtml = "<div class=\"p-content clear\" style=\"float: none\"> \r\n            " +
                                  "<div id=\"colRecomove3\" class=\"colReco-move\" style=\"float: none\">\r\n                " +
                                        "<div class=\"colReco-box\" style=\"float: none\">\r\n                    " +
                                            "<ul class=\"b-content2 clear\" >" + strHtml + "</ul> </div></div></div>";
               }
            }
            else
            {
               if ( strHtml != string.Empty)
               {
                  strHtml = "<div class=\"p-content clear\" style=\"float: none\"> \r\n            " +
                                  "<div id=\"colRecomove3\" class=\"colReco-move\" style=\"float: none\">\r\n                " +
                                        "<div class=\"colReco-box\" style=\"float: none\">\r\n                    " +
                                            "<ul class=\"b-content2 clear\" style=\"height:auto;\" >" + strHtml + "</ul> </div></div></div>";
               }
            }

        this.LiteralContent.Text = strHtml;
    }


    /// <summary>
    /// Picks the largest non-zero unit of elapsed time: a date 90 minutes old gives Days 0 and
    /// Hours 1, so the hours form with 1. The value's string form must parse with DateTime.Parse,
    /// which throws FormatException otherwise.
    /// </summary>
    protected string GetDateString(object date)
    {
        string r = "1天前";
        TimeSpan ts = DateTime.Now - DateTime.Parse(date.ToString());
        if (ts.Days > 0)
        {
            r = string.Format("{0}天前", ts.Days);
        }
        else if (ts.Hours > 0)
        {
            r = string.Format("{0}小时前", ts.Hours);
        }
        else if (ts.Minutes > 0)
        {
            r = string.Format("{0}分钟前", ts.Minutes);
        }
        else if (ts.Seconds > 0)
        {
            r = string.Format("{0}秒钟前", ts.Seconds);
        }
        else
        {

            r = string.Format("1秒钟", ts.Days);
        }



        return r;
    }


    /// <summary>
    /// Hides the base members with typed casts, which throw InvalidCastException if the profile or
    /// application instance is of another type.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    protected new Global ApplicationInstance
    {
        get { return (Global)Context.ApplicationInstance; }
    }
}
