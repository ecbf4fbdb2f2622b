/*
 * Searches user profiles by keyword and renders the hits with matches highlighted. Page_Load keeps
 * the HTML-encoded "hotKeyword" in session. On first load it normalizes the term into session
 * "hotKeyword2", fills DataList3 with the top six users by BookCount and calls BindFlexPapers.
 * BindFlexPapers turns the terms into a LIKE filter on UsersInfoView and binds one pager page of
 * rows to rpAwards; the query button and pager rebind through it. DealDesc, DealTitle and
 * DealKeywords all read "hotKeyword2", so Page_Load must have set it before they run.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using System.Text;
using Wuqi.Webdiyer;
using System.Text.RegularExpressions;

public class SearchUser : System.Web.UI.Page
{
    /// <summary>
    /// Search term with single quotes removed and HTML-encoded. It is empty when absent, and a term
    /// of one character or less skips the search.
    /// </summary>
    protected string _keywords = string.Empty;
    protected string bt = "-1";
    protected string sortType = "online";
    protected string vt = "list";
    protected string title2 = string.Empty;
    protected int recordNum;//搜索记录
    protected int page = 1;
    protected System.Web.UI.HtmlControls.HtmlInputHidden hiddenType;
    protected System.Web.UI.WebControls.Label LabelrecordNum;
    protected System.Web.UI.WebControls.Label LabelDuration;
    protected System.Web.UI.WebControls.Repeater rpAwards;
    protected Wuqi.Webdiyer.AspNetPager AspNetPager1;
    protected System.Web.UI.WebControls.DataList DataList3;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["hotKeyword"] != null)
        {
            this._keywords = Server.HtmlEncode(Request["hotKeyword"].Trim().Replace("'", ""));
            Session["hotKeyword"] = this._keywords;
        }
        Session["IsPrivate"] = 1;
        if (!IsPostBack)
        {
            if (_keywords.Length > 1)
            {
                // Angle brackets are removed and ';', '；' and '，' become spaces before
                // Global.GetKeywords builds the keyword string that is later split into terms.
                String KeyWrodShow = Global.GetKeywords(_keywords.Trim().Replace(">", "").Replace("<", "").Replace(";", " ").Replace("；", " ").Replace("，", " "));


                // An empty GetKeywords result falls back to the raw term, so "hotKeyword2" is
                // always set on this path.
                if (KeyWrodShow == string.Empty)
                {
                    KeyWrodShow = _keywords;
                }
                Session["hotKeyword2"] = KeyWrodShow;
             

                // The side list shows the six flag-0 users with the highest BookCount, whatever
                // the term.
                String SqlStr = string.Format("select top 6 * from UsersInfoView where  flag = 0 order by BookCount desc");
                DataTable dt = HostControler.SQLPlus.ExecuteDataTable(CommandType.Text, new StringBuilder(SqlStr));
                DataList3.DataSource = dt;
                DataList3.DataBind();
            }
            BindFlexPapers();
        }
        this.Page.Title = _keywords;
    }

    /// <summary>
    /// Returns an excerpt of at most 150 characters with every term wrapped in a red span. If the
    /// keyword string is under two characters, it instead returns the first 100 characters plus
    /// "..." with no highlighting. Session "hotKeyword2" must be set, or ToString on null throws.
    /// </summary>
    public string DealDesc(string source)
    {

        String oneKeyword = Session["hotKeyword2"].ToString();
        oneKeyword = Regex.Replace(oneKeyword, "\\r\\n", "", RegexOptions.IgnoreCase);
        string realWords = oneKeyword.ToLower();
        // Spaces, ';', '；' and '，' all become commas, so the split gives one term per word; empty
        // terms are skipped later.
        oneKeyword = oneKeyword.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");
        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);
        if (realWords.Length < 2)
        {
            if (source.Length <= 100) return source;
            return source.Substring(0, 100) + "...";
        }
        string[] keys = (oneKeyword).Split(',');
        string result = source;
        // min ends as the smallest IndexOf over the terms. An absent term yields -1, so one
        // missing term drops min to -1 and the excerpt starts at 0.
        int min = int.MaxValue;
        foreach (var key in keys)
        {
            if (key == string.Empty) continue;
            var tempindex = result.ToLower().IndexOf(key);
            if (min > tempindex)
            {
                min = tempindex;
            }
        }
        // With no non-empty terms, MaxValue is mapped to -1, the same start-at-zero case.
        if (min == int.MaxValue) min = -1;
        if (result.Length > 150)
        {
            // A first hit past position 120 starts the window 110 characters before it. For 400
            // characters with min 200, this is Substring(90, 150). For 280 characters with min
            // 250, 150 would overrun, so it takes 280-250+110 = 140 characters to the end.
            if (min > 120)
            {
                result = result.Substring(min - 110, result.Length > 150 + min - 110 ? 150 : result.Length - min + 110);
            }
            else
            {
                result = result.Substring(0, 150);
            }
        }

        // Each term is applied to the output of the previous term.
        var temp1 = result;
        foreach (var key in keys)
        {
            if (key == string.Empty) continue;
            result = temp1;
            var tempresult = "";
            var tempa = "";
            var tempb = "";
            var tempc = "";

            // Only the text is lowercased for the search. tempb is cut from the original, so the
            // highlighted piece keeps its own casing.
            var index = result.ToLower().IndexOf(key);
            if (index == -1)
            {
                tempa = result;
            }
            else
            {
                if (index > 0)
                {
                    tempa += result.Substring(0, index);
                }
                tempb = result.Substring(index, key.Length);
                tempc = result.Substring(index + key.Length);
            }

            // tempa collects the output, tempb holds the current match and tempc the rest. Trace
            // "Abcabc" with "bc": tempa "A", tempc "abc"; the loop adds a span, finds "bc" at 1,
            // adds "a", adds a second span and ends with tempc empty.
            while (index > -1)
            {
                tempa += ("<span style='color:red'>" + tempb + "</span>");
                index = tempc.ToLower().IndexOf(key);
                if (index == -1)
                {
                    tempa += tempc;
                }
                else
                {
                    if (index > 0)
                    {
                        tempa += tempc.Substring(0, index);
                    }
                    tempb = tempc.Substring(index, key.Length);
                    tempc = tempc.Substring(index + key.Length);
                }
            }
            tempresult += tempa;
            temp1 = tempresult;
        }
        return temp1;
    }
    /// <summary>
    /// Highlights every term across the whole text, with no excerpt window. If the keyword string
    /// is under two characters, it returns at most 250 characters, adding "..." when it cuts. It
    /// has the same session precondition as DealDesc.
    /// </summary>
    public string DealTitle(string source)
    {

        String oneKeyword = Session["hotKeyword2"].ToString();

        oneKeyword = Regex.Replace(oneKeyword, "\\r\\n", "", RegexOptions.IgnoreCase);

        string realWords = oneKeyword.ToLower();

        oneKeyword = oneKeyword.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");
        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);
        if (realWords.Length < 2)
        {
            if (source.Length <= 250) return source;
            return source.Substring(0, 250) + "...";
        }
        var result = source;
        var temp1 = result;

        #region 关键字高亮

        string[] tempkeywords1 = (oneKeyword).Split(',');
        foreach (string tempkey in tempkeywords1)
        {
            if (tempkey == string.Empty) continue;
            result = temp1;
            var tempresult = "";
            var tempa = "";
            var tempb = "";
            var tempc = "";

            var index = result.ToLower().IndexOf(tempkey);
            if (index == -1)
            {
                tempa = result;
            }
            else
            {
                if (index > 0)
                {
                    tempa += result.Substring(0, index);
                }
                tempb = result.Substring(index, tempkey.Length);
                tempc = result.Substring(index + tempkey.Length);
            }

            while (index > -1)
            {
                tempa += ("<span style='color:red'>" + tempb + "</span>");
                index = tempc.ToLower().IndexOf(tempkey);
                if (index == -1)
                {
                    tempa += tempc;
                }
                else
                {
                    if (index > 0)
                    {
                        tempa += tempc.Substring(0, index);
                    }
                    tempb = tempc.Substring(index, tempkey.Length);
                    tempc = tempc.Substring(index + tempkey.Length);
                }
            }
            tempresult += tempa;
            temp1 = tempresult;

        }

        #endregion

        return temp1;
    }

    /// <summary>
    /// Splits source on spaces, ';', '；', '，' and ',' and turns each non-empty token into a link
    /// that searches that token, its text highlighted with the session terms. It has no
    /// short-keyword shortcut. For "a;b" it returns two links, each followed by two non-breaking
    /// spaces.
    /// </summary>
    public string DealKeywords(string source)
    {
        string oneKeyword = Session["hotKeyword2"].ToString();
        
        oneKeyword = Regex.Replace(oneKeyword, "\\r\\n", "", RegexOptions.IgnoreCase);
        string realWords = oneKeyword.ToLower();
        oneKeyword = oneKeyword.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");

        source = Regex.Replace(source, "\\r\\n", "", RegexOptions.IgnoreCase);

        source = source.Replace(">", "").Replace("<", "").Replace(" ", ",").Replace(";", ",").Replace("；", ",").Replace("，", ",");

        string[] tempsources = (source).Split(',');
        string result = "";

        foreach (string tempsource in tempsources)
        {
            if (tempsource == string.Empty) continue;
            string lastSource = tempsource;
            var temp1 = tempsource;
          
            #region 关键字高亮

            string[] tempkeywords1 = (oneKeyword).Split(',');
            foreach (string tempkey in tempkeywords1)
            {
                if (tempkey == string.Empty) continue;
                // Each term runs on the token as already highlighted by the previous term.
                temp1 = lastSource;
                var tempresult = "";
                var tempa = "";
                var tempb = "";
                var tempc = "";

                var index = temp1.ToLower().IndexOf(tempkey);
                if (index == -1)
                {
                    tempa = temp1;
                }
                else
                {
                    if (index > 0)
                    {
                        tempa += temp1.Substring(0, index);
                    }
                    tempb = temp1.Substring(index, tempkey.Length);
                    tempc = temp1.Substring(index + tempkey.Length);
                }

                while (index > -1)
                {
                    tempa += ("<span style='color:red'>" + tempb + "</span>");
                    index = tempc.ToLower().IndexOf(tempkey);
                    if (index == -1)
                    {
                        tempa += tempc;
                    }
                    else
                    {
                        if (index > 0)
                        {
                            tempa += tempc.Substring(0, index);
                        }
                        tempb = tempc.Substring(index, tempkey.Length);
                        tempc = tempc.Substring(index + tempkey.Length);
                    }
                }
                tempresult += tempa;
                lastSource = tempresult;

            }

            #endregion
           // The link target uses the plain token, URL-encoded and then attribute-encoded, while
           // the link text carries the highlighted markup.
           lastSource = "<a href='Search.aspx?p=0&hotKeyword=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(tempsource)) + "'>" + lastSource + "</a>&nbsp;&nbsp;";
           result += lastSource;
        }
        return result;
    }
    /// <summary>
    /// Binds one page of matching users and sets the count labels and pager total. It does nothing
    /// when the term has one character or less.
    /// </summary>
    protected void BindFlexPapers()
    {

        
        if (_keywords.Length > 1)
        {
            string qz = _keywords;
            // Uses the normalized "hotKeyword2" over the raw term whenever the session holds it.
            if (Session["hotKeyword2"] != null)
            {
                qz = Session["hotKeyword2"].ToString();
            }
            string orderBy = "ID";


            string sql = string.Format("where Flag = 0  ");


            string[] keywords = qz.Split(',');

            string orsql = "";
            for ( int k = 0 ; k < keywords.Length ; k++ )
            {
                var keyword = keywords[k];
                if (keyword == string.Empty) continue;

                if (orsql.Length > 0)
                {
                    orsql += "OR";
                }
                // Each term matches UserName, Name or Mark as a substring, with single quotes
                // stripped. Terms are OR-ed under "Flag = 0", so "ab,cd" gives Flag = 0 and (
                // (…'%ab%'…) OR (…'%cd%'…) ).
                orsql += string.Format("  (UserName like '%{0}%' or  Name like '%{0}%' or  Mark like '%{0}%')  ", keyword.Replace("'", ""));
            }

            if (orsql.Length > 0)
            {
                sql += " and ( " + orsql + " )";
            }

            // GetTableInfo fills count through ref with the total number of matching rows, which
            // sets the pager's page count. StartRecordIndex and PageSize pick the slice.
            int count = 0;
            DateTime dtNow = DateTime.Now;
            //去数据库里重取
                DataTable bookListTemp = LogicLayer.BLL.Message.GetTableInfo(sql, "UsersInfoView", orderBy, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref count);

            LabelDuration.Text = "用时:" + (DateTime.Now - dtNow).Milliseconds.ToString() + "ms";


            LabelrecordNum.Text = count.ToString();
            AspNetPager1.RecordCount = count;
            rpAwards.DataSource = bookListTemp;
            rpAwards.DataBind();
        }

    }
    //查询기button click
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Resets to page 1 so a new query starts at its first page.
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        // Rebinds using the pager's current StartRecordIndex.
        BindFlexPapers();

    }



    /// <summary>
    /// Encodes an id with Common.Text.Encrypt.Encode, then URL-encodes the result so it can go into
    /// a query string.
    /// </summary>
    protected string EncryptID(string ID)
    {
        string stringToEncrypt = System.Web.HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
        return stringToEncrypt;
    }

    #region AppPage autogen fixup
    /// <summary>
    /// Typed access to the request's profile and application objects, cast from Context.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::Global ApplicationInstance
    {
        get
        {
            return ((global::Global)(this.Context.ApplicationInstance));
        }
    }
    #endregion
}
