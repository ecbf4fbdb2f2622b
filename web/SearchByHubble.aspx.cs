/*
 * Runs a document search and records how often each keyword is searched. A POST with "hk" and "kw"
 * returns up to ten keyword suggestions as table cells and ends the response. Otherwise the query
 * string sets the keyword, file type and private flag, and these are kept in fields and the
 * session. On the first load the keyword's search count is updated and BindFlexPapers runs, and
 * the sort, query, pager and radio-list events run it again. DealDesc, DealTitle and DealKeywords
 * read the keyword back from Session["hotKeyword"] to wrap matches in a red span, so they depend
 * on Page_Load having stored it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;
using HostControler;
using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;

public partial class SearchByHubble : System.Web.UI.Page
{
    /// <summary>
    /// 搜索关键字
    /// </summary>
    protected string _keywords = string.Empty;
    /// <summary>
    /// Stays -1 when fileType is missing or not an integer; passed unchanged to DocIndex.Search.
    /// </summary>
    protected int _filetype = -1;
    protected string bt = "-1";
    protected string sortType = "online";
    protected string vt = "list";
    //搜索私库
    protected int _private = 0;
    protected int recordNum;
    protected string sql;
    protected string sql2;
    private int type = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
     
        //搜索热词
        if (Request.HttpMethod == "POST" && Request["hk"] != null && Request["kw"] !=null)
        {
            
            // Only "hk" is searched for; "kw" is only checked for presence.
            string kw = Server.HtmlEncode(Request["hk"].Trim());
            string str = string.Empty;
            if (Global.IsUseHubbleSearchKeyWords())
            {
                
                // This local hides the recordNum field, so the suggestion search never changes the
                // page's record count.
                int recordNum = 1;
                long ElapsedMilliseconds = 0;
                string _filePath = "";
                sql2 = "";
                // Asks for page 1 with a page size of 10, so at most ten suggestions come back.
                var listkw = DocIndexKw.SearchKeyWords(_filePath, DropDownListSearchType.SelectedValue, kw, 10, 1,
                                                DropDownListSort.SelectedValue,
                                                ref recordNum, ref ElapsedMilliseconds, ref sql2);
                for (int i = 0; i < listkw.Count; i++)
                {
                    // A row break is added only when i is 4, because (i+1)%5 is 0 again at i=9 but
                    // then i+1<7 fails; items 1–5 form the first row and 6–10 the second.
                    str += string.Format(@" <th>
                    <a href=""searchbyhubble.aspx?hotKeyword={0}"">
                       {1}</a></th>
                            <td>
                            </td>{2}
                            ",
                        Server.UrlEncode(listkw[i].Name.ToString()), Tools.SubStr(listkw[i].Name.ToString(),
                                                                                  20),
                        (i + 1) % 5 == 0 && i + 1 < 7 ? "</tr><tr>" : "");
                }
            }
            // When the suggestion search is switched off, an empty body is written and the
            // response still ends.
            Response.Write(str);
            Response.End();
        }

        if (Request["hotKeyword"] != null)
        {
            // The keyword is HTML-encoded before it is stored. When hotKeyword is absent, Session
            // keeps whatever value it had before.
            _keywords = Server.HtmlEncode(Request["hotKeyword"].Trim());
            Session["hotKeyword"] = _keywords;
        }
        if (Request["fileType"] != null)
        {
            // A fileType that does not parse is ignored and _filetype keeps -1.
            try
            {
                _filetype = Int32.Parse(Request["fileType"].Trim());

            }
            catch
            {
            }
            type = 1;
        }

        if (Request["p"] != null)
        {
            try
            {
                _private = Int32.Parse(Request["p"].Trim());

            }
            catch
            {
            }
        }

        // Both values are written on every request, so defaults overwrite earlier choices when the
        // parameters are absent.
        Session["hotfileType"] = _filetype;
        Session["IsPrivate"] = _private;

        _keywords = _keywords.Trim();
        if (!IsPostBack)
        {

            // Keywords of one character or less are neither counted nor searched.
            if (_keywords.Length > 1)
            {
                System.Collections.Generic.IList<BookKeyWordsInfo> list = new System.Collections.Generic.List<BookKeyWordsInfo>();
                // Doubling single quotes keeps the keyword inside the SQL string literal; up to
                // ten rows with this exact Name come back, highest SearchCount first.
                list = HostControler.BaseDalControl.GetTopListByCondition<BookKeyWordsInfo>(new BookKeyWordsInfo(), 10, string.Format(" Name='{0}' ", _keywords.Replace("'", "''")), " SearchCount desc");
                if (list.Count == 0)
                {
                    // A keyword not seen before is inserted with count 1, Flag -2 and the current
                    // user's ID.
                    BookKeyWordsInfo item = new BookKeyWordsInfo();
                    item.UserID = Global.LoginUser.ID;
                    item.Name = _keywords;
                    item.Flag = -2;
                    item.SearchCount = 1;
                    item.CreateTime = DateTime.Now;
                    HostControler.BaseDalControl.Insert(item);
                }
                else
                {
                    // The row with the highest count is incremented, and every other row with the
                    // same name has Flag set to 1 and is deleted, leaving one row per keyword.
                    list[0].SearchCount += 1;
                    HostControler.BaseDalControl.Update(list[0]);

                    for (int i = 1; i < list.Count; i++)
                    {
                        list[i].Flag = 1;
                        HostControler.BaseDalControl.Delete(list[i]);
                    }
                }
            }

            BindFlexPapers();
        }
    }

  


    protected void BindFlexPapers()
    {
        int currentPageIndex = AspNetPager1.CurrentPageIndex;
        int pageSize = AspNetPager1.PageSize;

        // Reset first so the pager shows no records when the keyword is too short to search.
        recordNum = 0;

        AspNetPager1.RecordCount = recordNum;

        string _filePath = "";
        long ElapsedMilliseconds = 0;
        if (_keywords.Length > 1)
        {
            // The sort field is used only if IsSortField accepts it, else CreateDate. A direction
            // other than asc or desc, ignoring case, becomes desc, but an empty one stays empty;
            // e.g. "Title" with "" gives "Title ,CreateDate desc".
            string sortField = hiddensorttype.Value.Trim();
            string sortDirection = hiddenSortAsc.Value.Trim();
            if (!IsSortField(sortField))
            {
                sortField = "CreateDate";
            }
            if (sortDirection.Length > 0
                && !string.Equals(sortDirection, "asc", StringComparison.OrdinalIgnoreCase)
                && !string.Equals(sortDirection, "desc", StringComparison.OrdinalIgnoreCase))
            {
                sortDirection = "desc";
            }
            string sortStr = string.Format("{0} {1}", sortField, sortDirection);
            if (sortField != "CreateDate")
            {
                sortStr += ",CreateDate desc";
            }
            // With _private at 1 and the radio list set to "1", results are limited to rows whose
            // UserID is the current user or whose UserList contains ",id,".
            string opentype = "and OpenType=0";
            if (_private == 1)
            {
                opentype = "and OpenType=1";
                if (radionbuttonlist.SelectedValue == "1")
                {
                    opentype += "and (UserID = '"+ Global.LoginUser.ID.ToString()+"' or UserList like '%," + Global.LoginUser.ID.ToString() + ",%')";
                }
            }
            // hiddenType.Value goes through Int32.Parse, which throws if it is not an integer.
            // recordNum, ElapsedMilliseconds and sql are filled by the search through ref.
            List<FlexPaperInfo> list = DocIndex.Search(_filePath, DropDownListSearchType.SelectedValue, _keywords, pageSize,
                                                     currentPageIndex, sortStr, _filetype,
                                                     ref recordNum, ref ElapsedMilliseconds, ref sql,
                                                     Int32.Parse(hiddenType.Value), _private, opentype);

            LabelDuration.Text = "用时:" + ElapsedMilliseconds + "ms";


            AspNetPager1.RecordCount = recordNum;
            

            rpFlexPaper.DataSource = list;
            rpFlexPaper.DataBind();
        }
    }

    /// <summary>
    /// Accepts only a non-empty string made of letters, digits, '_' and '.', so the sort value
    /// cannot carry spaces, commas or quotes into the ORDER BY text.
    /// </summary>
    private static bool IsSortField(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }
        foreach (char c in value)
        {
            if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 点击排序按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Sort_Click(Object sender, EventArgs e)
    {
        BindFlexPapers();

    }

    /// <summary>
    /// 处理摘要
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public string DealDesc(string source)
    {
        // Runs of spaces collapse to single spaces in both keyword and text. Matching is
        // case-insensitive through ToLower, but highlighted text keeps its original case because
        // it is cut from the source.
        string kw2 = Session["hotKeyword"].ToString();
        while (kw2.IndexOf("  ") > -1)
        {
            kw2 = kw2.Replace("  ", " ");
        }
        string keyword = kw2.ToLower();

        while (source.IndexOf("  ") > -1)
        {
            source = source.Replace("  ", " ");
        }

        // A keyword shorter than two characters skips highlighting, and the text is cut to 100
        // characters plus "...".
        if (keyword.Length < 2)
        {
            if (source.Length <= 100)
            {
                return source;
            }
            else
            {
                return source.Substring(0, 100) + "...";
            }
        }

        
        string str = source;
        string klist = "";
        string desc = "";//最后生成的desc
        string htmlstr = "";
        string kepy = "";
        //截取关键字附近150个字符描述
        int first = str.ToLower().IndexOf(keyword);

        // For text over 150 characters, a first match past index 120 starts a window 110
        // characters before it. E.g. length 400 and a match at 200 give characters 90–239. With
        // length 230 and a match at 200 the window runs from 90 to the end, 140 characters.
        // Otherwise the first 150 characters are kept.
        if (str.Length > 150)
        {
            if (first > 120)
            {

                str = str.Substring(first - 110, str.Length > 150 + first - 110 ? 150 : str.Length - first + 110);
            }
            else
            {
                str = str.Substring(0, 150);
            }
        }

        //然后查第一次出现的地方
        int startLoc = str.ToLower().IndexOf(keyword);
        // Searched again inside the window because the offsets changed, and the window may have
        // cut the keyword off.
        if (startLoc == -1)
        {
            htmlstr = str;
        }
        else
        {
            if (startLoc > 0)
            {
                htmlstr = htmlstr + str.Substring(0, startLoc);
            }
            kepy = str.Substring(startLoc, keyword.Length);
            klist = str.Substring(startLoc + keyword.Length);
        }

        // Each pass wraps the pending match, then searches what follows it. When no match is left,
        // the rest of the text is added and the loop ends.
        while (startLoc > -1)
        {
            htmlstr = htmlstr + "<span class='red'>" + kepy + "</span>";
            startLoc = klist.ToLower().IndexOf(keyword);
            if (startLoc == -1)
            {
                htmlstr = htmlstr + klist;
            }
            else
            {
                if (startLoc > 0)
                {
                    htmlstr = htmlstr + klist.Substring(0, startLoc);
                }
                kepy = klist.Substring(startLoc, keyword.Length);
                klist = klist.Substring(startLoc + keyword.Length);
            }
        }
        desc += htmlstr;

        return desc;
    }

    /// <summary>
    /// 处理标题
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public string DealTitle(string source)
    {
        // Same highlighting as DealDesc, but with no window around the match, and the cut-off for
        // a short keyword is 250 characters.
        string kw2 = Session["hotKeyword"].ToString();
        while (kw2.IndexOf("  ") > -1)
        {
            kw2 = kw2.Replace("  ", " ");
        }
        string keyword = kw2.ToLower();

        while (source.IndexOf("  ") > -1)
        {
            source = source.Replace("  ", " ");
        }

        if (keyword.Length < 2)
        {
            if (source.Length <= 250)
            {
                return source;
            }
            else
            {
                return source.Substring(0, 250) + "...";
            }
        }
        
        string str = source;
        string klist = "";
        string desc = "";//最后生成的desc
        string htmlstr = "";
        string kepy = "";
        //然后查第一次出现的地方
        int startLoc = str.ToLower().IndexOf(keyword);
        if (startLoc == -1)
        {
            htmlstr = str;
        }
        else
        {
            if (startLoc > 0)
            {
                htmlstr = htmlstr + str.Substring(0, startLoc);
            }
            kepy = str.Substring(startLoc, keyword.Length);
            klist = str.Substring(startLoc + keyword.Length);
        }

        while (startLoc > -1)
        {
            htmlstr = htmlstr + "<span class='red'>" + kepy + "</span>";
            startLoc = klist.ToLower().IndexOf(keyword);
            if (startLoc == -1)
            {
                htmlstr = htmlstr + klist;
            }
            else
            {
                if (startLoc > 0)
                {
                    htmlstr = htmlstr + klist.Substring(0, startLoc);
                }
                kepy = klist.Substring(startLoc, keyword.Length);
                klist = klist.Substring(startLoc + keyword.Length);
            }
        }
        desc += htmlstr;
        return desc;

    }

      /// <summary>
    /// 高亮
    /// </summary>
    /// <param name="source"></param>
    /// <returns></returns>
    public string DealKeywords(string source)
    {
        string kw2 = Session["hotKeyword"].ToString();
        while (kw2.IndexOf("  ") > -1)
        {
            kw2 = kw2.Replace("  ", " ");
        }
        string keyword = kw2.ToLower();

        while (source.IndexOf("  ") > -1)
        {
            source = source.Replace("  ", " ");
        }

        string str = source;
        // The text is HTML-encoded and then split on commas. The keyword from Session was
        // HTML-encoded in Page_Load, so both are compared in encoded form.
        string[] str2 = HttpUtility.HtmlEncode(str).Split(',');
        string desc = "";//最后生成的desc
        string htmlstr = "";
        string kepy = "";
        string klist = ""; 
        foreach(string s in str2)
        {
            htmlstr = "";
            kepy = ""; 
            klist = ""; 
            //然后查第一次出现的地方
        int startLoc = s.ToLower().IndexOf(keyword);
        if (startLoc == -1)
        {
            htmlstr = s;
        }
        else
        {
            if (startLoc > 0)
            {
                htmlstr = htmlstr + s.Substring(0, startLoc);
            }
            kepy = s.Substring(startLoc, keyword.Length);
            klist = s.Substring(startLoc + keyword.Length);
        }

        while (startLoc > -1)
        {
            htmlstr = htmlstr + "<span class='red'>" + kepy + "</span>";
            startLoc = klist.ToLower().IndexOf(keyword);
            if (startLoc == -1)
            {
                htmlstr = htmlstr + klist;
            }
            else
            {
                if (startLoc > 0)
                {
                    htmlstr = htmlstr + klist.Substring(0, startLoc);
                }
                kepy = klist.Substring(startLoc, keyword.Length);
                klist = klist.Substring(startLoc + keyword.Length);
            }
        }


        // Each piece becomes a link whose hotKeyword is the decoded piece, URL-encoded, and shows
        // the highlighted piece as its text.
        desc += string.Format("<a href='Search.aspx?p=0&hotKeyword={0}'>{1}</a>&nbsp;&nbsp;", HttpUtility.UrlEncode(HttpUtility.HtmlDecode(s)), htmlstr);
        }
       
        return desc;

    }






    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query starts from page 1 so an old page index cannot point past the new results.
        AspNetPager1.CurrentPageIndex = 1;
        BindFlexPapers();
    }






    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        BindFlexPapers();
    }

    protected void rpFlexPaper_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Only data rows carry commands; a non-numeric argument leaves ID at 0.
        if (e.Item.ItemType != ListItemType.AlternatingItem && e.Item.ItemType != ListItemType.Item)
            return;

        string commandName = e.CommandName;
        string commandArgument = Convert.ToString(e.CommandArgument);

        int ID = 0;
        Int32.TryParse(commandArgument, out ID);

        if (commandName == "del")
        {
            bool bFlag = FlexPaper.DelFlexPaper(ID);
            if (bFlag)
            {
                Tools.Alert("删除成功！");
                // Rebinding after a successful delete removes the row from the list shown.
                BindFlexPapers();
            }
            else
            {
                Tools.Alert("删除失败！");
            }
        }
    }














    protected string EncryptID(string ID)
    {
        string encryStr = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return encryStr;
    }
    protected void radionbuttonlist_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebinds so the ownership filter built from the radio list's value is applied.
        BindFlexPapers();
    }
}
