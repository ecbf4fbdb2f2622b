/*
 * Edits one news record whose ID arrives encrypted in the newsID query value; an optional f value
 * sets _flag, which picks the type entry, filters the category list and is passed back to the list
 * page. On first load the category dropdown is filled before BindContent runs, so the record's
 * category can be selected and its stored type overrides the f-based choice. Saving checks the
 * title, upload and order number, filters black words, builds keywords and updates the record by
 * ID.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Common.ControlOperation;
using LogicLayer.BLL;
using Common.DataOperation;
using Common.Text;
using System.Collections.Generic;

public partial class News_NewsEdit : System.Web.UI.Page
{
    protected int _flag = 1;
    private int nid = 0;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or undecodable value leaves nid at 0, which redirects the same way as an ID of
        // 0.
        int.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["newsID"]), out nid);
        if (nid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "NewsList.aspx");
            return;
        }
        // This is parsed on every request, postbacks included, so the click handlers see the same
        // _flag. A non-numeric f is ignored and _flag stays 1.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch { }
        }
        if (!IsPostBack)
        {
            try
            {
                // A value of -1 selects the first type entry, -10 the second, and any other value,
                // including the default 1, the third.
                if (_flag == -1)
                {
                    ddlType.SelectedIndex = 0;
                }
                else if (_flag == -10)
                {
                    ddlType.SelectedIndex = 1;
                }
                else
                {
                    ddlType.SelectedIndex = 2;
                }
            }
            catch
            {
            }
            IList<LogicLayer.Model.NewsCategoryInfo> ninfo = new List<LogicLayer.Model.NewsCategoryInfo>();
            // Only categories with Flag=0 and a type equal to _flag are listed, in ascending
            // sequence.
            ninfo = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.NewsCategoryInfo>(new LogicLayer.Model.NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0   and type ='{0}'  ", _flag), " sequence asc ");
            BindControl.BindList<LogicLayer.Model.NewsCategoryInfo>(ddlcategory, ninfo, "Name", "ID", false);
        }
        if (!IsPostBack)
        {
            BindContent();
        }
    }

    private void BindContent()
    {
        LogicLayer.Model.NewsInfo news = LogicLayer.BLL.News.GetNewsInfo(nid);
        if (news != null)
        {
            txtContent.Value = Server.HtmlDecode(news.NewsContent);
            txtNewsTitle.Text = Server.HtmlDecode(news.NewsTitle);
            TextBoxSource.Text = Server.HtmlDecode(news.Keywords == null ? "" : news.Keywords);
            txtURL.Text = Server.HtmlDecode(news.URL);
            lblFileUrl.Text = Server.HtmlDecode(news.NewsFile);
            rdolstDisplay.SelectedValue = news.IsDisplay.ToString();
            // This runs after the f-based SelectedIndex, so a found record's own type wins.
            ddlType.SelectedValue = Server.HtmlDecode(news.NewsType);
            if (!string.IsNullOrEmpty(news.NewsFile))
            {
                // The label then shows a 204×145 thumbnail that links to the image under
                // ../FileUpload/News/, and the delete checkbox appears only in this case.
                lblFileUrl.Text = string.Format("<a href='{0}' target='_blank'><img src='{0}' width='204' height='145' alt=''/></a>", "../FileUpload/News/" + Server.HtmlDecode(news.NewsFile));
                chkDel.Visible = true;
            }
            txtOrder.Text = news.OrderID + "";
            try
            {
                // If the category is not in the list, FindByValue returns null and the exception
                // is swallowed, so the dropdown keeps its current item.
                ddlcategory.Items.FindByValue(news.CategoryID.ToString()).Selected = true;
            }
            catch { }
        }
    }

    protected void subbutton_Click(object sender, EventArgs e)
    {
        string newStitle = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(newStitle))
        {
            Tools.Alert("请填写标题!");
            txtNewsTitle.Focus();
            return;
        }

        string newscontent = txtContent.Value;
        string newsType = ddlType.SelectedValue;
        int newsDisplay = int.Parse(rdolstDisplay.SelectedValue);
        string newsURL = txtURL.Text.Trim();
        newsURL = newsURL.Length == 0 ? txtContent1.Value : newsURL;

        #region 文件上传


        //图片上传
        string newsFile = "";

        System.Web.HttpPostedFile post = txtFile.PostedFile;

        if (post.FileName != "")
        {
            string pathSave = System.Web.HttpContext.Current.Server.MapPath("~/FileUpload/News/");
            string ErrorMsg = string.Empty;
            string[] exts = new[] { ".png", ".jpg", ".bmp", ".gif" };
            // FileSize is read as megabytes: a setting of 2 gives 2 × 1024 × 1024 = 2097152 bytes.
            int maxSize = int.Parse(System.Configuration.ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;
            // On success the ref string becomes the record's NewsFile; on failure it carries the
            // error text shown in the alert.
            bool result = FileOperation.UploadFile(post, exts, maxSize, pathSave, ref ErrorMsg);

            //如果有上传相片，另执行以下代码
            if (result)
            {
                //上传
                newsFile = ErrorMsg;
            }
            else
            {
                Tools.Alert("上传图片失败！" + ErrorMsg);
                txtFile.Focus();
                return;
            }
        }

        // This update is saved at once, before the order number is checked, so the image is
        // cleared even if a later check stops the save. If a new file was also uploaded, the main
        // update below sets it again.
        if (chkDel.Checked)
        {
            LogicLayer.Model.NewsInfo n = new LogicLayer.Model.NewsInfo();
            n.NewsID = nid;
            n.NewsFile = "";
            LogicLayer.BLL.News.Update(n);
        }

        #endregion

        string stroid = txtOrder.Text.Trim();
        if (string.IsNullOrEmpty(stroid))
        {
            Tools.Alert("请填写序号！");
            txtOrder.Focus();
            return;
        }
        if (!Check.IsInteger(stroid))
        {
            Tools.Alert("序号必须是数字！");
            txtOrder.Focus();
            return;
        }

        int cid = -1;
        if (_flag > -1)//新闻中心 cid 从下拉框取值
        {
            cid = int.Parse(ddlcategory.SelectedValue);
        }

        string msg = string.Empty;
        //过滤掉 黑词
        newscontent = Global.GetBlackWordRegex(newscontent);
        newsURL = Global.GetBlackWordRegex(newsURL);
        newStitle = Global.GetBlackWordRegex(newStitle);

        LogicLayer.Model.NewsInfo news = new LogicLayer.Model.NewsInfo();
        news.NewsID = nid;
        news.NewsType = newsType;
        news.NewsTitle = newStitle;
        news.URL = newsURL;
        // NewsFile is assigned on the model only when a file was uploaded in this request.
        if (newsFile != "")
        {
            news.NewsFile = newsFile;
        }
        news.NewsContent = newscontent;
        news.IsDisplay = newsDisplay;
        news.OrderID = int.Parse(stroid);

        // ASCII and full-width semicolons, full-width commas and spaces all become commas, so "a；b
        // c" gives "a,b,c". An empty box falls back to keywords generated from the filtered title.
        string keywords = TextBoxSource.Text.Trim().Replace(";", ",").Replace("；", ",")
            .Replace("，", ",").Replace(" ", ",");
        if (keywords == "")
        {
            news.Keywords = Global.GetKeywords(newStitle);
        }
        else
        {
            news.Keywords = keywords;
        }
        // cid stays -1 when _flag is -1 or lower, so CategoryID is not assigned in that case.
        if (cid > -1)
        {
            news.CategoryID = cid;
        }

        bool hr = HostControler.BaseDalControl.Update<LogicLayer.Model.NewsInfo>(news);
        if (!hr)
        {
            Tools.Alert(msg);
            return;
        }

        //首页缓存
        Application.Remove("News_index");

        // This is reached only after a successful update and after the News_index application
        // entry has been removed. Passing f back opens the list with the same _flag.
        Tools.AlertAndRedirect("修改成功!", "NewsList.aspx?f=" + _flag);
    }

    /// <summary>
    /// 退出按钮
    /// </summary>
    protected void quitbutton_ServerClick(object sender, EventArgs e)
    {
        Response.Redirect("NewsList.aspx?f=" + _flag);
    }
}
