/*
 * Lists the ads of one column, given by "typeid" in the URL, with search, paging and per-row
 * commands. On the first request Page_Load fills the top category level and the user-type
 * dropdown, stores the column in BL_AD.SessionADColumn and loads the list. The cascading category
 * boxes only record the chosen node code in hiddenNodeCode, which LoadContent turns into SQL
 * filter text along with the user-type and date fields. Row commands and the sort button change
 * Flag or OrderID, clear "GetPrefixADList", log the action and reload.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using LogicLayer.BLL;
using Common.Text;
using Common.ControlOperation;
using HostControler;

public partial class SystemManage_ADList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        lblAlert.Text = "";
        //参数
        typeID = ShareUrl.UrlPro("typeid", Request.Url.ToString());
        // An id of "0" returns to the type list; Response.Redirect ends the response, so the rest
        // is skipped.
        if (typeID == "0")
        {
            Response.Redirect("ADTypeList.aspx");
        }
        lblAlert.Text = "";
        if (!IsPostBack)
        {
            InitBookCategory();
            IList<UserTypeInfo> infoTypeList = new List<UserTypeInfo>();
            // Only user types with Flag 0 and type 1 are offered, in ascending sequence order;
            // int.MaxValue removes the row limit.
            infoTypeList = HostControler.BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue, 
                string.Format(" Flag=0  and type = 1  "), " sequence asc ");
            BindControl.BindList<UserTypeInfo>(DropDownListType1, infoTypeList, "Name", "ID", true);
            LoadColumnInfor();
            LoadContent();
        }

    }
    private void InitBookCategory()
    {
        IList<BookCategoryInfo> list = Global.GetFirstBookCategoryInfo();
        IList<BookCategoryInfo> listFirst = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo model in list)
        {
            // Node codes grow by five characters per level, so a length of 5 marks a top-level
            // category.
            if (model.NodeCode.Length == 5)
            {
                listFirst.Add(model);
            }
        }
        ListBoxLevel21.DataSource = listFirst;
        ListBoxLevel21.DataTextField = "Title";
        ListBoxLevel21.DataValueField = "NodeCode";
        ListBoxLevel21.DataBind();
        ListBoxLevel21.Items.Insert(0, new ListItem("-全部-", ""));
    }
    protected void category_SelectedChanged(object sender, EventArgs e)
    {
        ListBoxLevel22.Items.Clear();
        ListBoxLevel23.Items.Clear();
        ListBoxLevel24.Items.Clear();
        // Choosing a level clears every deeper box first, so no box keeps children of an earlier
        // choice.
        if (ListBoxLevel21.SelectedValue != "")
        {
            GetBookCategory2(ListBoxLevel21.SelectedValue, 2);
        }
        // The hidden field holds the code chosen at the level just changed, and picking "-全部-"
        // stores an empty string, which removes the category filter entirely. The list is not
        // reloaded here; the filter applies on the next search or page change.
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
    private void GetBookCategory2(string nodecode, int level)
    {
        IList<BookCategoryInfo> list = Global.GetBookCategoryInfo();
        IList<BookCategoryInfo> listSecond = new List<BookCategoryInfo>();
        foreach (BookCategoryInfo model in list)
        {
            // A child at level n has a code of length 5*n that starts with the parent's code. For
            // parent "00010" at level 2, "0001000003" qualifies, but "0002000001" and the parent
            // itself do not.
            if (model.NodeCode.Length == 5 * level && model.NodeCode.IndexOf(nodecode) == 0)
            {
                listSecond.Add(model);
            }
        }
        if (level == 2)
        {
            ListBoxLevel22.DataSource = listSecond;
            ListBoxLevel22.DataTextField = "Title";
            ListBoxLevel22.DataValueField = "NodeCode";
            ListBoxLevel22.DataBind();
            ListBoxLevel22.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 3)
        {
            ListBoxLevel23.DataSource = listSecond;
            ListBoxLevel23.DataTextField = "Title";
            ListBoxLevel23.DataValueField = "NodeCode";
            ListBoxLevel23.DataBind();
            ListBoxLevel23.Items.Insert(0, new ListItem("-全部-", ""));
        }
        if (level == 4)
        {
            ListBoxLevel24.DataSource = listSecond;
            ListBoxLevel24.DataTextField = "Title";
            ListBoxLevel24.DataValueField = "NodeCode";
            ListBoxLevel24.DataBind();
            ListBoxLevel24.Items.Insert(0, new ListItem("-全部-", ""));
        }
    }
    //加载数据
    private void LoadColumnInfor()
    {
        EU_AdColumnInfo ColumnModel = new EU_AdColumnInfo();
        ColumnModel = HostControler.BaseDalControl.GetObjectByPK<EU_AdColumnInfo>(int.Parse(typeID));
        // ADLinkNew reads this column back through BL_AD.SessionADColumn.
        BL_AD.SessionADColumn =null;
        BL_AD.SessionADColumn = ColumnModel;
        lblColumn.Text = ColumnModel.ColumnName;
    }
    /// <summary>
    /// 加载广告列表
    /// </summary>
    private void LoadContent()
    {
        IList<EU_ADInfo> list = new List<EU_ADInfo>();
        string Name = Server.HtmlEncode(Convert.ToString(txtAdName.Text.Trim()));
        string FromDate = Convert.ToString(txtFrom.Text.Trim());
        string ToDate = Convert.ToString(txtTo.Text.Trim());
        DateTime? fromTime = null;
        if (!string.IsNullOrEmpty(FromDate))
        {
            fromTime = Convert.ToDateTime(FromDate);
        }
        DateTime? toTime = null;
        if (!string.IsNullOrEmpty(ToDate))
        {
            toTime = Convert.ToDateTime(ToDate);
        }

        string doorStrWhere = "";
        if (hiddenNodeCode.Value != "")
        {
            // Ads with BookCategory '0' pass for every category. Otherwise the stored value with
            // ';' in front must begin with ';' followed by the chosen code, so code "00010"
            // matches "0001000003;00020" but not "00020;00010". Single quotes are doubled so the
            // value stays inside the SQL literal.
            doorStrWhere += string.Format(" and (BookCategory = '0' or (';' + BookCategory)  like ';{0}%')", hiddenNodeCode.Value.Replace("'", "''"));
        }
        if (DropDownListType1.SelectedValue != "-1")
        {
            // UserType '0' passes every user type. Otherwise ';' plus the stored value must
            // contain ';id;', so for id 5 the value "3;5;" matches while "3;5" does not.
            doorStrWhere += string.Format(" and (UserType ='0' or (';' + UserType )  like '%;{0};%')", DropDownListType1.SelectedValue.Replace("'", "''"));
        }

        list = BL_AD.GetAdList(Global.GetCompanyID(), Name, doorStrWhere, fromTime, toTime);
        // The pager gets the full count, then only one page is bound. StartRecordIndex is 1-based,
        // so page 3 with PageSize 10 starts at offset 20.
        AspNetPager1.RecordCount = list.Count;
        list = Common.DataOperation.ListDef.GetPartOfList<EU_ADInfo>(list, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        rptADList.DataSource = list;
        rptADList.DataBind();

    }
    /// <summary>
    /// 对图片进行显示进行判断
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    protected static string GetDisplayInfor(object obj,int type)
    {
        // Returns a state label for a Flag value: with a nonzero type, Flag 0 gives "显示" and any
        // other Flag gives "不显示". Type 0 swaps the two, so Flag 1 with type 0 gives "显示".
        if (Convert.ToInt32(obj) == 0)
        {
            if (type != 0)
            { return "显示"; }
            else
            { return "不显示"; }
        }
        else
        {
            if (type != 0)
            { return "不显示"; }
            else
            { return "显示"; }
        }
       
    }
    protected static string EnryID(object obj)
    {
        return Common.Text.ShareUrl.IDEncryTo(Convert.ToString(obj));
    }
    /// <summary>
    /// 获取图片处理
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    protected static string GetImagePath(object obj)
    {
        string flashOrimg = ".zip/.rar/.pdf/.ppt/.xls/.xlsx/.doc/.docx/.pptx/.jpg/.wrf/.wmv/.pps/.flv/.gif/.bmp/.png";
        // Only a dot after the first character counts, so "abc" and ".png" are both returned
        // unchanged.
        int lastStr = Convert.ToString(obj).LastIndexOf(".");
        if (lastStr > 0)
        {
            string fileextension = Convert.ToString(obj).Substring(lastStr);
            // The extension, dot included, is looked up by substring search in the slash-separated
            // list. A hit returns a "查看" link to Global.UrlRoot() plus the stored path, so
            // "files/a.pdf" becomes a link, while "page.htm" is returned as plain text.
            if (flashOrimg.IndexOf(fileextension) >= 0)
            {
                string pathroot = Global.UrlRoot();
                return "<a href='" + pathroot + Convert.ToString(Convert.ToString(obj)) + "' target='_blank'>查看</a>" ;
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
  
    //搜索查询
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        LoadContent();
    }
    //选择下页调用的函数
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadContent();
    }
    protected void rptADList_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // CommandArgument carries the row's ListID and CommandName the action; an empty argument
        // does nothing.
        string itemname = Convert.ToString(e.CommandArgument);
        string typename = e.CommandName.ToString();

        if (itemname != "")
        {
            // The command names "不显示" and "显示" set Flag to 1 and 0 respectively.
            if (typename == "不显示".Trim())
            {
                EU_ADInfo eu_ADmodel = new EU_ADInfo();
                eu_ADmodel.Flag = 1;
                eu_ADmodel.ListID = Convert.ToInt32(itemname);
                bool flag = HostControler.BaseDalControl.Update<EU_ADInfo>(eu_ADmodel);
                if (flag)
                {
                    // Clearing the shared entry before reloading makes the next reader rebuild the
                    // ad list with the new Flag.
                    Application.Remove("GetPrefixADList");
                    string ip = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "不显示操作", ip);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('取消失败！');</script>";
                    return;
                }
            }
            if (typename == "显示".Trim())
            {
                EU_ADInfo eu_ADmodel = new EU_ADInfo();
                eu_ADmodel.Flag = 0;
                eu_ADmodel.ListID = Convert.ToInt32(itemname);
                bool flag = HostControler.BaseDalControl.Update<EU_ADInfo>(eu_ADmodel);
                if (flag)
                {
                    Application.Remove("GetPrefixADList");
                    string ip = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "显示操作", ip);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('显示失败！');</script>";
                    return;
                }
            }
            //删除
            if (typename == "del".Trim())
            {
                EU_ADInfo eu_ADmodel = new EU_ADInfo();
                // Deletion sets Flag to 9 rather than removing the record.
                eu_ADmodel.Flag = 9;
                eu_ADmodel.ListID = Convert.ToInt32(itemname);
                bool flag = HostControler.BaseDalControl.Update<EU_ADInfo>(eu_ADmodel);
                if (flag)
                {
                    Application.Remove("GetPrefixADList");
                    string ip = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(Global.LoginUser.ID, "广告管理", "删除操作", ip);
                    LoadContent();
                }
                else
                {
                    lblAlert.Text = "<script>alert('删除失败！');</script>";
                }
            }
        }
    }
   
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("ADNew.aspx?typeid="+typeID);
    }
    //排序
    protected void btnConfirm_Click(object sender, EventArgs e)
    {
        IList<EU_ADInfo> list = new List<EU_ADInfo>();
        // Only the rows of the current page exist in the repeater, so only their order numbers are
        // saved.
        for (int i = 0; i < rptADList.Items.Count; i++)
        {
            TextBox txt = (TextBox)rptADList.Items[i].FindControl("txtOrderID");
            string orderId = txt.Text;
            // The first non-integer box stops the loop before any update, and the alert names its
            // 1-based row, so nothing in the batch is saved.
            if (!Common.Text.Check.IsInteger(orderId))
            {
                lblAlert.Text = "<script>alert('第" + Convert.ToString(i + 1) + "行排序编号只能是数字！');</script>";
                LoadContent();
                return;
            }
            HiddenField hf = (HiddenField)rptADList.Items[i].FindControl("hfListID");
            string ListID = hf.Value;
            EU_ADInfo AD = new EU_ADInfo();
            AD.OrderID = Convert.ToInt32(orderId);
            AD.ListID = Convert.ToInt32(ListID);
            list.Add(AD);
        }
        // All collected OrderID values go to one Updates call; success and failure both reload the
        // list.
        bool flag = HostControler.BaseDalControl.Updates< EU_ADInfo>(list);
        if (flag)
        {
            string ip = Common.Web.IP.GetIPAddress();
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "排序操作", ip);
            lblAlert.Text = "<script>alert('排序成功！');</script>";
            Application.Remove("GetPrefixADList");
            LoadContent();
        }
        else
        {
            lblAlert.Text = "<script>alert('排序失败！');</script>";
            LoadContent();
        }
    }
    /// <summary>
    /// Column id from the URL, refilled on every request by Page_Load before any event handler
    /// reads it.
    /// </summary>
    protected string typeID;
    
    
}
