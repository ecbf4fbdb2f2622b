/*
 * Adds a news item from a form. The query value "f" sets the page's flag, which picks the default
 * type and which categories are listed. On submit, btnAdd_Click checks the fields, filters the
 * title and body through Global.GetBlackWordRegex, builds a NewsInfo and inserts it, then clears
 * the application-level "News_index" entry.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Common.Text;

using LogicLayer.Model;
using Common.ControlOperation;
using HostControler;

public partial class MessageManage_MessageAdd : System.Web.UI.Page
{
    /// <summary>
    /// Set again from the query string on every request, postbacks included, because page fields do
    /// not survive between requests; 1 is used when "f" is absent or does not parse.
    /// </summary>
    protected int _flag = 1;
    protected void Page_Load(object sender, EventArgs e)
    {
        // If the value does not parse, the empty catch keeps the default of 1.
        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        if (!this.IsPostBack)
        {
            try
            {
                // An out-of-range index would throw, and the empty catch below leaves the type
                // list unchanged.
                if (_flag==-1)
                {
                    ddlType.SelectedIndex = 0;
                }
                else
                {
                    ddlType.SelectedIndex = 2;
                }
            }
            catch
            {
            }

            IList<NewsCategoryInfo> ilist = new List<NewsCategoryInfo>();
            // Lists categories with Flag 0 whose type equals the flag, ordered by sequence; for
            // f=3 the condition is " Flag=0   and type ='3'  ".
            ilist = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), int.MaxValue, string.Format(" Flag=0   and type ='{0}'  ", _flag), " sequence asc ");
            // Shows each category's Name and posts back its ID.
            Common.ControlOperation.BindControl.BindList<NewsCategoryInfo>(ddlcategory, ilist, "Name", "ID", false);
        }
    }
                
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string strNewsType = ddlType.SelectedValue;
        string strNewsTitle = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(strNewsTitle))
        {
            Tools.Alert("请输入标题！");
            txtNewsTitle.Focus();
            return;
        }

        string strURL = txtURL.Text.Trim();

        // A blank URL box falls back to the value of the txtContent1 field.
        strURL = strURL.Length > 0 ? strURL : txtContent1.Value;

        string strFile = "";
        string strContent = txtContent.Value;

        int iDisplay = -1;
        int.TryParse(rdolstDisplay.SelectedValue, out iDisplay);
        if (iDisplay == -1)
        {
            Tools.Alert("请选择是否显示！");
            rdolstDisplay.Focus();
            return;
        }

        string strOrderID = txtOrder.Text.Trim();
        if (string.IsNullOrEmpty(strOrderID))
        {
            Tools.Alert("请填写序号！");
            txtOrder.Focus();
            return;
        }
        if (!Check.IsInteger(strOrderID))
        {
            Tools.Alert("序号必须是数字！");
            txtOrder.Focus();
            return;
        }

        int iCategoryID = -1;

        // With a flag of -1 no category is read, so CategoryID is left at its model default.
        if (_flag > -1)
        {
            iCategoryID = int.Parse(ddlcategory.SelectedValue);
        }

        string strMsg = string.Empty;
        bool bl = true;

        strContent = Global.GetBlackWordRegex(strContent);
        strNewsTitle = Global.GetBlackWordRegex(strNewsTitle);

        NewsInfo NewsInfoModel = new NewsInfo();
        NewsInfoModel.NewsType = strNewsType;
        NewsInfoModel.NewsTitle = strNewsTitle;
        NewsInfoModel.URL = strURL;
        NewsInfoModel.NewsFile = strFile;
        NewsInfoModel.NewsContent = strContent;
        NewsInfoModel.IsDisplay = iDisplay;
        NewsInfoModel.NewsFlag = 0;
        // The checked order number is stored.
        NewsInfoModel.OrderID = int.Parse(strOrderID);
        NewsInfoModel.Keywords = "";

        NewsInfoModel.UserID = Global.LoginUser.ID;
        NewsInfoModel.CreateDate = System.DateTime.Now;
        if (iCategoryID != -1)
        {
            NewsInfoModel.CategoryID = iCategoryID;
        }

        double dScore = 0;
        try
        {
            // Text that does not parse leaves the score at 0.
            dScore = double.Parse(TextBoxScore.Text.Trim());
        }
        catch
        { }
        
        NewsInfoModel.Score = dScore;
        NewsInfoModel.Status = 0;
        NewsInfoModel.ScoreType = 0;

        int index = BaseDalControl.Insert<NewsInfo>(NewsInfoModel);
        // Insert's return value counts as success only when it is greater than zero.
        bl = index > 0;

        if (bl)
        {
            // Removes the cached "News_index" entry so that it can be rebuilt with the new item.
            Application.Remove("News_index");
            // The confirm dialog opens a new add page or the list page, both keeping the same f
            // value.
            Tools.ExeScript("if(confirm('添加成功！是否继续添加？'))window.location.href='MessageAdd.aspx?f=" + _flag + "';else window.location.href='MessageList.aspx?f=" + _flag + "';");
        }
        else
        {
            Tools.Alert(string.Format("添加失败！{0}", strMsg));
        }
    }
}
