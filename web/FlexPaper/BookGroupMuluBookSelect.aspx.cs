/*
 * Lets the user pick documents to attach to one mulu entry of a book group. Page_Load decodes the
 * encrypted id into _id, shows the mulu and group names, and reads the mode f into _flag.
 * LoadAwards fills the repeater with documents not yet linked to that mulu, using the search or
 * list that matches _flag, paged by AspNetPager1. btnConfirm_Click turns the ids collected in
 * hiddenSelect into BookGroupMuluBook rows and refreshes the group's UpdateTime. It then reloads
 * the list and offers to return to the mulu's book page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;

public partial class FlexPaper_BookGroupMuluBookSelect : System.Web.UI.Page
{

    protected int _id;

    protected int gid;

    protected int _flag;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            // A missing or non-numeric f leaves _flag at 0, the default search mode.
            try { _flag = int.Parse(Request["f"].Trim()); }
            catch { }
        }
        // Any exception while loading the names is swallowed, so the page still renders. In that
        // case gid may stay 0.
        try
        {
            // A failed decode or parse leaves _id at 0, which triggers the alert and redirect.
            int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
            if (_id == 0)
            {
                Common.Text.Tools.AlertAndRedirect("参数错误！", "BookGroup.aspx");
                return;
            }
            BookGroupMuluInfo model = BaseDalControl.GetObjectByPK<BookGroupMuluInfo>(_id);
            labelName.Text = model.Name;
            gid = model.GroupID;

            BookGroupInfo grmodel = BaseDalControl.GetObjectByPK<BookGroupInfo>(gid);
            labelGroupName.Text = grmodel.Name;


        }
        catch
        {
        }
      
        if (!IsPostBack)
        {
            //f=-2 favorites
            LoadAwards();
        }

    }

    protected void LoadAwards()
    {
        string name = Common.Text.Tools.SqlNoHtml_Email(Server.HtmlEncode(txtName.Text.Trim()));
        IList<FlexPaperInfo> list = new List<FlexPaperInfo>();
        int recordCount = 0;
       
        string colums = string.Format("Title");
        // In every mode the filter leaves out documents already linked to this mulu, through the
        // subquery on MuluID.
        string flag = string.Format(@" flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')",_id);
        
        if (_flag == 0 || _flag == -3)
        {
            // Modes 0 and -3 get the same conditions with a leading " and ". The other modes use
            // the clause without it.
            flag = string.Format(@" and flag = 0 and id not in (select docid from BookGroupMuluBook where MuluID='{0}')", _id);
        }
        // The title filter is added only when the site search type is "0". Single quotes are
        // replaced with a full-width comma.
        if (name != string.Empty && Global.WebSite_SearchType() == "0")
        {
            flag += string.Format(@" and Title like '%{0}%'", name.Replace("'", "，"));
        }
        // A _flag outside 0, -2, 2 and -3 skips every branch, so an empty list is bound with a
        // record count of 0.
        if (_flag == 0)
        {

            list = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers5(colums, flag,
    string.Empty, name,
     string.Empty, string.Empty, string.Empty,  //string category1, string category2, string category3,
     50, -1
     , -1, Global.LoginUser.ID, 0,
     AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);
        }
        else if (_flag == -2)
        {
            list = LogicLayer.BLL.FlexPaper.GetFavorites(flag,
    string.Empty, string.Empty, string.Empty,  //string category1, string category2, string category3,
    string.Empty, 1
    , -1, Global.LoginUser.ID, 0,
    AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);
        }
        else if (_flag == 2)
        {
            list = LogicLayer.BLL.FlexPaper.GetMark(flag,
    string.Empty, string.Empty, string.Empty,  //string category1, string category2, string category3,
    string.Empty, 1
    , -1, Global.LoginUser.ID, 0,
    AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);
        }
        else if (_flag == -3)
        {
            // In mode -3 the columns argument carries the ordering text "id desc".
            colums = string.Format(@"id desc");
            string keywords = name;

            if (Global.WebSite_SearchType() != "0")
            {
                // For search types other than "0", keywords come from Global.GetKeywords. An empty
                // result falls back to the raw name.
                keywords = Global.GetKeywords(name);
            }
            if (keywords == string.Empty)
            {
                keywords = name;
            }

            if (Global.WebSite_SearchType() == "2")
            {
                // For example, name "abc" with keywords "a,b" becomes "abc,a,b". Unchanged
                // keywords stay as the name alone.
                if (keywords != name)
                {
                    keywords = name + "," + keywords;
                }
                DataTable full = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers_FullS( 0, Global.LoginUser.ID,
                    colums, flag,
     string.Empty, string.Empty,
     keywords, string.Empty,
     string.Empty,
     50, -1
     , -1, -1, 0,
     AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);

                // The total is set only on the first page. Later pages keep the count stored
                // earlier.
                if (AspNetPager1.StartRecordIndex == 1)
                {
                    AspNetPager1.RecordCount = recordCount;
                }

                rpAwards.DataSource = full;
                rpAwards.DataBind();

                // The full-text branch binds a DataTable itself, so it returns before the shared
                // binding below.
                return;

            }
            else
            {


                list = LogicLayer.BLL.FlexPaper.GetSearchFlexPapers3( 0, Global.LoginUser.ID,
                    colums, flag,
     string.Empty, string.Empty,
     keywords, string.Empty,
     string.Empty,
     50, -1
     , -1, -1, 0,
     AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out recordCount);
            }



        }

        if (AspNetPager1.StartRecordIndex == 1)
        {
            AspNetPager1.RecordCount = recordCount;
        }
        rpAwards.DataSource = list;
        rpAwards.DataBind();
    }


    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // Going back to page 1 means the record count is refreshed for the new query.
        AspNetPager1.CurrentPageIndex = 1;
        LoadAwards();
    }

    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadAwards();
    }

    protected string EncryptID(string ID)
    {
        // The encrypted id is URL-encoded so it can go in a query string, as the id read in
        // Page_Load does.
        return HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(ID));
    }


    protected void btnConfirm_Click(object sender, EventArgs e)
    {

        //服务器端过滤重复文件

        string ids = string.Empty;

        DateTime currentTime = DateTime.Now;

        ArrayList idlist = new ArrayList();
        IList<BookGroupMuluBookInfo> list = new List<BookGroupMuluBookInfo>();

        if (hiddenSelect.Value.Trim() != "")
        {

            string[] idvalues;
            // The hidden value is expected to end with a comma, which is cut off before splitting.
            // For example, "12,15,12," yields two rows, for 12 and 15. A non-numeric entry makes
            // int.Parse throw.
            idvalues = hiddenSelect.Value.Trim().Substring(0, hiddenSelect.Value.Trim().Length - 1).Split(',');
            int tz;
            BookGroupMuluBookInfo juserawardinfo;
            foreach (string m in idvalues)
            {
                
                    tz = int.Parse(m);
                    if (!idlist.Contains(tz))
                    {
                        juserawardinfo = new BookGroupMuluBookInfo();
                        juserawardinfo.MuluID = _id;
                        juserawardinfo.CreateTime = currentTime;
                        juserawardinfo.DocID = tz;                        
                        // Every new link gets sequence 1, flag 0 and the current user.
                        juserawardinfo.Sequence = 1;
                        juserawardinfo.UserID = Global.LoginUser.ID;
                        juserawardinfo.Flag = 0;
                  
                        idlist.Add(tz);
                        list.Add(juserawardinfo);

                    }
                    

            }
        }

        // The selection is cleared so it does not carry over to the next postback.
        hiddenSelect.Value = "";


        if (list.Count > 0)
        {
            // After inserting the links, the group is updated with only its ID and a fresh
            // UpdateTime set.
            HostControler.BaseDalControl.Inserts<BookGroupMuluBookInfo>(list);
            BookGroupInfo gmodel = new BookGroupInfo();
            gmodel.ID = gid;
            gmodel.UpdateTime = DateTime.Now;
            BaseDalControl.Update<BookGroupInfo>(gmodel);
            
        }




        // Reloading drops the newly linked documents, because of the filter on MuluID.
        LoadAwards();
        // If documents remain, a confirm offers to keep adding. Declining navigates to
        // BookGroupMuluBook.aspx with the encrypted mulu id.
        if(this.rpAwards.Items.Count >0)
            Common.Text.Tools.ExeScript("if(!confirm('资源添加成功！是否继续添加？'))window.location.href='BookGroupMuluBook.aspx?id="
                                        + EncryptID(_id.ToString()) + "';");
        else
            LoadAwards();
    }
}
