/*
 * Shows the ad types as a radio list and, below it, the paged ad columns of the selected type. The
 * selected type lives in BL_AD.SessionADType, so it survives between requests. On the first
 * request GetAdTypeList must run before LoadContent, because it may store the first type there.
 * Changing the radio choice replaces that session value and reloads the columns.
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
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;

public partial class SystemManage_ADTypeList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            GetAdTypeList();
            LoadContent();
        }
    }
    /// <summary>
    /// 加载广告
    /// </summary>
    private void LoadContent()
    {
        //获取栏目ID
        string typeID = Convert.ToString(BL_AD.SessionADType.AdTypeID);
        if (string.IsNullOrEmpty(typeID)) { typeID = "0"; }
        //加载广告
        IList<EU_AdColumnInfo> AdList = new List<EU_AdColumnInfo>();
        // Columns are matched on Ad_TypeID as text with no row limit or ordering, and the page
        // slice then starts at StartRecordIndex - 1.
        AdList = HostControler.BaseDalControl.GetTopListByCondition<EU_AdColumnInfo>(new EU_AdColumnInfo(), int.MaxValue, "Ad_TypeID='" + typeID + "'", "");
        AspNetPager1.RecordCount = AdList.Count;
        AdList = Common.DataOperation.ListDef.GetPartOfList<EU_AdColumnInfo>(AdList, AspNetPager1.StartRecordIndex - 1, AspNetPager1.PageSize);
        RptView.DataSource = AdList;
        RptView.DataBind();
    }
    /// <summary>
    /// 加载广告类型
    /// </summary>
    private void GetAdTypeList()
    {
        IList<EU_AdTypeInfo> list = new List<EU_AdTypeInfo>();
        list = HostControler.BaseDalControl.GetListByFlagOrder<EU_AdTypeInfo>(new EU_AdTypeInfo(), 0, null);
        EU_AdTypeInfo ADType = BL_AD.SessionADType;
        // With no stored type, or one whose id is 0, the first type returned becomes the
        // selection. An empty list leaves the session value as it was and binds nothing.
        if (ADType == null || ADType.AdTypeID == 0)
        {
            if (list != null && list.Count > 0)
            {
                ADType = list[0];
                BL_AD.SessionADType = ADType;
            }
        }
        if (list != null && list.Count > 0)
        {
            rblADType.DataSource = list;
            rblADType.DataTextField = "AdTypeName";
            rblADType.DataValueField = "AdTypeID";
            rblADType.DataBind();
            rblADType.SelectedValue = ADType.AdTypeID.ToString();
        }
    }
    //选择类型改变事件
    protected void rblADType_SelectedIndexChanged(object sender, EventArgs e)
    {
        EU_AdTypeInfo model = new EU_AdTypeInfo();
        // Only id, name and Flag 0 are copied from the chosen radio item into the new session
        // value.
        model.AdTypeID = Convert.ToInt32(rblADType.SelectedValue);
        model.AdTypeName = Convert.ToString(rblADType.SelectedItem.Text);
        model.Flag = 0;
        BL_AD.SessionADType = model;
        LoadContent();
    }
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadContent();
    }
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        Response.Redirect("ADTypeAdd.aspx?typeid=" + rblADType.SelectedValue);
    }
    protected static string GetEnryID(object obj)
    {
        return ShareUrl.IDEncryTo(Convert.ToString(obj));
    }

}
