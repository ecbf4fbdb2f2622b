/*
 * Edits six application settings through ConfigurationOperator. The first load copies them into
 * the form, and the save button writes them back and saves. Before saving, the click handler
 * reissues the single sign-on login cookie for the current user.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


public class News_SiteConfig : System.Web.UI.Page
{
    private int nid = 2;
    protected TextBox Reg_RewardsCount;
    protected TextBox Reg_IPRewardsCount;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected RangeValidator RangeValidator1;
    protected RadioButtonList Reg_IsAllow;
    protected TextBox Site_Mode_NoRegTip;
    protected RequiredFieldValidator RequiredFieldValidator2;
    protected RadioButtonList Site_Mode;
    protected TextBox Site_Mode_RedirectHtml;
    protected RequiredFieldValidator RequiredFieldValidator3;
    protected Button subbutton;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
            // Filling the form only on the first load keeps posted values from being overwritten
            // before subbutton_Click reads them.
            this.BindContent();
        }
    }

    private void BindContent()
    {
        ConfigurationOperator @operator = new ConfigurationOperator();
        // The stored values must match the radio lists' item values for these selections to take.
        this.Reg_IsAllow.SelectedValue = @operator.GetAppSetting("Reg_IsAllow");
        this.Site_Mode.SelectedValue = @operator.GetAppSetting("Site_Mode");
        this.Reg_RewardsCount.Text = @operator.GetAppSetting("Reg_RewardsCount");
        this.Reg_IPRewardsCount.Text = @operator.GetAppSetting("Reg_IPRewardsCount");
        this.Site_Mode_NoRegTip.Text = @operator.GetAppSetting("Site_Mode_NoRegTip");
        this.Site_Mode_RedirectHtml.Text = @operator.GetAppSetting("Site_Mode_RedirectHtml");
    }

    protected void subbutton_Click(object sender, EventArgs e)
    {
        DateTime minValue = DateTime.MinValue;
        // This call sits before and outside the try, so an exception here doesn't reach the
        // failure alert.
        SSOCookieManager.AddLoginCookieToCurrent(Global.LoginUser.ID.ToString(), Global.SingleSignOnID(), Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), minValue);
        try
        {
            ConfigurationOperator @operator = new ConfigurationOperator();
            @operator.SetAppSetting("Reg_IsAllow", this.Reg_IsAllow.SelectedValue);
            @operator.SetAppSetting("Site_Mode", this.Site_Mode.SelectedValue);
            @operator.SetAppSetting("Reg_RewardsCount", this.Reg_RewardsCount.Text);
            @operator.SetAppSetting("Reg_IPRewardsCount", this.Reg_IPRewardsCount.Text);
            @operator.SetAppSetting("Site_Mode_NoRegTip", this.Site_Mode_NoRegTip.Text);
            @operator.SetAppSetting("Site_Mode_RedirectHtml", this.Site_Mode_RedirectHtml.Text);
            // Save and Dispose run only when every SetAppSetting succeeds. Any exception in the
            // block jumps to the failure alert instead.
            @operator.Save();
            @operator.Dispose();
            Common.Text.Tools.Alert("设置成功！");
        }
        catch
        {
            Common.Text.Tools.Alert("设置失败！");
        }
    }
}
