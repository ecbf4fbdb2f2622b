/*
 * Lists one ad column's ads for administrators, filtered by name, date range, a four-level book
 * category cascade and a user type, and lets them hide, show, soft-delete and reorder rows.
 * Page_Load reads the column ID from the typeid query value and fills the pickers and the first
 * page once. After that, every search, page change and edit rebuilds the list through LoadContent.
 * hiddenNodeCode carries the chosen category across postbacks.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Data.SqlClient;
using HostControler;

public partial class SystemManage_ADList : System.Web.UI.Page
{
    protected string typeID;
    protected void Page_Load(object sender, EventArgs e)
    {
        Global.IsAdminLegal_Nav();
        lblAlert.Text = "";
        typeID = Common.Text.ShareUrl.UrlPro("typeid", Request.Url.ToString());
        // For typeid 0 the user goes back to the column list. Response.Redirect with only a URL
        // ends the response, so nothing below runs.
        if (typeID == "0")
        {
            Response.Redirect("ADTypeList.aspx");
        }

        lblAlert.Text = "";
        if (!IsPostBack)
        {
            InitBookCategory();

            IList<LogicLayer.Model.UserTypeInfo> modelList = new List<LogicLayer.Model.UserTypeInfo>();

            // Loads all user types with Flag 0 and type 1, ordered by sequence. LoadContent reads
            // a selection of -1 as no user-type filter.
            modelList = BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(),
                                          int.MaxValue,
                                          string.Format(" Flag=0  and type = 1  "),
                                          " sequence asc ");
            Common.ControlOperation.BindControl.BindList<LogicLayer.Model.UserTypeInfo>(DropDownListType1, modelList, "Name", "ID", true);

            // Runs first so that BL_AD.SessionADColumn is set before the first list is bound.
            LoadColumnInfor();
            LoadContent();
        }
    }
    /// <summary>
    /// Keeps only the 5-character NodeCodes, which are the top level, and puts an all entry with an
    /// empty value first. An empty hiddenNodeCode adds no category filter in LoadContent.
    /// </summary>
    private void InitBookCategory()
    {
        IList<BookCategoryInfo> nodecodelist = Global.GetFirstBookCategoryInfo();
        IList<BookCategoryInfo> nodecodelist1 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo model in nodecodelist)
        {
            if (model.NodeCode.Length == 5)
            {
                nodecodelist1.Add(model);
            }
        }


        this.ListBoxLevel21.DataSource = nodecodelist1;
        this.ListBoxLevel21.DataTextField = "Title";
        this.ListBoxLevel21.DataValueField = "NodeCode";
        this.ListBoxLevel21.DataBind();
        ListBoxLevel21.Items.Insert(0, new ListItem("-全部-", ""));
    }

    /// <summary>
    /// Each level's handler clears the lower lists, loads the next level's children unless all was
    /// picked, and stores the pick in hiddenNodeCode. Picking all at a lower level therefore
    /// empties hiddenNodeCode, which removes the category filter entirely.
    /// </summary>
    protected void category_SelectedChanged(object sender, EventArgs e)
    {
        ListBoxLevel22.Items.Clear();
        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();
        if (ListBoxLevel21.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel21.SelectedValue, 2);
        }
        hiddenNodeCode.Value = ListBoxLevel21.SelectedValue;
    }

    protected void category_SelectedChanged2(object sender, EventArgs e)
    {

        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();
        if (ListBoxLevel22.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel22.SelectedValue, 3);
        }

        hiddenNodeCode.Value = ListBoxLevel22.SelectedValue;
    }

    protected void category_SelectedChanged3(object sender, EventArgs e)
    {
        ListBoxLevel24.Items.Clear();
        if (ListBoxLevel23.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel23.SelectedValue, 4);
        }
        hiddenNodeCode.Value = ListBoxLevel23.SelectedValue;
    }
    protected void category_SelectedChanged4(object sender, EventArgs e)
    {
        hiddenNodeCode.Value = ListBoxLevel24.SelectedValue;
    }

    /// <summary>
    /// Node codes grow by 5 characters per level, so a level-n child has length 5×n and starts with
    /// its parent's code. For parent 00010 at level 2, 0001000020 is kept and 0002000020 is not.
    /// Levels other than 2, 3 or 4 bind nothing.
    /// </summary>
    private void GetBookCategory2(string nodecode, int level)
    {

        IList<BookCategoryInfo> nodecodelist = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> nodecodelist1 = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo model in nodecodelist)
        {
            if (model.NodeCode.Length == 5 * level && model.NodeCode.IndexOf(nodecode) == 0)
            {
                nodecodelist1.Add(model);
            }
        }

        if (level == 2)
        {
            ListBoxLevel22.DataSource = nodecodelist1;
            ListBoxLevel22.DataTextField = "Title";
            ListBoxLevel22.DataValueField = "NodeCode";
            ListBoxLevel22.DataBind();
            ListBoxLevel22.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 3)
        {
            ListBoxLevel23.DataSource = nodecodelist1;
            ListBoxLevel23.DataTextField = "Title";
            ListBoxLevel23.DataValueField = "NodeCode";
            ListBoxLevel23.DataBind();
            ListBoxLevel23.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 4)
        {
            ListBoxLevel24.DataSource = nodecodelist1;
            ListBoxLevel24.DataTextField = "Title";
            ListBoxLevel24.DataValueField = "NodeCode";
            ListBoxLevel24.DataBind();
            ListBoxLevel24.Items.Insert(0, new ListItem("-全部-", ""));
        }
    }

    private void LoadColumnInfor()
    {
        LogicLayer.Model.EU_AdColumnInfo columninfor = new LogicLayer.Model.EU_AdColumnInfo();
        // int.Parse throws when typeid is not a whole number.
        columninfor = BaseDalControl.GetObjectByPK<LogicLayer.Model.EU_AdColumnInfo>(int.Parse(typeID));
        BL_AD.SessionADColumn = null;
        BL_AD.SessionADColumn = columninfor;
        lblColumn.Text = columninfor.ColumnName;
    }

    private void LoadContent()
    {
        IList<LogicLayer.Model.EU_ADInfo> ADList = new List<LogicLayer.Model.EU_ADInfo>();

        string ADName = Server.HtmlEncode(Convert.ToString(txtAdName.Text.Trim()));
        string DTF = Convert.ToString(txtFrom.Text.Trim());
        string DTT = Convert.ToString(txtTo.Text.Trim());
        // Blank or unparseable date text leaves that bound null, so it is ignored rather than
        // reported. The To date works the same way.
        DateTime? FromTime = null;
        if (!string.IsNullOrEmpty(DTF))
        {
            DateTime parsedFrom;
            if (DateTime.TryParse(DTF, out parsedFrom))
            {
                FromTime = parsedFrom;
            }
        }

        DateTime? ToTime = null;
        if (!string.IsNullOrEmpty(DTT))
        {
            DateTime parsedTo;
            if (DateTime.TryParse(DTT, out parsedTo))
            {
                ToTime = parsedTo;
            }
        }

        string condition = "";
        //类别不等于空
        if (hiddenNodeCode.Value != "")
        {
            // Matches BookCategory '0' or any code starting with the chosen one, so 00010 also
            // finds 0001000020. Doubling single quotes keeps the value inside the SQL literal.
            condition += string.Format(" and (BookCategory = '0' or (';' + BookCategory)  like ';{0}%')", hiddenNodeCode.Value.Replace("'", "''"));
        }

        if (DropDownListType1.SelectedValue != "-1")
        {
            // The ID must appear followed by a semicolon. For 7, a UserType of 3;7; becomes ;3;7;
            // and matches, while 17; becomes ;17; and does not.
            condition += string.Format(" and (UserType ='0' or (';' + UserType )  like '%;{0};%')", DropDownListType1.SelectedValue.Replace("'", "''"));
        }

        ADList = BL_AD.GetAdList(Global.GetCompanyID(), ADName, condition, FromTime, ToTime);
        // The count is taken before slicing so the pager knows every page. StartRecordIndex is
        // 1-based, hence the minus one.
        AspNetPager1.RecordCount = ADList.Count;
        ADList = Common.DataOperation.ListDef.GetPartOfList<LogicLayer.Model.EU_ADInfo>(ADList, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        rptADList.DataSource = ADList;
        rptADList.DataBind();
    }

    /// <summary>
    /// Type 0 names the flag's state, with 0 being 显示 and anything else 不显示. Other types return the
    /// opposite label, which is the command name rptADList_ItemCommand handles. Flag 1 gives 不显示
    /// for type 0 and 显示 for type 1.
    /// </summary>
    protected static string GetDisplayInfor(object obj, int type)
    {
        if (Convert.ToInt32(obj) != 0)
        {
            if (type == 0)
            {
                return "不显示";
            }
            else
            {
                return "显示";
            }
        }
        else
        {
            if (type == 0)
            {
                return "显示";
            }
            else
            {
                return "不显示";
            }
        }
    }
    protected static string EnryID(object obj)
    {
        return Common.Text.ShareUrl.IDEncryTo(Convert.ToString(obj));
    }
    /// <summary>
    /// The text from the last dot, such as .pdf in files/a.pdf, is looked up in endpath. A match
    /// returns a new-window link to Global.UrlRoot() plus the value. A value with no dot, or only a
    /// leading one, is returned as text.
    /// </summary>
    protected static string GetImagePath(object obj)
    {
        string endpath = ".zip/.rar/.pdf/.ppt/.xls/.xlsx/.doc/.docx/.pptx/.jpg/.wrf/.wmv/.pps/.flv/.gif/.bmp/.png";
        int result = Convert.ToString(obj).LastIndexOf(".");
        if (result > 0)
        {
            string _endpath = Convert.ToString(obj).Substring(result);
            if (endpath.IndexOf(_endpath) > 0)
            {
                string siteurl = Global.UrlRoot();
                return "<a href='" + siteurl + Convert.ToString(Convert.ToString(obj)) + "' target='_blank'>查看</a>";
            }
            else
            {
                return Convert.ToString(obj);
            }

        }
        else
        {
            return Convert.ToString(obj);
        }
    }

    protected void btnSearch_Click(object sender, EventArgs e)
    {
        LoadContent();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadContent();
    }
    /// <summary>
    /// Each command sends a new EU_ADInfo holding only Flag and the row's ListID. 不显示 sets Flag to
    /// 1, 显示 sets 0 and del sets 9, so deletion keeps the row. An empty argument does nothing.
    /// </summary>
    protected void rptADList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        string id = Convert.ToString(e.CommandArgument);
        string cmd = e.CommandName.ToString();
        if (id != "")
        {
            if (cmd == ("不显示").Trim())
            {
                //设置不显示
                LogicLayer.Model.EU_ADInfo up = new EU_ADInfo();
                up.Flag = 1;
                up.ListID = Convert.ToInt32(id);
                bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.EU_ADInfo>(up);
                if (ret)
                {
                    // On success the GetPrefixADList application entry is removed, the action is
                    // logged with the client IP, and the list is reloaded. On failure an alert
                    // script is written and the handler returns.
                    Application.Remove("GetPrefixADList");
                    string IP = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "不显示操作", IP);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('取消失败！');</script>";
                    return;
                }
            }
            if (cmd == ("显示").Trim())
            {
                LogicLayer.Model.EU_ADInfo up = new EU_ADInfo();
                up.Flag = 0;
                up.ListID = Convert.ToInt32(id);
                bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.EU_ADInfo>(up);
                if (ret)
                {
                    Application.Remove("GetPrefixADList");
                    string IP = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "显示操作", IP);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('显示失败！');</script>";
                    return;

                }
            }

            if (cmd == ("del").Trim())
            {
                LogicLayer.Model.EU_ADInfo up = new EU_ADInfo();
                up.Flag = 9;
                up.ListID = Convert.ToInt32(id);
                bool ret = HostControler.BaseDalControl.Update<LogicLayer.Model.EU_ADInfo>(up);
                if (ret)
                {
                    Application.Remove("GetPrefixADList");
                    string IP = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "删除操作", IP);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('删除失败！');</script>";
                    return;
                }
            }

        }
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("ADNew.aspx?typeid=" + typeID);
    }
    /// <summary>
    /// 确认按钮
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        // Covers only the current page's rows. The first non-integer order number stops the whole
        // save before any update and names its 1-based row in the alert.
        IList<LogicLayer.Model.EU_ADInfo> ADUpdateList = new List<LogicLayer.Model.EU_ADInfo>();
        for (int i = 0; i < rptADList.Items.Count; i++)
        {
            TextBox txtOrder = (TextBox)rptADList.Items[i].FindControl("txtOrderID");
            string OrderID = txtOrder.Text;
            if (!Common.Text.Check.IsInteger(OrderID))
            {
                lblAlert.Text = "<script>alert('第" + Convert.ToString(i + 1) + "行排序编号只能是数字！');</script>";
                // Rebinding replaces the typed values with the stored order numbers.
                LoadContent();
                return;
            }
            HiddenField hfCtrl = (HiddenField)rptADList.Items[i].FindControl("hfListID");
            string ListID = hfCtrl.Value;
            LogicLayer.Model.EU_ADInfo ADinfor = new LogicLayer.Model.EU_ADInfo();
            ADinfor.OrderID = Convert.ToInt32(OrderID);
            ADinfor.ListID = Convert.ToInt32(ListID);
            ADUpdateList.Add(ADinfor);
        }

        // All rows go in one Updates call. Either way the list reloads, and success also logs and
        // removes GetPrefixADList.
        bool b = BaseDalControl.Updates<LogicLayer.Model.EU_ADInfo>(ADUpdateList);
        if (b)
        {
            string IP = Common.Web.IP.GetIPAddress();
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "排序操作", IP);
            lblAlert.Text = "<script>alert('排序成功！');</script>";
            Application.Remove("GetPrefixADList");
            LoadContent();
            return;
        }

        lblAlert.Text = "<script>alert('排序失败！');</script>";
        LoadContent();
    }
}
