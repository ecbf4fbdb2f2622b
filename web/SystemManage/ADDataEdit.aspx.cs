/*
 * Lets an existing ad record, picked by the id in the request URL, be viewed and edited. On first
 * load, LoadContent reads the record by primary key, shows its column name, title and HTML-decoded
 * content, and puts the column id in a hidden field. On save, btnEdit_Click checks that both text
 * boxes are filled and writes the record back. It then clears the cached ad list and logs the
 * change. Feedback goes out as script placed in lblAlert, which shows a message and, on success,
 * goes back to the list for that column.
 */
using System;
using System.Web.UI.WebControls;
using Common.Text;
using LogicLayer.Model;
using LogicLayer.BLL;

public partial class SystemManage_ADDataEdit : System.Web.UI.Page
{
    string ListID;
    protected void Page_Load(object sender, EventArgs e)
    {
        lblAlert.Text = "";
        // The id is read again on every request, postbacks included, because this field does not
        // survive between requests.
        ListID = ShareUrl.UrlPro("id", Request.Url.ToString());
        if (ListID == "0")
        {
            Response.Redirect("ADList.aspx?typeid=1");
        }
        lblAlert.Text = "";
        // Controls are filled only on first load, so on a postback the values the user typed reach
        // btnEdit_Click unchanged.
        if (!IsPostBack)
        {
            LoadContent();
        }
    }
    private void LoadContent()
    {
        EU_ADInfo model = new EU_ADInfo();
        // int.Parse throws on an id that is not numeric.
        model = HostControler.BaseDalControl.GetObjectByPK<EU_ADInfo>(int.Parse(ListID));
        // With no record, or a key of 0 or less, the controls stay empty.
        if (model != null && model.ListID > 0)
        {
            // The hidden field carries the column id across the postback, so the save handler can
            // build the return link to the list.
            hidID.Value = Convert.ToString(model.AdColumnID);
            adVipPicType = model.AdColumnID.ToString();

            //广告名所属栏目
            EU_AdColumnInfo ColumnModel = new EU_AdColumnInfo();
            ColumnModel= BL_AD.GetAdDesc(int.Parse(adVipPicType));
            if (ColumnModel!= null)
            {
                lblColumn.Text = ColumnModel.ColumnName;
            }
            txtTitle.Text = Convert.ToString(model.AdName);
            txtUrl.Text = Server.HtmlDecode(model.Content);
        }
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnEdit_Click(object sender, EventArgs e)
    {
        string typeID = hidID.Value;
        string title = Convert.ToString(txtTitle.Text.Trim());
        string adCode = Convert.ToString(txtUrl.Text.Trim());
        if (string.IsNullOrEmpty(title))
        {
            // A Label writes its Text into the page as-is, so this script runs in the browser when
            // the page comes back.
            this.lblAlert.Text="<script>alert('请填写广告名称!');</script>";
            txtTitle.Focus();
            return;
        }
        if (string.IsNullOrEmpty(adCode))
        {
            this.lblAlert.Text="<script>alert('请填写广告代码!');</script>";
            txtUrl.Focus();
            return;
        }
        // A new model is built here rather than loaded, and it carries the key taken from the URL.
        EU_ADInfo model = new EU_ADInfo();
        model.AdName = title;
        model.Content = adCode;
        model.Flag = 0;
        model.RegTime = System.DateTime.Now;
        model.ListID = Convert.ToInt32(ListID);
        bool flag = HostControler.BaseDalControl.Update<EU_ADInfo>(model);
        if (flag)
        {
            // Dropping the application entry named GetPrefixADList keeps readers of that entry
            // from getting the old ad list.
            Application.Remove("GetPrefixADList");
            OperateLog.Add(Global.LoginUser.ID, "广告管理", "修改广告", Common.Web.IP.GetIPAddress());
            this.lblAlert.Text = "<script>alert('修改成功！');window.location.href='ADList.aspx?typeid=" + ShareUrl.IDEncryTo(typeID) + "'</script>";
        }
        else
        {
            this.lblAlert.Text = "<script>alert('修改失败！');</script>";
        }
    }

    /// <summary>
    /// 上传图片
    /// </summary>
    /// <param name="File1"></param>
    /// <returns></returns>
    private string GetADLogo(FileUpload File1)
    {
        // Taking out the dots and splitting on '/' gives the allowed extensions jpg, gif, bmp and
        // png.
        string FileType = ".jpg/.gif/.bmp/.png";
        string path = "";
        string curpath = System.Web.HttpContext.Current.Server.MapPath("");
        // Cutting at the last backslash moves up one folder, so a path ending in web\SystemManage
        // becomes web, and FileUpload\ADImages is then added to it.
        int strLast = curpath.LastIndexOf("\\");
        curpath = curpath.Substring(0, strLast);
        path = curpath + "\\FileUpload\\ADImages\\";
        Label LabelMsg = new Label();
        string filename = Common.DataOperation.FileOperation.UploadFile(File1, LabelMsg, FileType.Replace(".", "").Split('/'), path);
        // An empty name means the upload gave no file, so an empty path is returned; otherwise a
        // relative path is returned.
        if (string.IsNullOrEmpty(filename))
        {
            return "";
        }
        else
        {
            return "FileUpload/ADImages/" + filename;
        }
    }
    /// <summary>
    /// Starts at "1"; LoadContent replaces it with the record's column id.
    /// </summary>
    private string adVipPicType = "1";
}
