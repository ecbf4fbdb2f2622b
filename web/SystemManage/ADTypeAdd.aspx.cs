/*
 * Adds an ad column under the ad type given by the "typeid" request value. The click handler
 * checks the name, inserts the column with its width, height and type in one parameterised SQL
 * insert, then sends the browser back to ADTypeList.aspx through a script written into lblAlert.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;
using HostControler;

/// <summary>
/// 添加广告栏目：ADTypeList的“添加栏目”转到这里（typeid为所选的广告类型），栏目存在该类型下后回到ADTypeList
/// </summary>
public partial class SystemManage_ADTypeAdd : System.Web.UI.Page
{
    protected Label lblAlert;
    protected TextBox txtColumnName;
    protected TextBox txtWidth;
    protected TextBox txtHeight;

    /// <summary>
    /// Width and height are passed as trimmed text. Convert.ToInt32 turns a missing "typeid" into 0
    /// and throws on non-numeric text.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        string name = txtColumnName.Text.Trim();
        if (string.IsNullOrEmpty(name))
        {
            lblAlert.Text = "<script>alert('请填写栏目名称!');</script>";
            return;
        }
        // EU_AdColumnInfo没有Ad_TypeID，栏目所属的类型用自己的SQL存
        SQLPlus.ExecuteNonQuery(CommandType.Text,
            new StringBuilder("insert into EU_AdColumn(ColumnName, ADWidth, ADHeight, Ad_TypeID) values(@name, @width, @height, @typeid)"),
            new SqlParameter("@name", name),
            new SqlParameter("@width", txtWidth.Text.Trim()),
            new SqlParameter("@height", txtHeight.Text.Trim()),
            new SqlParameter("@typeid", Convert.ToInt32(Request["typeid"])));
        lblAlert.Text = "<script>window.location.href='ADTypeList.aspx'</script>";
    }
}
