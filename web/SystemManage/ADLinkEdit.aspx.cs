/*
 * Edits the name and link of one ad record whose id is read from the query string. On the first
 * request, Page_Load calls LoadContent to fill the form and show the ad's column, and keeps that
 * column id in a hidden field. On submit, btnEdit_Click checks both fields, saves them with
 * Update, drops the cached ad list and sends the browser back to that column's list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using HostControler;
using System.Web.SessionState;
public partial class SystemManage_ADLinkEdit : System.Web.UI.Page, IRequiresSessionState
{
    private string ListID;
    protected void Page_Load(object sender, System.EventArgs e)
    {
        lblAlert.Text = "";
        // The id is parsed from the full request URL. A value of "0" sends the user to the list
        // for column 6, and Response.Redirect ends the request there.
        ListID = Common.Text.ShareUrl.UrlPro("id", Request.Url.ToString());
        if (ListID == "0")
        {
            Response.Redirect("ADList.aspx?typeid=6");
        }

        lblAlert.Text = "";
        if (!IsPostBack)
        {
            LoadContent();

        }
       
    }
    private void LoadContent()
    {
        LogicLayer.Model.EU_ADInfo m = new LogicLayer.Model.EU_ADInfo();
        // ListID must be numeric, or int.Parse throws. A missing record, or one whose ListID is 0,
        // leaves the form empty.
        m = HostControler.BaseDalControl.GetObjectByPK<LogicLayer.Model.EU_ADInfo>(int.Parse(ListID));
        if (m != null && m.ListID > 0)
        {
            // The hidden field carries the column id through to the postback, where it builds the
            // return link.
            hidID.Value = System.Convert.ToString(m.AdColumnID);
            adVipPicType = m.AdColumnID.ToString();
            LogicLayer.Model.EU_AdColumnInfo adColumn = new LogicLayer.Model.EU_AdColumnInfo();
            adColumn = LogicLayer.BLL.BL_AD.GetAdDesc(int.Parse(adVipPicType));
            if (adColumn != null)
            {
                lblColumn.Text = adColumn.ColumnName;
            }
            txtTitle.Text = System.Convert.ToString(m.AdName);

            txtUrl.Text = System.Convert.ToString(m.Url);
                 
        }
    }
    protected void btnEdit_Click(object sender, System.EventArgs e)
    {

        string id = hidID.Value;
        string adname = System.Convert.ToString(txtTitle.Text.Trim());
        string url = System.Convert.ToString(txtUrl.Text.Trim());
        if (string.IsNullOrEmpty(adname))
        {
            lblAlert.Text = "<script>alert('请填写广告名称!');</script>";
            txtTitle.Focus();
            return;
        }
        if (string.IsNullOrEmpty(url))
        {
            lblAlert.Text = "<script>alert('请填写广告代码!');</script>";
            txtUrl.Focus();
            return;
        }
        // A fresh object is filled with just the edited fields, the key, the flag and the time
        // before it is passed to Update.
        LogicLayer.Model.EU_ADInfo m = new LogicLayer.Model.EU_ADInfo();
        m.AdName = adname;    
        m.Content = url;
        m.Url = url;
       

        m.Flag = 0;
        m.RegTime = System.DateTime.Now;
        m.ListID = System.Convert.ToInt32(ListID);
        bool bl = HostControler.BaseDalControl.Update<LogicLayer.Model.EU_ADInfo>(m);
        if (bl)
        {

            // Removing the "GetPrefixADList" entry from application state keeps the old ad list
            // from being served from it.
            Application.Remove("GetPrefixADList");
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "修改广告", Common.Web.IP.GetIPAddress());
            lblAlert.Text = "<script>alert('修改成功！');window.location.href='ADList.aspx?typeid=" + HttpUtility.JavaScriptStringEncode(Common.Text.ShareUrl.IDEncryTo(id)) + "'</script>";
        }
        else
        {
            lblAlert.Text = "<script>alert('修改失败！');</script>";
        }
    }

    private string adVipPicType = "1";
    /// <summary>
    /// Saves an upload to FileUpload\ADImages one folder above the current page and returns its
    /// site-relative path. It returns an empty string when UploadFile gives no name.
    /// </summary>
    private string GetADLogo(FileUpload File1)
    {
        string fileExtention = ".jpg/.gif/.bmp/.png";

        string SavePath = "";
        string FilePath = System.Web.HttpContext.Current.Server.MapPath("");
        int i = FilePath.LastIndexOf("\\");
        FilePath = FilePath.Substring(0, i);
        SavePath = FilePath + "\\FileUpload\\ADImages\\";
        Label lblMemo = new Label();
        // ".jpg/.gif/.bmp/.png" loses its dots and is split on '/' into jpg, gif, bmp and png.
        string name = Common.DataOperation.FileOperation.UploadFile(File1, lblMemo, fileExtention.Replace(".", "").Split("//".ToCharArray()), SavePath);
        if (string.IsNullOrEmpty(name))
        {
            return "";
        }
        return "FileUpload/ADImages/" + name;
    }

}
