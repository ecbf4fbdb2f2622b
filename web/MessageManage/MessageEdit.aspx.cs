/*
 * Edits an existing NewsInfo record even though the page sits among the message pages. The
 * encrypted "newsID" query value picks the record, and the "f" value sets a type flag that drives
 * the type selection and which categories are listed. On first load the form is filled from the
 * stored record, with the "@black@" marker handled in content and title. On submit the fields are
 * checked, black words are processed in title and content, and the record is updated in place. If
 * the delete checkbox is ticked, a separate update first clears the title image.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common;
using HostControler;
using Common.Text;
using LogicLayer;
using LogicLayer.Model;
using Modulebiz = Common.Text.Check;
using Common.ControlOperation;
using Common.Web;

public partial class MessageManage_MessageEdit : System.Web.UI.Page
{
    /// <summary>
    /// Stays 1 when "f" is absent or not numeric; a value of -1 leaves the category out of the
    /// save.
    /// </summary>
    protected int _flag = 1;
    private int nid;

    protected void Page_Load(object sender, EventArgs e)
    {
        Int32.TryParse(Encrypt.Decode(Request.QueryString["newsID"]), out nid);
        if (nid == 0)
        {
            Tools.AlertAndRedirect("参数错误！", "MessageList.aspx");
            return;
        }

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
                if (_flag == -1)
                {
                    this.ddlType.SelectedIndex = 0;
                }
                else
                {
                    // Index 2 needs at least three type options; with fewer, the exception is
                    // swallowed. When the record is found, ShowInfo then replaces this choice with
                    // the stored NewsType.
                    this.ddlType.SelectedIndex = 2;
                }
            }
            catch { }

            IList<NewsCategoryInfo> listCategory = new List<NewsCategoryInfo>();
            // Lists only categories with Flag 0 whose type equals the page flag, sorted by
            // sequence.
            listCategory = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new LogicLayer.Model.NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0   and type ='{0}'  ", this._flag), " sequence asc ");
            BindControl.BindList<NewsCategoryInfo>(this.ddlcategory, listCategory, "Name", "ID", false);
        }

     
        if (!IsPostBack)
        {
              ShowInfo();
        }
    }

    /// <summary>
    /// 显示新闻
    /// </summary>
    void ShowInfo()
    {
        NewsInfo nInfo = LogicLayer.BLL.News.GetNewsInfo(nid);
        if (nInfo != null)
        {
            // In the content, "@black@" is replaced by the configured text, while the title just
            // drops the marker.
            this.txtContent.Value = Server.HtmlDecode(nInfo.NewsContent).Replace("@black@", Global.BlackWordReplaceText());
            txtNewsTitle.Text = Server.HtmlDecode(nInfo.NewsTitle).Replace("@black@", "");
            TextBoxSource.Text = Server.HtmlDecode(nInfo.Keywords == null ? "" : nInfo.Keywords);
            txtURL.Text = Server.HtmlDecode(nInfo.URL);
            lblFileUrl.Text = Server.HtmlDecode(nInfo.NewsFile);
            rdolstDisplay.SelectedValue = nInfo.IsDisplay.ToString();
            ddlType.SelectedValue = Server.HtmlDecode(nInfo.NewsType);
            TextBoxScore.Text = nInfo.Score + "";
            if (!string.IsNullOrEmpty(nInfo.NewsFile))
            {
                // The NewsFile name is shown as a linked thumbnail under ../FileUpload/News/, and
                // only then does the delete checkbox appear.
                lblFileUrl.Text = string.Format(@"<a href='{0}' target='_blank'><img src='{0}' width='204' height='145' alt=''/></a>", "../FileUpload/News/" + Server.HtmlDecode(nInfo.NewsFile));  
                chkDel.Visible = true;
            }
            this.txtOrder.Text = nInfo.OrderID+"";
            try
            {
                ddlcategory.Items.FindByValue(nInfo.CategoryID.ToString()).Selected=true;
            }
            catch { }
        }
    }

    protected void subbutton_Click(object sender, EventArgs e)
    {
        string title = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(title))
        {
            Tools.Alert("请填写标题!");
            this.txtNewsTitle.Focus();
            return;
        }    
       
        string context = txtContent.Value; 
        string type = ddlType.SelectedValue;
        int IsDisplay = int.Parse(rdolstDisplay.SelectedValue);

 
        string picurl = txtURL.Text.Trim();
        // A blank URL textbox falls back to the value of the second content field.
        picurl = picurl.Length==0?txtContent1.Value:picurl;

        string fileURL = "";

        // This clearing update runs before the order-number checks, so it is saved even when those
        // checks return early.
        if (chkDel.Checked == true)
        {
            NewsInfo Nmodel2 = new NewsInfo();
            Nmodel2.NewsID = nid;
            Nmodel2.NewsFile = "";//清除信息标题图片
            LogicLayer.BLL.News.Update(Nmodel2);
        }

        string orderd = txtOrder.Text.Trim();
        if (string.IsNullOrEmpty(orderd))
        {
            Tools.Alert("请填写序号！");
            this.txtOrder.Focus();
            return;
        }

        if (!Modulebiz.IsInteger(orderd))
        {
            Tools.Alert("序号必须是数字！");
            this.txtOrder.Focus();
            return;
        }

        int categoryID = -1;
        // With flag -1 the category stays -1, so CategoryID is left unset on the model below.
        if (_flag>-1)
        {
            categoryID= int.Parse(ddlcategory.SelectedValue); 
        }
        string msg = string.Empty; 

        // Title and content both go through black-word processing before they are stored.
        context = Global.GetBlackWordRegex(context);
        title = Global.GetBlackWordRegex(title);

        NewsInfo Nmodel = new NewsInfo();
        Nmodel.NewsID = nid;
        Nmodel.NewsType = type;
        Nmodel.NewsTitle = title;
        Nmodel.URL = picurl;

        if (fileURL != "")
            Nmodel.NewsFile = fileURL;

        Nmodel.NewsContent = context;
        Nmodel.IsDisplay = IsDisplay;
        Nmodel.Keywords = "";
        Nmodel.OrderID = int.Parse(orderd);
        double score = 0;
        try
        {
            // An empty or non-numeric score is swallowed and saved as 0.
            score = double.Parse(TextBoxScore.Text.Trim());
        }
        catch { }
        Nmodel.Score = score;
        Nmodel.ScoreType = 0; 

        if(categoryID!=-1)
            Nmodel.CategoryID = categoryID; 

        bool val = BaseDalControl.Update<NewsInfo>(Nmodel);
        if (val == false)
        {
            Tools.Alert(msg);
        }
        else
        {
            // On a successful update the page calls the client-side Success() function.
            Tools.ExeScript("Success();");
        }
    }
}
