public partial class SystemManage_ClearCache
{
    protected global::System.Web.UI.WebControls.Label LabelMsg;
}
