/*
 * Reads search parameters from the request, cleans the text values and parses the numeric ones,
 * and stores some of them in session. On the first load it expands the keyword through
 * Global.GetKeywords and stores the combined list in Session["hotKeyword2"]. The three Deal
 * methods read that list to wrap each keyword hit in a red span inside result descriptions, titles
 * and tag lists. BindFlexPapers turns the filters into a condition string and fetches one pager
 * window of results from one of two search methods, chosen by Global.WebSite_SearchType. The query
 * button and the pager both call BindFlexPapers again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using LogicLayer.BLL;
using System.Collections;
using LogicLayer.Model.Enum;
using System.Web.UI.WebControls.WebParts;
using LogicLayer.Model;
using HostControler;
using Common.Text;
using System.Text.RegularExpressions;
public partial class Search : System.Web.UI.Page
{
    /// <summary>
    /// Cleaned search text. Keyword expansion and BindFlexPapers only do their work when it is
    /// longer than one character.
    /// </summary>
    protected string _keywords = string.Empty;
    /// <summary>
    /// Category code from the request. -1 means no file type filter, and codes 1 to 10 are mapped
    /// to database fileType values in BindFlexPapers.
    /// </summary>
    protected int _filetype = -1;
    protected string bt = "-1";
    protected string sortType = "online";
    /// <summary>
    /// Display mode. The value "view" switches the pager to 20 rows per page.
    /// </summary>
    protected string vt = "list";
    protected string title2 = string.Empty;
    /// <summary>
    /// Score type filter and date range code. -1 leaves each filter out, and _d values 0 to 3 pick
    /// a window of 3 days, 7 days, one month or one year.
    /// </summary>
    protected int _u = -1, _d = -1;
    /// <summary>
    /// Topic code prefix. Empty means no topic filter.
    /// </summary>
    protected string _t = "";
    /// <summary>
    /// Scope value passed to both search methods. The value 5 sends the request on to
    /// Searchuser.aspx instead.
    /// </summary>
    protected int _private = 0;
    protected int recordNum;
    protected int page = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // Single quotes are removed and the text goes through SqlNoHtml before HTML encoding, so
        // the stored keyword is the cleaned form, not the raw query value.
        if (Request["hotKeyword"] != null)
        {
             _keywords = Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(Request["hotKeyword"].Trim().Replace("'", "")));
             Session["hotKeyword"] = _keywords;
        }
        // A numeric parameter that fails to parse is ignored by the empty catch, and the field
        // keeps its default of -1 or 0.
        if (Request["u"] != null)
        {
            try
            {
                _u = int.Parse(Request["u"].Trim());
            }
            catch { }
        }
        if (Request["d"] != null)
        {
            try
            {
                _d = int.Parse(Request["d"].Trim());
            }
            catch { }
        }
        if (Request["t"] != null)
        {
            try
            {
                _t = Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(Request["t"].Trim().Replace("'", "")));
            }
            catch { }
        }
        if (Request["vt"] != null)
        {
            try
            {
                vt = Server.HtmlEncode(Common.Text.Tools.SqlNoHtml(Request["vt"].Trim().Replace("'", "")));
            }
            catch { }
        }
        if (Request["fileType"] != null)
        {
            try
            {
                _filetype = int.Parse(Request["fileType"].Trim());
            }
            catch { }
        }
        if (Request["p"] != null)
        {
            try
            {
                _private = int.Parse(Request["p"].Trim());
            }
            catch { }
        }

        // Type and scope are written to session on every request, including postbacks, even when
        // the query string did not supply them.
        Session["hotfileType"] = _filetype;
        Session["IsPrivate"] = _private;
        if (_private == 5)//检索机构
        {
            // Response.Redirect with one argument ends the response, so none of the code below
            // runs for this scope.
            Response.Redirect("Searchuser.aspx?hotKeyword=" + _keywords);

        }
        if (vt == "view")
        {
            AspNetPager1.PageSize = 20;
        }

        // Keyword expansion and the first binding happen only on the initial request. Postbacks
        // rebind through btnQuery_Click or AspNetPager1_PageChanged.
        if (!IsPostBack)
        {
            if (_keywords.Length > 1)
            {
                // Angle brackets are stripped, and semicolons and full-width commas or semicolons
                // become spaces before expansion. A keyword K with expansion E is stored as "K,E",
                // and an empty expansion leaves just K.
                string SearchWordTemp = Global.GetKeywords(_keywords.Trim().Replace(">", "").Replace("<", "").Replace(";", " ").Replace("；", " ").Replace("，", " "));
                if (SearchWordTemp == string.Empty)
                {
                    SearchWordTemp = _keywords;
                }
                else
                {
                    SearchWordTemp = _keywords + "," + SearchWordTemp;
                }

                Session["hotKeyword2"] = SearchWordTemp;
            }
            BindFlexPapers();
        }
        this.Page.Title = _keywords;
    }
    /// <summary>
    /// Builds a description snippet of up to 150 characters around the keywords and wraps each
    /// case-insensitive hit in a red span. Keywords come from Session["hotKeyword2"], split on
    /// commas, spaces and semicolons. If that string is shorter than two characters, the source is
    /// cut at 100 characters and "..." is added instead.
    /// </summary>
    public string DealDesc(string source)
    {
        string strKeyWords = Session["hotKeyword2"].ToString();

        strKeyWords = Regex.Replace(strKeyWords, "\\r\\n", "", RegexOptions.IgnoreCase);

        string strKeyWordsLower = strKeyWords.ToLower();
        strKeyWords = strKeyWords.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");
        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);
        if (strKeyWordsLower.Length < 2)
        {
            if (source.Length > 100)
            {
                return source.Substring(0, 100) + "...";
            }

            return source;
        }

        string[] strArrKeyWords = (strKeyWords).Split(',');
        string strTemp = source;
        // min tracks the smallest IndexOf result. A keyword that does not occur returns -1, so any
        // missing keyword drives min to -1, and min is a real position only when every keyword is
        // found.
        int min = int.MaxValue;
        //关键字未找到索引时设置为－1，不能设置为0，这样关键字排列过后的标题不能按排序要求显示100个字符
        //在简介中取所有关键字中的最前面一个关键字
        foreach (string word in strArrKeyWords)
        {
            if (word == string.Empty) continue;
            int iTemp = strTemp.ToLower().IndexOf(word.ToLower());

            if (min > iTemp)
            {
                min = iTemp;
            }
        }
        // min is still int.MaxValue only when every keyword entry was empty.
        if (min == int.MaxValue)
        {
            min = -1;
        }

        // Sources of 150 characters or fewer are kept whole. No ellipsis is added to a cut
        // snippet.
        if (strTemp.Length > 150)  //简介切出150个字符
        {
            // Example: length 400 and min 200 give a start of 90 and, since 400 > 240, a length of
            // 150, so the first hit sits 110 characters into the window. Near the end of the
            // source, the window shrinks to the remaining characters.
            if (min > 120)
            {
                strTemp = strTemp.Substring(min - 110,strTemp.Length > (150 + min - 110) ? 150 : strTemp.Length - min + 110);
            }
            //关键字离后边字符较远，从第一个字符开始查起
            else
            {
                strTemp = strTemp.Substring(0, 150);
            }
        }

        int index;
        string strNewSource, strArray, strLeft, strRight, strNewSource2;
        string strTempNew = strTemp;
        // Each keyword pass works on the output of the previous pass, so later keywords are
        // searched in text that already holds span tags from earlier ones.
        foreach (string word in strArrKeyWords)
        {
            if (word == string.Empty) continue;
            strTemp = strTempNew;

            strNewSource2 = "";
            strLeft = "";
            strRight = "";
            strArray = "";
            index = strTemp.ToLower().IndexOf(word.ToLower());
            // A keyword that does not occur leaves strTempNew unchanged, and the loop moves on to
            // the next keyword.
            if (index == -1)
            {
                strLeft = strTemp;
                continue;
            }
            if (index > 0)
            {
                strLeft = strLeft + strTemp.Substring(0, index);
            }
            // strRight takes the matched text from the source, so the original casing is kept
            // inside the span. strArray holds the text after the hit.
            strRight = strTemp.Substring(index, word.Length);
            strArray = strTemp.Substring(index + word.Length);

            // Consumes strArray hit by hit, appending the text before each hit and then the
            // wrapped hit, and finally the remaining tail once no more hits are found. Example:
            // "Data and data" with keyword "data" becomes both words wrapped, with " and " kept
            // between them.
            while (index > -1)
            {
                strLeft = strLeft + "<span style='color:red'>" + strRight + "</span>";
                index = strArray.ToLower().IndexOf(word.ToLower());
                if (index == -1)
                {
                    strLeft += strArray;
                }
                else
                {
                    if (index > 0)
                    {
                        strLeft = strLeft + strArray.Substring(0, index);
                    }
                    strRight = strArray.Substring(index, word.Length);
                    strArray = strArray.Substring(index + word.Length);
                }
            }
            strNewSource2 += strLeft;


            strTempNew = strNewSource2;
        }


        return strTempNew;


    }

    /// <summary>
    /// Highlights keywords in a title the same way as DealDesc, but over the whole title with no
    /// window. With fewer than two keyword characters, it only truncates at 250 characters and adds
    /// "...".
    /// </summary>
    public string DealTitle(string source)
    {
        string strKeyWords = Session["hotKeyword2"].ToString();

        strKeyWords = Regex.Replace(strKeyWords, "\\r\\n", "", RegexOptions.IgnoreCase);

        string strKeyWordsLower = strKeyWords.ToLower();
        strKeyWords = strKeyWords.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");
        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);
        if (strKeyWordsLower.Length < 2)
        {
            if (source.Length > 250)
            {
                return source.Substring(0, 250) + "...";
            }

            return source;
        }




        string strSource = source;
        string strKeyWords2 = strKeyWords;
       
      
        string strNewSource = strSource;
        string strLeft, strRight, strNewSource2, strArray;
        int index;
        // The trailing comma only adds an empty entry, which the loop skips.
        string[] strArrKeyWords = (strKeyWords2 + ",").Split(',');
        foreach (string word in strArrKeyWords)
        {
            if (word == string.Empty) continue;
            strSource = strNewSource;

            strNewSource2 = "";
            strLeft = "";
            strRight = "";
            strArray = "";
            index = strSource.ToLower().IndexOf(word.ToLower());
            if (index == -1)
            {
                strLeft = strSource;
                continue;
            }
            if (index > 0)
            {
                strLeft = strLeft + strSource.Substring(0, index);
            }
            strRight = strSource.Substring(index, word.Length);
            strArray = strSource.Substring(index + word.Length);

            while (index > -1)
            {
                strLeft = strLeft + "<span style='color:red'>" + strRight + "</span>";
                index = strArray.ToLower().IndexOf(word.ToLower());
                if (index == -1)
                {
                    strLeft += strArray;
                }
                else
                {
                    if (index > 0)
                    {
                        strLeft = strLeft + strArray.Substring(0, index);
                    }
                    strRight = strArray.Substring(index, word.Length);
                    strArray = strArray.Substring(index + word.Length);
                }

            }
            strNewSource2 += strLeft;
            strNewSource = strNewSource2;
        }
        return strNewSource;

    }
    /// <summary>
    /// Turns a tag list into links. The source is split into tags on the same separators as the
    /// keywords, and each tag gets its keyword hits wrapped in red spans. Each tag then becomes a
    /// link that searches for it with p=0, followed by two non-breaking spaces. There is no
    /// short-keyword shortcut here, and an empty source returns an empty string.
    /// </summary>
    public string DealKeywords(string source)
    {
        string strKeyWords = Session["hotKeyword2"].ToString();

        strKeyWords = Regex.Replace(strKeyWords, "\\r\\n", "", RegexOptions.IgnoreCase);

        string strKeyWordsLower = strKeyWords.ToLower();
        strKeyWords = strKeyWords.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");
        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);
        source = source.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");





        string[] strArrSource = source.Split(',');
        string strNewSource3 = "";
        foreach (string word in strArrSource)
        {
            if (word == string.Empty) continue;

            string strSource = word;
            string strNewSource = word;

            // Each keyword pass runs on the previous pass's output for the same tag, as in
            // DealTitle.
            string[] strArrKeyWords = (strKeyWords + ",").Split(',');
            string strLeft, strRight, strNewSource2, strArray;
            int index;
            foreach (string keyword in strArrKeyWords)
            {
                if (keyword == string.Empty) continue;
                strSource = strNewSource;
                strNewSource2 = "";
                strLeft = "";
                strRight = "";
                strArray = "";
                index = strSource.ToLower().IndexOf(keyword.ToLower());
                if (index == -1)
                {
                    strLeft = strSource;
                    continue;
                }
                if (index > 0)
                {
                    strLeft = strLeft + strSource.Substring(0, index);
                }
                strRight = strSource.Substring(index, keyword.Length);
                strArray = strSource.Substring(index + keyword.Length);

                while (index > -1)
                {
                    strLeft = strLeft + "<span style='color:red'>" + strRight + "</span>";
                    index = strArray.ToLower().IndexOf(keyword.ToLower());
                    if (index == -1)
                    {
                        strLeft += strArray;
                    }
                    else
                    {
                        if (index > 0)
                        {
                            strLeft = strLeft + strArray.Substring(0, index);
                        }
                        strRight = strArray.Substring(index, keyword.Length);
                        strArray = strArray.Substring(index + keyword.Length);
                    }
                }
                strNewSource2 += strLeft;
                strNewSource = strNewSource2;
            }

            // The href uses the plain tag, while the link text carries the highlighted markup.
            strNewSource = string.Format("<a href='Search.aspx?p=0&hotKeyword={0}'>{1}</a>&nbsp;&nbsp;", word, strNewSource);

            strNewSource3 += strNewSource;
        }

        return strNewSource3;

    }

    /// <summary>
    /// Does nothing unless the keyword is longer than one character. Builds an SQL condition
    /// fragment from the filter fields and runs one of two search methods for the pager's current
    /// window. It then binds the rows to rpFlexPaper and shows the elapsed time.
    /// </summary>
    protected void BindFlexPapers()
    {
        if (_keywords.Length > 1)
        {
            string strKeyWords = _keywords;
            // When the site search type is not "0" and an expanded keyword list exists, the
            // expanded list replaces the plain keyword.
            if(Global.WebSite_SearchType() != "0" && Session["hotKeyword2"] != null)
            {
              //权值检索
                strKeyWords = Session["hotKeyword2"].ToString();
            }
            int totalCount = 0;
            List<BookGroupInfo> bookGroupInfos = new List<BookGroupInfo>();

            string OrderString = string.Format("ID desc");
            DateTime start = DateTime.Now;
            string SearchString = string.Empty;
            // Every query is limited to rows with Status 1 or isonline 1, and the other filters
            // are appended after it.
            SearchString += " and (Status = 1 or isonline = 1) ";
            //日期默认条件
            if (_d == 0)
            {
                // Lower bounds are formatted as a date only, so they start at midnight of that
                // day. The upper bound is the current time to the second.
                SearchString += " and (CreateDate > '" + DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd") + "' and CreateDate < '" + DateTime.Now.AddDays(0).ToString("yyyy-MM-dd HH:mm:ss") + "')";
            }
            if (_d == 1)
            {
                SearchString += " and (CreateDate > '" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + "' and CreateDate < '" + DateTime.Now.AddDays(0).ToString("yyyy-MM-dd HH:mm:ss") + "')";
            }
            if (_d == 2)//一月
            {
                SearchString += " and (CreateDate > '" + DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd") + "' and CreateDate < '" + DateTime.Now.AddDays(0).ToString("yyyy-MM-dd HH:mm:ss") + "')";
            }
            if (_d == 3)//一年
            {
                SearchString += " and (CreateDate > '" + DateTime.Now.AddYears(-1).ToString("yyyy-MM-dd") + "' and CreateDate < '" + DateTime.Now.AddDays(0).ToString("yyyy-MM-dd HH:mm:ss") + "')";
            }

            if (_t != "")
            {
                SearchString += " and nodecode like '" + _t + "%'";   //查询专题
            }
            if (_u != -1)
            {
                SearchString += " and DownScoreType = '" + _u + "'";
            }
            // Maps the page's category codes to database fileType values; for example, 2 filters
            // on fileType 3 and 4 on 8. Codes outside 1 to 10 are passed through unchanged.
            if (_filetype != -1)
            {
                if (_filetype == 2)
                {
                    SearchString += "and  fileType=3";   //期刊对应数据库中论文
                }
                else if (_filetype == 1)
                {
                    SearchString += "and  fileType =1";

                }
                else if (_filetype == 3)
                {
                    SearchString += "and  fileType = 10";     //考试对应数据库中的试卷
                }
                else if (_filetype == 4)
                {
                    SearchString += "and  fileType = 8";  //课件对应的是数据库中的ppt
                }
                else if (_filetype == 5)
                {
                    SearchString += "and  fileType = 6";  //法规对应数据库中的法律法规
                }
                else if (_filetype == 6)
                {
                    SearchString += "and  fileType = 7";  //教案
                }
                else if (_filetype == 7)
                {
                    SearchString += "and  fileType = 2";    //报纸对应数据库中的报喜
                }
                else if (_filetype == 8)
                {
                    SearchString += "and  fileType = 5";//视频对应数据库中的音视频
                }
                else if (_filetype == 9)
                {
                    SearchString += "and  fileType = 4";//标准对应数据库中的公文文件
                }
                else if (_filetype == 10)
                {
                    SearchString += "and  fileType = 12";//其他
                }
                else
                {
                    SearchString += "and  fileType = " + _filetype;
                }
            }
            IList<FlexPaperInfo> flexpaper = new List<FlexPaperInfo>();
            // Search type "2" uses the full-text method, which returns a DataTable. Other values
            // use GetSearchFlexPapers3, which returns a list. Both receive the scope, the current
            // user's ID, the order, the condition fragment, the keywords, and the pager's start
            // index and page size.
            if (Global.WebSite_SearchType() == "2")
            {
                DataTable dt = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers_FullS(_private, Global.LoginUser.ID, OrderString, SearchString, string.Empty, string.Empty, strKeyWords, string.Empty, string.Empty, 50, -1, -1, -1, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out totalCount);
                // The total is written to the pager only for the first window. Later pages keep
                // the count set then.
                if (AspNetPager1.StartRecordIndex == 1)
                    AspNetPager1.RecordCount = totalCount;
                rpFlexPaper.DataSource = dt;
                rpFlexPaper.DataBind();
                // Milliseconds is only the millisecond part of the elapsed span, so 1,250 ms shows
                // as 250ms. This branch measures after binding, while the other branch measures
                // before.
                LabelDuration.Text = (DateTime.Now - start).Milliseconds.ToString() + "ms";
            }
            else
            {
                flexpaper = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers3(_private, Global.LoginUser.ID, OrderString, SearchString, string.Empty, string.Empty, strKeyWords, string.Empty, string.Empty, 50, -1, -1, -1, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out totalCount);
                LabelDuration.Text = (DateTime.Now - start).Milliseconds.ToString() + "ms";
                if (AspNetPager1.StartRecordIndex == 1)
                    AspNetPager1.RecordCount = totalCount;
                rpFlexPaper.DataSource = flexpaper;
                rpFlexPaper.DataBind();
            }
        }
    }
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query starts again at page 1 before rebinding.
        AspNetPager1.CurrentPageIndex = 1;
        this.BindFlexPapers();
    }
    /// <summary>
    /// 再次请求分页控件触发
    /// </summary>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Rebinds using the pager's StartRecordIndex and PageSize for the page being shown.
        BindFlexPapers();
    }
    /// <summary>
    /// Encodes an ID with Common.Text.Encrypt.Encode and URL-encodes the result so it can be placed
    /// in a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string newID = HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return newID;
    }
}
