/*
 * Lets the signed-in user pick documents to add to one catalogue entry (a mulu) of a book group,
 * so the entry's contents can be extended from search results. Page_Load decodes the entry id,
 * loads the entry and its parent group for the header labels, and on first load lists candidate
 * documents through LoadAwards. LoadAwards builds a SQL filter that excludes documents already
 * linked to this entry, then calls a different FlexPaper query depending on the "f" mode flag.
 * btnConfirm_Click reads the ids ticked on the client from hiddenSelect, inserts a link row for
 * each distinct id, stamps the group's UpdateTime and reloads the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using LogicLayer.BLL;
using LogicLayer.Model;

using Common.Text;
using HostControler;

using Wuqi.Webdiyer; //分页
using System.Collections;
public partial class FlexPaper_BookGroupMuluBookSelect : System.Web.UI.Page
{
    /// <summary>
    /// Decoded catalogue entry id from the "id" query value; 0 means missing or undecodable.
    /// </summary>
    protected int _id;

    /// <summary>
    /// Id of the book group that owns the entry, read in Page_Load and used by btnConfirm_Click to
    /// stamp UpdateTime; it stays 0 if that lookup throws.
    /// </summary>
    protected int gid;

    /// <summary>
    /// Listing mode from the "f" query value: 0 is a normal search, -2 favourites, 2 the
    /// annotated-edition list and -3 the library administrator search.
    /// </summary>
    protected int _flag = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A non-numeric "f" throws here and is swallowed, so the mode stays 0.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        // Lookup failures are swallowed, so the header labels can stay blank and gid can stay 0.
        try
        {
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);

            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }
            BookGroupMuluInfo baseInfo = BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(_id);
            labelName.Text = baseInfo.Name;
            gid = baseInfo.GroupID;
            BookGroupInfo binfo = BaseDalControl.GetObjectByPK<BookGroupInfo>(gid);
            labelGroupName.Text = binfo.Name;
        }
        catch { }
        // Postbacks do not reload here; the query, pager and confirm handlers reload the list
        // themselves.
        if (!IsPostBack)
        {
            LoadAwards();
        }
    }
    protected void LoadAwards()
    {
        string key = Server.HtmlEncode(txtName.Text.Trim());
        IList<FlexPaperInfo> list = new List<FlexPaperInfo>();
        int rowCount = 0;
        // selectColumn is only reassigned in mode -3, where it is set to "id desc".
        string selectColumn = string.Format("Title", new string[] { });

        // The filter excludes documents already linked to this entry through BookGroupMuluBook.
        // For modes 0 and -3 it starts with "and"; for modes -2 and 2 it has no leading "and".
        string sb_where = string.Format(" flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')", _id);
        if (_flag == 0 || _flag == -3)
        {
            sb_where = string.Format(" and flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')", _id);
        }

        #region 条件
        if (key != string.Empty)
        {
            if (Global.WebSite_SearchType() == "0") //模糊检索
            {
                // Single quotes in the key become full-width commas, so "o'brien" is searched as
                // "o，brien". This filter is only added when the site search type is "0".
                sb_where += string.Format(" and Title like '%{0}%'", key.Replace("'", "，"));
            }
        }
        #endregion

        #region 排序条件
        // Each mode calls its own query. An unlisted mode leaves the list empty and rowCount at 0.
        if (_flag == 0)
        {
            list = FlexPaper.GetSearchFlexPapers5(selectColumn
                , sb_where
                , string.Empty, key, string.Empty, string.Empty, string.Empty, 50, -1, -1,
                Global.LoginUser.ID, 0,
                AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref rowCount);
        }
        if (_flag == -2)//收藏
        {
            list = FlexPaper.GetFavorites(sb_where, string.Empty, string.Empty, string.Empty, string.Empty,
                1, -1, Global.LoginUser.ID, 0,
                AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref rowCount);
        }
        if (_flag == 2)//图注版编辑
        {
            list = FlexPaper.GetMark(sb_where, string.Empty, string.Empty, string.Empty, string.Empty, 1, -1, Global.LoginUser.ID, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref rowCount);
            
        }
        if (_flag == -3)//库管理员
        {
            selectColumn = "id desc";
            string searchKey = key;
            // For a non-fuzzy search type, the key goes through Global.GetKeywords. If that
            // returns an empty string, the raw key is used instead.
            if (Global.WebSite_SearchType() != "0")//不是模糊检索
            {
                searchKey = Global.GetKeywords(key);
            }
            if(searchKey == string.Empty)
            {
                searchKey = key;
            }
            if (Global.WebSite_SearchType() == "2") //全文检索
            {
                // For full-text search, a key "bank" whose keywords come back as "finance" is
                // searched as "bank,finance".
                if (searchKey != key)
                {
                    searchKey = key + "," + searchKey;
                }
                // The full-text branch binds a DataTable rather than a list, so it sets the record
                // count and returns early.
                System.Data.DataTable table = FlexPaper.GetSearchFlexPapers_FullS(0, Global.LoginUser.ID, selectColumn,sb_where, string.Empty, string.Empty, searchKey, string.Empty, string.Empty, 50, -1, -1, -1, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref rowCount);
                if (AspNetPager1.StartRecordIndex == 1)
                {
                    AspNetPager1.RecordCount = rowCount;
                }
                rpAwards.DataSource = table;
                rpAwards.DataBind();
                return;
            }
            list = FlexPaper.GetSearchFlexPapers3(0, Global.LoginUser.ID, selectColumn, sb_where, string.Empty, string.Empty, searchKey, string.Empty, string.Empty, 50, -1, -1, -1, 0
                , AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, ref rowCount);
        }
        #endregion
        // The total is only refreshed when the first record is 1; later pages keep the count the
        // pager already holds.
        if (AspNetPager1.StartRecordIndex == 1)
        {
            AspNetPager1.RecordCount = rowCount;
        }
        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }

    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query starts again from page 1.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    #region -----------自定义方法-------------

    /// <summary>
    /// 加密ID
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }
    /// <summary>
    /// 确认选择工作论文
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        string sids = string.Empty;

        //获取选择的ID集合 ids
        DateTime dnow = DateTime.Now;
        ArrayList arr = new ArrayList();

        IList<BookGroupMuluBookInfo> baseList = new List<BookGroupMuluBookInfo>();

        // The hidden value is expected to be a comma list with a trailing comma, for example
        // "12,15,12,". The last character is cut off, giving "12,15,12".
        if (hiddenSelect.Value.Trim() != "")
        {
            string strTmp = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1);

            foreach (string wpid in strTmp.Split(','))
            {
                // A non-numeric entry makes int.Parse throw. The arr list skips repeats, so
                // "12,15,12" yields two rows.
                int iid = int.Parse(wpid);
                if (!arr.Contains(iid))
                {
                    BookGroupMuluBookInfo info = new BookGroupMuluBookInfo();
                    info.MuluID = _id;
                    info.CreateTime = dnow;
                    info.DocID = iid;
                    info.Sequence = 1;
                    info.UserID = Global.LoginUser.ID;
                    info.Flag = 0;
                    arr.Add(iid);
                    baseList.Add(info);
                }
            }
        }

        // The selection is cleared whether or not anything was inserted.
        hiddenSelect.Value = "";

        if (baseList.Count > 0)
        {
            BaseDalControl.Inserts<BookGroupMuluBookInfo>(baseList);

            //更新栏目更新时间
            BookGroupInfo group = new BookGroupInfo();
            group.ID = gid;
            group.UpdateTime = DateTime.Now;
            BaseDalControl.Update<BookGroupInfo>(group);
        }
        LoadAwards();
        // After reloading, if documents remain, a script asks whether to keep adding and otherwise
        // navigates to BookGroupMuluBook.aspx with the encrypted entry id.
        if (rpAwards.Items.Count > 0)
        {
            Tools.ExeScript("if(!confirm('资源添加成功！是否继续添加？'))window.location.href='BookGroupMuluBook.aspx?id=" + EncryptID(_id.ToString()) + "';");
        }
        else
        {
            LoadAwards();
        }
    }
    #endregion
}
