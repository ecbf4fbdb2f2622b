/*
 * Creates one news record from a form. Page_Load reads the "f" query value into _flag on every
 * request, so the click handler sees the same value as the first load. On the first load it uses
 * that value to preselect the news type and to fill the category list with matching categories.
 * btnAdd_Click checks the inputs, optionally saves an uploaded image and runs the text fields
 * through Global.GetBlackWordRegex. It then inserts a NewsInfo and, on success, clears the shared
 * News_index entry and lets the user add another or go back to the list, keeping f either way.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Common.ControlOperation;
using LogicLayer.Model;
using HostControler;

public class News_NewsAdd : System.Web.UI.Page
{
    protected DropDownList ddlType;
    protected DropDownList ddlcategory;
    protected TextBox txtNewsTitle;
    protected TextBox TextBoxSource;
    protected TextBox txtURL;
    protected FileUpload fulAccessories;
    protected Literal litMsg;
    protected HtmlInputHidden txtContent;
    protected HtmlInputHidden txtContent1;
    protected RadioButtonList rdolstDisplay;
    protected TextBox txtOrder;
    protected Button btnAdd;

    /// <summary>
    /// Defaults to 1 and is replaced by the "f" query value. A non-numeric f is swallowed by the
    /// catch below and leaves 1. The flag picks the type, filters categories, decides whether a
    /// category is stored, and is carried into both redirect URLs.
    /// </summary>
    protected int _flag = 1;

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
        if (!IsPostBack)
        {
            try
            {
                // -1 selects the first type item, -10 the second, and any other value, including
                // the default 1, the third. The catch swallows the exception thrown if the list
                // has fewer items.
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
            catch { }

            var list = new List<NewsCategoryInfo>(); 
            // Loads all categories (count int.MaxValue) with Flag=0 whose type equals the flag,
            // ordered by sequence. They are bound with Name as text and ID as value.
            list = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0   and type ='{0}'  ", _flag), " sequence asc ").ToList();   
            BindControl.BindList<NewsCategoryInfo>(ddlcategory, list, "Name", "ID", false);
        }

    }

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string fromurl = ddlType.SelectedValue;//来源
        string strNewsTitle = txtNewsTitle.Text.Trim();//标题
        if (string.IsNullOrEmpty(strNewsTitle))
        {
            Common.Text.Tools.Alert("请输入新闻标题！");
            txtNewsTitle.Focus();
            return;
        }
        string url = txtURL.Text.Trim();
        // An empty URL box falls back to the txtContent1 hidden field.
        url = url.Length == 0 ? txtContent1.Value : url;
        string fileName = "";
        HttpPostedFile upFile = fulAccessories.PostedFile;
        // An empty FileName means no file was chosen, so fileName stays "" and the record is saved
        // with an empty NewsFile.
        if (upFile.FileName != "")
        {
            string filePath = HttpContext.Current.Server.MapPath("~/FileUpload/News/");
            string fileNameToSve = string.Empty;
            string[] fileExts = { ".png", ".jpg", ".bmp", ".gif" };//支持上传的文件扩展名   
            // The FileSize app setting is in megabytes and is turned into bytes, for example 2
            // becomes 2*1024*1024 = 2097152. A missing or non-numeric setting makes int.Parse
            // throw.
            int fileSize = int.Parse(ConfigurationManager.AppSettings["FileSize"]) * 1024 * 1024;

            // fileNameToSve comes back by ref. On success it holds the saved name; on failure its
            // text is appended to the failure alert.
            bool isUploadSuccess = Common.DataOperation.FileOperation.UploadFile(upFile, fileExts, fileSize, filePath, ref fileNameToSve);
            if (isUploadSuccess)
            {
                fileName = fileNameToSve;
            }
            else
            {
                Common.Text.Tools.Alert("上传图片失败！" + fileNameToSve);
                fulAccessories.Focus();
                return;
            }
        }
        string strContent = txtContent.Value;
        int display = -1;
        int.TryParse(rdolstDisplay.SelectedValue, out display);
        if (display == -1)
        {
            Common.Text.Tools.Alert("请选择是否显示！");
            rdolstDisplay.Focus();
            return;
        }
        string order = txtOrder.Text.Trim();
        if (string.IsNullOrEmpty(order))
        {
            Common.Text.Tools.Alert("请填写序号！");
            txtOrder.Focus();
            return;
        }
        // This check is what lets int.Parse(order) further down run without throwing.
        if (!Common.Text.Check.IsInteger(order))
        {
            Common.Text.Tools.Alert("序号必须是数字！");
            txtOrder.Focus();
            return;
        }
        int cType = -1;
        // A category is read only for flag 0 or above. For -1 and -10, the two cases
        // NewsList.LoadNews filters by newstype with a null categoryid, cType stays -1 and
        // CategoryID is left unset.
        if (_flag > -1)
        {
            cType = int.Parse(ddlcategory.SelectedValue);
        }
        string errorMsg = string.Empty;
        bool flag = true;

        // Content, URL and title are filtered before storing. The keywords are later derived from
        // the filtered title.
        strContent = Global.GetBlackWordRegex(strContent);
        url = Global.GetBlackWordRegex(url);
        strNewsTitle = Global.GetBlackWordRegex(strNewsTitle);
        var datas = new NewsInfo();
        datas.NewsType = fromurl;
        datas.NewsTitle = strNewsTitle;
        datas.URL = url;
        datas.NewsFile = fileName;
        datas.NewsContent = strContent;
        datas.IsDisplay = display;//是否显示               
        datas.NewsFlag = -1;
        // Normalises keyword separators to commas: semicolons, the full-width semicolon, the
        // full-width comma and spaces. For example "a；b c" becomes "a,b,c". An empty result falls
        // back to keywords from the title.
        string source = TextBoxSource.Text.Trim().Replace(";", ",").Replace("；", ",").Replace("，", ",").Replace(" ", ",");
        if (source == "")
        {
            datas.Keywords = Global.GetKeywords(strNewsTitle);//获取新闻关键词
        }
        else
        {
            datas.Keywords = source;
        }
        datas.OrderID = int.Parse(order);
        datas.UserID = Global.LoginUser.ID;
        if (cType > -1)
        {
            datas.CategoryID = cType;
        }
        int result = BaseDalControl.Insert(datas);
        // The insert counts as successful only when it returns a value above 0.
        flag = result > 0;
        if (flag)
        {
            // Drops the application entry named News_index, the same step NewsList takes after
            // delete, recover and permanent delete.
            Application.Remove("News_index");
            // OK in the confirm reloads this add page and Cancel opens the list, both with the
            // current f.
            Common.Text.Tools.ExeScript("if(confirm('添加成功！是否继续添加？'))window.location.href='NewsAdd.aspx?f=" + _flag + "';" +
                                        "else window.location.href='NewsList.aspx?f=" + _flag + "';");
        }
        else
        {
            Common.Text.Tools.Alert(string.Format("添加失败！{0}", errorMsg));
        }
    }

}
