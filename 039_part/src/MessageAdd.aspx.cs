/*
 * Adds a NewsInfo record. The query value f picks which category type is offered and which pages
 * the browser returns to afterwards. On first load the page presets ddlType and binds the
 * categories whose type equals f and whose Flag is 0, ordered by sequence. btnAdd_Click checks the
 * title, the display choice and an integer order number, then passes the title and content through
 * Global.GetBlackWordRegex. It builds the record and inserts it. On success it removes the
 * News_index application entry and asks whether to add another record or go to the list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;
using System.Collections.Generic;
using LogicLayer.BLL;
using Common;
using HostControler;
using LogicLayer.StaticModel;

public partial class MessageManage_MessageAdd : System.Web.UI.Page
{
    #region 变量
    /// <summary>
    /// Defaults to 1 when f is missing or is not an integer. A value of -1 means no category is
    /// read.
    /// </summary>
    protected int _flag = 1; //0 公告栏 1 内部留言

    #endregion

    #region 生命周期

    protected void Page_Load(object sender, EventArgs e)
    {

        if (Request["f"] != null)
        {
            try
            {
                _flag = int.Parse(Request["f"].Trim());
            }
            catch
            { }
        }
        if (!IsPostBack)
        {
            try
            {
                // The try swallows the exception that SelectedIndex throws when ddlType has too
                // few items, so the default selection stays.
                if (_flag == -1)
                {
                    ddlType.SelectedIndex = 0;
                }
                else
                {
                    ddlType.SelectedIndex = 2;
                }
            }
            catch
            { }
            IList<NewsCategoryInfo> clist = new List<NewsCategoryInfo>();
            // Int32.MaxValue as the row limit asks for every matching category.
            clist = BaseDalControl.GetTopListByCondition<NewsCategoryInfo>(new NewsCategoryInfo(), Int32.MaxValue, string.Format(" Flag=0   and type ='{0}'  ", _flag), " sequence asc ");
            Common.ControlOperation.BindControl.BindList<NewsCategoryInfo>((System.Web.UI.WebControls.ListControl)ddlcategory, clist, "Name", "ID", false);
        }
    }

    #endregion

    #region 自定义方法

    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string Type = ddlType.SelectedValue;
        string Title = txtNewsTitle.Text.Trim();
        if (string.IsNullOrEmpty(Title))
        {
            Tools.Alert("请输入标题！");
            txtNewsTitle.Focus();
            return;
        }
        string USource = txtURL.Text.Trim();
        // A typed URL takes priority. When the URL box is empty, the value of txtContent1 is
        // stored in URL instead.
        USource = (USource.Length == 0) ? txtContent1.Value : USource;
        string xfile = "";
        string Content = txtContent.Value;
        int IsDisplay = -1;
        int.TryParse(rdolstDisplay.SelectedValue, out IsDisplay);
        if (IsDisplay == -1)
        {
            Tools.Alert("请选择是否显示！");
            rdolstDisplay.Focus();
            return;
        }
        string Order = txtOrder.Text.Trim();
        if (string.IsNullOrEmpty(Order))
        {
            Tools.Alert("请填写序号！");
            txtOrder.Focus();
            return;
        }
        if (!Check.IsInteger(Order))
        {
            Tools.Alert("序号必须是数字！");
            txtOrder.Focus();
            return;
        }
        int cid = -1;
        // Only a flag above -1 reads ddlcategory. With -1, cid stays -1 and CategoryID is left
        // unset below.
        if (_flag > -1)
        {
            cid = int.Parse(ddlcategory.SelectedValue);
        }
        string Result = string.Empty;
        bool ifNew = true;
        //关键字屏蔽
        Content = Global.GetBlackWordRegex(Content);
        Title = Global.GetBlackWordRegex(Title);

        NewsInfo st1 = new NewsInfo();
        st1.NewsType = Type;
        st1.NewsTitle = Title;
        st1.URL = USource;
        st1.NewsFile = xfile;
        st1.NewsContent = Content;
        st1.IsDisplay = IsDisplay;
        st1.NewsFlag = 0;
        st1.OrderID = 0;
        st1.Keywords = "";

        st1.UserID = Global.LoginUser.ID;

        st1.CreateDate = DateTime.Now;
        if (cid != -1)
        {
            st1.CategoryID = cid;
        }

        double score = 0;
        // A blank or non-numeric score leaves score at 0, because the parse exception is
        // swallowed.
        try
        {
            score = double.Parse(TextBoxScore.Text.Trim());
        }
        catch
        { }
        st1.Score = score;

        st1.Status = 0;


        st1.ScoreType = 0;
        int result = BaseDalControl.Insert(st1);
        // The insert counts as a success only when it returns a positive number.
        ifNew = result > 0;

        if (ifNew)
        {
            // After a successful insert, the News_index entry is removed from application state.
            HttpContext.Current.Application.Remove("News_index");
            // The confirm dialog sends the browser back to this page or on to MessageList.aspx,
            // and keeps the same f in both cases.
            Tools.ExeScript("if(confirm('添加成功！是否继续添加？'))window.location.href='MessageAdd.aspx?f=" + _flag + "';else window.location.href='MessageList.aspx?f=" + _flag + "';");
        }
        else
        {
            Tools.Alert(string.Format("添加失败！{0}", Result));
        }
    }

    #endregion
}
