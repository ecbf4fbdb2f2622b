/*
 * Loads a user profile for display from an encrypted id query value. On the first request
 * LoadCurUser fetches the user and stores it in ViewState. On postbacks curUser is restored from
 * ViewState, so ShareInfo and markup see the same user without a new query.
 */
using System;
using System.Web.UI;
using LogicLayer.Model;
using LogicLayer.BLL;
using HostControler;
using Common.Text;

/// <summary>
///UserBase 的摘要说明
/// </summary>
public class UserBase : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
  
    protected int _id;
    protected LogicLayer.Model.UsersInfo curUser;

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
    protected void Page_Load(object sender, EventArgs e)
    {
        // An id that does not decode to a nonzero integer leaves _id at 0, and the visitor is sent
        // to index.html with an alert.
        Int32.TryParse(Common.Text.Encrypt.Decode(Request.QueryString["id"]), out _id);
        if (_id ==0)
        {
            Tools.AlertAndRedirect("用户不存在！", "index.html");
            return;
        }
        if (!IsPostBack)
        {
            LoadCurUser();
        }
        if (ViewState["GetUserViewInfoByID"] != null)
        {
            curUser = (LogicLayer.Model.UsersInfo)ViewState["GetUserViewInfoByID"];
       
        }
    }
    /// <summary>
    /// Reports whether sindex is one of the semicolon-separated entries of curUser.ShareInfo: 1;3
    /// contains 3 but not 13. A null ShareInfo counts as empty, but curUser itself must be loaded.
    /// </summary>
    protected bool ShareInfo(string sindex)
    {
        string s = curUser.ShareInfo == null ? "" : curUser.ShareInfo;
        string[] ss = s.Split(';');
        bool Flag = false;
        foreach (string d in ss)
        {
            if (d == sindex)
            {
                Flag = true;
                break;
            }
        }
        return Flag;
    }
    protected void LoadCurUser()
    {
        curUser = Users.GetUserViewInfoByID(_id);
        ViewState["GetUserViewInfoByID"] = curUser;
    }
}
