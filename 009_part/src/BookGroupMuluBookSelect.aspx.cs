/*
 * Lets the user pick documents to add to one catalog entry of a book group. Page_Load reads the
 * encrypted entry id and the "f" mode, and shows the entry and group names. On first load it calls
 * LoadAwards, which picks a data source by mode (search, favorites, marks or keyword search),
 * leaves out documents already in the entry and binds one pager page. btnConfirm_Click turns the
 * ids posted in a hidden field into BookGroupMuluBook rows, touches the group's UpdateTime and
 * rebinds the list.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using System.Collections.Generic;
using Common.ControlOperation;
using LogicLayer.Helpers;
using System.Drawing.Imaging;

public partial class FlexPaper_BookGroupMuluBookSelect : System.Web.UI.Page
{
    /// <summary>
    /// Catalog entry id from the encrypted query string; gid is that entry's group, set in
    /// Page_Load on every request because btnConfirm_Click needs it.
    /// </summary>
    protected  int _id;
    protected  int gid;

    /// <summary>
    /// List mode from the "f" parameter; LoadAwards handles 0, -2, 2 and -3, and binds an empty
    /// list for any other value.
    /// </summary>
    protected int _flag = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }

        try
        {
            // A failed decode leaves _id at 0, which redirects to BookGroup.aspx.
            int.TryParse(Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }

            // If the entry or group lookup returns null, the exception is swallowed and the labels
            // and gid keep their defaults.
            BookGroupMuluInfo _bookgroupmulu = BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(_id);
            labelName.Text = _bookgroupmulu.Name;
            gid = _bookgroupmulu.GroupID;
            BookGroupInfo _bookgroup = BaseDalControl.GetObjectByPK<BookGroupInfo>(gid);
            labelGroupName.Text = _bookgroup.Name;
            
        }
        catch
        { }

        if (!IsPostBack)
        {
            LoadAwards();
        }

    }


    /// <summary>
    /// 绑定文章列表.
    /// </summary>
    protected void LoadAwards()
    {
        // The search text is HTML-encoded and passed through SqlNoHtml_Email before it goes into
        // SQL conditions.
        string _strName = Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
      
        IList<FlexPaperInfo> _awardslist = new List<FlexPaperInfo>();


        int _PageCount = 0;
    

        string _OrderStr = string.Format("Title");
        // Leaves out documents already linked to this entry, so the list only offers new ones.
        string _condition = string.Format(" flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')", _id);
        if (_flag == 0 || _flag == -3)
        {
            _condition = string.Format(" and flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')", _id);
        }
        if (_strName != string.Empty)
        {
            // With search type "0" the name filter is a LIKE clause, and any single quote in the
            // text is replaced by a full-width comma.
            if (Global.WebSite_SearchType() == "0")
                _condition += string.Format(" and Title like '%{0}%'", _strName.Replace("'", "，"));
        }
        if (_flag == 0)
        {
            _awardslist = FlexPaper.GetSearchFlexPapers5(_OrderStr, _condition, string.Empty, _strName, string.Empty, string.Empty
                        , string.Empty, 50, -1, -1, Global.LoginUser.ID, 0
                        , AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _PageCount);

        }
        else if (_flag == -2)
        {
            _awardslist = FlexPaper.GetFavorites(_condition, string.Empty, string.Empty, string.Empty, string.Empty, 1, -1,
                                       Global.LoginUser.ID, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _PageCount);

        }
        else if (_flag == 2)
        {
            _awardslist = FlexPaper.GetMark(_condition, string.Empty, string.Empty, string.Empty, string.Empty, 1, -1,
                                        Global.LoginUser.ID, 0, AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _PageCount);



        }
        else if (_flag == -3)
        {
            _OrderStr = string.Format("id desc");
            string _keywords = _strName;
            // For other search types the keywords come from Global.GetKeywords, and the raw text
            // is used when that returns empty.
            if (Global.WebSite_SearchType() != "0")
                _keywords = Global.GetKeywords(_strName);

            if (_keywords == string.Empty) _keywords = _strName;
            if (Global.WebSite_SearchType() == "2")
            {
                // Search type "2" puts the raw text in front, e.g. text "abc" with keywords "ab,c"
                // becomes "abc,ab,c".
                if (_keywords != _strName)
                    _keywords = _strName + "," + _keywords;
                DataTable _awardslist1 = FlexPaper.GetSearchFlexPapers_FullS(0,Global.LoginUser.ID, _OrderStr, _condition, string.Empty, string.Empty, _keywords, string.Empty,string.Empty, 50, -1, -1, -1,0
                           , AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _PageCount);


                // The total is assigned only on the first page; later pages keep the count the
                // pager already holds.
                if (AspNetPager1.StartRecordIndex == 1)
                {
                    AspNetPager1.RecordCount = _PageCount;
                }

                rpAwards.DataSource = _awardslist1;
                rpAwards.DataBind();
                // Returns early because this branch binds a DataTable instead of the list bound at
                // the end.
                return;
            }
            _awardslist = FlexPaper.GetSearchFlexPapers3(0,Global.LoginUser.ID, _OrderStr, _condition, string.Empty, string.Empty, _keywords, string.Empty,string.Empty, 50, -1, -1, -1, 0
                            , AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _PageCount);
        }

      

        if (AspNetPager1.StartRecordIndex == 1)
        {
            AspNetPager1.RecordCount = _PageCount;
        }

        rpAwards.DataSource = _awardslist;
        rpAwards.DataBind();
    }

    /// <summary>
    /// 关键字查询.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Goes back to page 1 so a new query does not land on a page past the end of its results.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    /// <summary>
    /// 文章列表的页面转向.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    /// <summary>
    /// 加密.
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    protected string EncryptID(string ID)
    {
        return HttpUtility.UrlEncode(Encrypt.Encode(ID));
    }

    /// <summary>
    /// 为选中链接推荐.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {

        DateTime _now = DateTime.Now;

        ArrayList _userIDArrayList = new ArrayList();

        IList<BookGroupMuluBookInfo> _muluBook_List = new List<BookGroupMuluBookInfo>();
        if (hiddenSelect.Value.Trim() != "")
        {
            // Drops the last character, so the field is expected to end with a separator: "12,15,"
            // becomes "12,15".
            string _ids = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1);
            foreach (string _docIDText in _ids.Split(','))
            {
                // A non-integer entry makes int.Parse throw; the ArrayList keeps track of ids
                // already queued, so a repeated id adds only one row.
                int _docid = int.Parse(_docIDText);
                if (!_userIDArrayList.Contains(_docid))
                {
                    BookGroupMuluBookInfo _m = new BookGroupMuluBookInfo();
                    _m.MuluID = _id;
                    _m.CreateTime = _now;
                    _m.DocID = _docid;
                    _m.Sequence = 1;
                    _m.UserID = Global.LoginUser.ID;
                    _m.Flag = 0;

                    _userIDArrayList.Add(_docid);
                    _muluBook_List.Add(_m);
                }
            }
        }
        // Cleared so the same selection is not inserted again on the next postback.
        hiddenSelect.Value = "";
        if (_muluBook_List.Count > 0)

        {
            BaseDalControl.Inserts<BookGroupMuluBookInfo>(_muluBook_List);
            // Only ID and UpdateTime are set, to mark the group as changed after rows were added.
            BookGroupInfo _b = new BookGroupInfo();
            _b.ID = gid;
            _b.UpdateTime = System.DateTime.Now;
            BaseDalControl.Update<BookGroupInfo>(_b);
        }
        // The rebound list no longer shows the documents just added, because the condition leaves
        // out ids already in this entry.
        LoadAwards();

        // If documents remain, the user is asked whether to keep adding; declining goes to
        // BookGroupMuluBook.aspx for this entry.
        if (rpAwards.Items.Count > 0)
            Tools.ExeScript("if(!confirm('资源添加成功！是否继续添加？'))window.location.href='BookGroupMuluBook.aspx?id=" + EncryptID(_id.ToString()) + "';");
        else
            LoadAwards();

    }



    
}
