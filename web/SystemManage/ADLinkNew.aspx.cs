/*
 * Adds a link ad to the column named by the typeid request value, which defaults to "1". On first
 * load the column's name is shown. On save, the record gets the column id, title, URL, an empty
 * image path, order and flag 0, the current time and the company id, and is then inserted. A
 * positive new id clears the cached ad list, logs the action and returns to that column's list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.Model;
using LogicLayer.BLL;
public partial class SystemManage_ADLinkNew : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Read on every request, postbacks included, because the field does not survive between
        // requests.
        if (Request["typeid"] != null)
        {
            adVipPicType = Request["typeid"].Trim();
        }
        if (!IsPostBack)
        {
            //加载广告类型
            LoadAdType();
            //加载广告内容
            LoadAdDesc();
        }
    }
    /// <summary>
    /// 加载广告类型
    /// </summary>
    private void LoadAdType()
    {
        EU_AdColumnInfo column = BL_AD.SessionADColumn;
    }
    /// <summary>
    /// 加载广告内容
    /// </summary>
    private void LoadAdDesc()
    {
        string typeid = adVipPicType;
        EU_AdColumnInfo ColumnModel = new EU_AdColumnInfo();
        // Convert.ToInt32 throws if typeid is not numeric.
        ColumnModel = BL_AD.GetAdDesc(Convert.ToInt32(typeid));
        if (ColumnModel!= null)
        {
            lblColumn.Text = ColumnModel.ColumnName;
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string typeID = adVipPicType;
        string title = Convert.ToString(txtTitle.Text.Trim());
        string url = Convert.ToString(txtUrl.Text.Trim());
       
        EU_ADInfo model = new EU_ADInfo();
        model.AdColumnID = Convert.ToInt32(typeID);
        model.AdName = title;
        model.Url = url;
        model.ImagePath = "";
        model.OrderID = 0;
        model.Flag = 0;
        model.RegTime = System.DateTime.Now;
        model.CompanyID = Global.GetCompanyID();
        // Insert returns the new record's id, and any value of 0 or less is treated as failure.
        int AdID = HostControler.BaseDalControl.Insert<EU_ADInfo>(model);
        if (AdID>0)
        {
            Application.Remove("GetPrefixADList");
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "新增广告", Common.Web.IP.GetIPAddress());
            // On success the page goes straight to the list without an alert.
            lblAlert.Text = "<script>window.location.href='ADList.aspx?typeid=" + Common.Text.ShareUrl.IDEncryTo(typeID) + "'</script>";
        }
        else
        {
            lblAlert.Text = "<script>alert('提交失败！');</script>";
        }
    }
    private string adVipPicType="1";
}
