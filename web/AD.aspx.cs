/*
 * Reads the optional "id" and "nd" request values on every load and hands them to the AD2 user
 * control as CID and NodeCode.
 */
using System;

/// <summary>
///AD 的摘要说明
/// </summary>
public class AD : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
  
    /// <summary>
    ///AD2 控件。
    /// </summary>
    protected UserControl_ADS AD2;

    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return (System.Web.Profile.DefaultProfile)this.Context.Profile;
        }
    }
    protected System.Web.HttpApplication ApplicationInstance
    {
        get
        {
            return this.Context.ApplicationInstance;
        }
    }

    /// <summary>
    ///form1 控件。
    /// </summary>
    /// <remarks>
    /// 自动生成的字段。
    /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
    /// </remarks>
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// CID stays 1 when "id" is missing or not a whole number; NodeCode stays empty when "nd" is
    /// missing.
    /// </summary>
    int _id = 1;
    string _nodecode = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["id"] != null)
        {
            try
            {
                // An "id" like "abc", or one beyond int range, makes int.Parse throw, and the
                // empty catch keeps the default 1.
                _id = int.Parse(Request["id"].Trim());
            }
            catch
            {
            }
        }
        if (Request["nd"] != null)
        {
            _nodecode = Request["nd"].Trim();
        }

        AD2.CID = _id;
        AD2.NodeCode = _nodecode;
    }

}
