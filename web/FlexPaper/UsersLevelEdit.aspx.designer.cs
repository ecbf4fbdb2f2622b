public partial class FlexPaper_UsersLevelEdit
{
    protected global::System.Web.UI.WebControls.TextBox txtAwardName;
    protected global::System.Web.UI.WebControls.TextBox txtBoxScorePrice;
    protected global::System.Web.UI.WebControls.TextBox txtDesc;
    protected global::System.Web.UI.WebControls.TextBox txtDownLoadCount;
    protected global::System.Web.UI.WebControls.TextBox txtScore;
    protected global::System.Web.UI.WebControls.TextBox txtUpLoadCount;
    protected global::System.Web.UI.WebControls.TextBox TextBoxBookPriceLimit;
    protected global::System.Web.UI.WebControls.TextBox TextBoxFreeDownloadDays;
    protected global::System.Web.UI.WebControls.TextBox TextBoxFreeDownloadTotal;
    protected global::System.Web.UI.WebControls.TextBox TextBoxSpace;
    protected global::System.Web.UI.WebControls.TextBox TextBoxTotalDownLoadCount;
    protected global::System.Web.UI.WebControls.TextBox TextBoxUserGroupLimit;
    protected global::System.Web.UI.WebControls.TextBox TextBoxValidDays;
    protected global::System.Web.UI.WebControls.TextBox TextBoxVipLevel;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsAllowUserApply;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsAutoPass;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsAutoPassGroup;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsFreeDownLoad;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsFreeRead;
    protected global::System.Web.UI.WebControls.CheckBox CheckBoxIsNoAD;
}
