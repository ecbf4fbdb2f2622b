public partial class Error
{
    protected System.Web.UI.WebControls.Label LabelErrorInfo;
}
