/*
 * Admin list of users, filtered by name, role, level, two user-type lists, institution status,
 * registration dates and DropDownListFlag, and shown one pager page at a time. Page_Load reads the
 * f query value, fills the filter lists once and loads the first page. LoadUsers and
 * btnExportAll_Click build the same filter string and call Users.GetQueryUsers; the export asks
 * for every row and writes an Excel file. Row commands on retUserList are limited to role 9 and
 * reset, delete, approve, recommend, unrecommend, lock or unlock a user, each logged on success.
 */
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;

using LogicLayer;
using LogicLayer.BLL;
using LogicLayer.Model;
using System.Data.SqlClient;
using Common.Web;
using Common.Text;
using Wuqi.Webdiyer;
using HostControler;
using Common.ControlOperation;

public partial class EU_UserManage_UserList : System.Web.UI.Page
{
    /// <summary>
    /// _flag comes from the f value. A value of 3 limits the list to users with Fax '1', the value
    /// set by the recommend command; other values preselect the matching institution option.
    /// </summary>
    protected int _flag = 0;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Request["f"] != null)
        {
            try
            {
                // A non-numeric f is ignored and leaves _flag at 0.
                _flag = int.Parse(Request["f"].Trim());
            }
            catch{ }
        }
        //加载角色列表
        if (!IsPostBack)
        {
            IList<RoleInfo> roleList = Role.GetRoles("");
            BindControl.BindList(ddlRole, roleList, "RoleName", "ID", true);
            IList<UsersLevelInfo> userslevel = new List<UsersLevelInfo>();
            // Only rows with Flag 0 are offered; int.MaxValue as the top count takes all of them,
            // ordered by creation time or by sequence.
            userslevel = BaseDalControl.GetTopListByCondition<UsersLevelInfo>(new UsersLevelInfo(), int.MaxValue, string.Format(@" Flag=0   "), " CreateTime asc ");

            BindControl.BindList(DropDownListUsersLevel, userslevel, "Name", "ID", true);
            IList<UserTypeInfo> usertype = new List<UserTypeInfo>();
            usertype = BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue, string.Format(@" Flag=0  and type = 0 "), " sequence asc ");

            BindControl.BindList(DropDownListType, usertype, "Name", "ID", true);
            usertype = new List<UserTypeInfo>();
            usertype = BaseDalControl.GetTopListByCondition<UserTypeInfo>(new UserTypeInfo(), int.MaxValue, string.Format(@" Flag=0  and type =1 "), " sequence asc ");

            BindControl.BindList(DropDownListType1, usertype, "Name", "ID", true);

            try
            {
                if (_flag != 3)
                {
                    // FindByValue returns null when no item has that value, and the resulting
                    // exception is swallowed, leaving the default selection.
                    DropDownListIsInstitutions.Items.FindByValue(_flag.ToString()).Selected = true;
                }
            }
            catch { }
            // LoadUsers runs after the lists are bound because it reads their selected values.
            LoadUsers(); 
        }
    }
    /// <summary>
    /// 加载用户列表
    /// </summary>
    protected void LoadUsers()
    {
        //用户名查询条件
        string userName = Server.HtmlEncode(txtUserName.Text.Trim());

        //角色查询条件
        string roleID = ddlRole.SelectedValue.ToString();

        //注册时间开始查询条件
        string beginTime = txtStartDate.Text.Trim();

        //注册时间结束查询条件
        string endTime = txtEndDate.Text.Trim();

        // 当前登录用户
        int curUserID = Global.LoginUser.ID;

        //用户级别查询条件
        string usersLevelID = DropDownListUsersLevel.SelectedValue.ToString();

        // Each active filter adds one clause, and each clause after the first is prefixed with "
        // and ", decided by whether extCondition is still empty. Example: institution "1", user
        // type "5" and _flag 3 give " IsInstitutions=1", then "  and  UserTypeID=5", then "  and
        // Fax='1'".
        string extCondition = "";
        string strIsInstitutions = DropDownListIsInstitutions.SelectedValue;

        string usertype = DropDownListType.SelectedValue;
        string usertype1 = DropDownListType1.SelectedValue;
        // "-1" in a list means no filter; any other value goes through int.Parse, so list values
        // must be numeric.
        if (strIsInstitutions != "-1")
        {
            extCondition += string.Format(" IsInstitutions={0}", int.Parse(strIsInstitutions));
        }

        if (usertype != "-1")
        {
            extCondition += string.Format(" {1} UserTypeID={0}", int.Parse(usertype), extCondition == "" ? "" : " and ");

        }

        if (usertype1 != "-1")
        {
            extCondition += string.Format(" {1} UserIdentityID={0}", int.Parse(usertype1), extCondition == "" ? "" : " and ");
        }
        if (_flag == 3)
        {            
            extCondition += string.Format(" {0} Fax='1'", extCondition == "" ? "" : " and ");
        }

        int _rowCount = 0;
        // The pager's StartRecordIndex and PageSize pick the page, and the total count comes back
        // through _rowCount to size the pager.
        IList<UsersInfo> users = LogicLayer.BLL.Users.GetQueryUsers(roleID, int.Parse(usersLevelID), userName,extCondition, beginTime, endTime, curUserID, int.Parse(DropDownListFlag.SelectedValue), AspNetPager1.StartRecordIndex, AspNetPager1.PageSize, out _rowCount);

        AspNetPager1.RecordCount = _rowCount;
        retUserList.DataSource = users;
        retUserList.DataBind();
    }

    /// <summary>
    /// 查询
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnQuery_Click(object sender, EventArgs e)
    {
        // A new query starts again at page 1, so the start index fits the new result count.
        AspNetPager1.CurrentPageIndex = 1;
        LoadUsers();
    }
   
    /// <summary>
    /// 翻页
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void AspNetPager1_PageChanged(object sender, EventArgs e)
    {
        LoadUsers();
    }
   
    /// <summary>
    /// 单个项命令处理程序
    /// </summary>
    /// <param name="source"></param>
    /// <param name="e"></param>
    protected void retUserList_OnItemCommand(object source, RepeaterCommandEventArgs e)
    {
        //权限检查
        if (Global.LoginUser.RoleID != 9)//超级管理员
        {
            // Any other role leaves without an alert or a reload.
            return;
        }

        int _curID = 0;
        // Appending "" turns a null argument into "", which TryParse maps to 0, and that value is
        // rejected below.
        int.TryParse(e.CommandArgument + "", out _curID);
        if (_curID == 0)
        {
            return;
        }

        if (e.CommandName == "ResetPassword")//重设密码
        {
            // The default Guid string begins with 8 hex digits, so the first 6 characters form a
            // 6-character hex password, for example "3f2a9c".
            string pwd = System.Guid.NewGuid().ToString().Substring(0, 6);
            bool _success = LogicLayer.BLL.Users.ResetPWD(_curID, pwd);
            // A failed reset returns early, so the log entry below is written only after a
            // successful reset, whether or not the email was sent.
            if (!_success)
            {
                Common.Text.Tools.Alert("密码重置失败！");
                return;
            }
            else
            {
                //发送email
                _success = SendEmail(_curID, pwd);
                if (_success == true)
                {
                    Common.Text.Tools.Alert("密码重置成功，邮件通知已成功发送！");
                }
                else
                {
                    Common.Text.Tools.Alert("密码重置成功，但邮件通知发送失败！");
                }
            }
            string _ip = Common.Web.IP.GetIPAddress();
            LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "重置密码", "重置成功", _ip);
        }
        else if (e.CommandName == "DeltUser")//删除
        {
            bool _Deleted = false;
            // On success the list is reloaded after the UsersDesc_index application entry is
            // removed.
            _Deleted = LogicLayer.BLL.Users.RemoveUserByID(_curID);
            if (!_Deleted)
            {
                Common.Text.Tools.Alert("删除失败！");
            }
            else
            {
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "删除用户数据", "删除成功", _ip);

                //清空缓存
                Application.Remove("UsersDesc_index");
                LoadUsers();//加载列表
            }
        }
        else if (e.CommandName == "pass")//审核
        {
            bool _pass = false;
            UsersInfo ui = new UsersInfo();
            ui.ID = _curID;
            // Approval sets only IsInstitutions to 1, on an object that carries the user's ID.
            ui.IsInstitutions = 1;

            _pass = BaseDalControl.Update<UsersInfo>(ui);
            if (!_pass)
            {
                Common.Text.Tools.Alert("审核失败！");
            }
            else
            {
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "审核机构用户数据", "审核成功", _ip);
                LoadUsers();//加载列表
            }
        }//审核结束
        //推荐
        else if (e.CommandName == "tuijian")
        {
            bool _tj = false;
            UsersInfo ui = new UsersInfo();
            ui.ID = _curID;
            // Fax "1" marks a recommended user, the same value the _flag 3 filter looks for. After
            // a successful update the UserTop_index application entry is removed.
            ui.Fax = "1";
            ui.UpdateDate = DateTime.Now;
            _tj = BaseDalControl.Update<UsersInfo>(ui);
            if (!_tj)
            {
                Common.Text.Tools.Alert("推荐失败！");
            }
            else
            {
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "推荐用户至首页", "推荐成功", _ip);
                System.Web.HttpContext.Current.Application.Remove("UserTop_index");
                LoadUsers();//加载列表
            }
        }//推荐结束
        else if (e.CommandName == "tuijianc")
        {
            bool _tj = false;
            UsersInfo ui = new UsersInfo();
            ui.ID = _curID;
            // Unrecommending writes Fax "0" and also removes UserTop_index, so the recommended
            // list is rebuilt without this user.
            ui.Fax = "0";
            ui.UpdateDate = DateTime.Now;
            _tj = BaseDalControl.Update<UsersInfo>(ui);
            if (!_tj)
            {
                Common.Text.Tools.Alert("取消推荐失败！");
            }
            else
            {
                System.Web.HttpContext.Current.Application.Remove("UserTop_index");
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "取消推荐用户至首页", "取消成功", _ip);
                LoadUsers();//加载列表
            }
        }//取消推荐结束
        else if (e.CommandName == "LimitUser")
        {
            UsersInfo ui = new UsersInfo();
            ui.ID = _curID;
            // Status -1 is written to lock a user; LimitUser2 writes 0 to unlock.
            ui.Status = -1;
            bool _limited = HostControler.BaseDalControl.Update<UsersInfo>(ui);
            if (!_limited)
            {
                Common.Text.Tools.Alert("锁定用户失败！");
                return;
            }
            else
            {
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "锁定用户", "锁定成功", _ip);
                LoadUsers();
                return;
            }
        }
        else if (e.CommandName == "LimitUser2")
        {
            UsersInfo ui = new UsersInfo();
            ui.ID = _curID;
            ui.Status = 0;
            bool _limited = HostControler.BaseDalControl.Update<UsersInfo>(ui);
            if (!_limited)
            {
                Common.Text.Tools.Alert("解除锁定用户失败！");
                return;
            }
            else
            {
                string _ip = Common.Web.IP.GetIPAddress();
                LogicLayer.BLL.OperateLog.Add(Global.LoginUser.ID, "解除锁定用户", "解除锁定成功", _ip);
                LoadUsers();
                return;
            }
        }
    }
    /// <summary>
    /// Returns false without sending when uid is 0 or no user has that ID. Otherwise the body is
    /// news item 9's content, HTML-decoded, with {websitename}, {username}, {pwd} and {websiteurl}
    /// filled in and {url} cleared. It is sent from the EmailSend_SendEmailAddress setting to the
    /// user's Email, with the item's title as subject.
    /// </summary>
    private bool SendEmail(int uid,String newpwd)
    {
        //发送EMail
        if (uid != 0)
        {
            UsersInfo user = BaseDalControl.GetObjectByPK<UsersInfo>(uid);
            if (user != null)
            {
                NewsInfo news_info = News.GetNewsInfo(9);
                string body_emailtext = Server.HtmlDecode(news_info.NewsContent).Replace("{websitename}", Global.WebSite_Name()).Replace("{username}", user.UserName).Replace("{pwd}", newpwd).Replace("{websiteurl}", Global.UrlRoot()).Replace("{url}", "");
                string emailaddress = System.Configuration.ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString();
                return Common.Web.Email.Send(emailaddress, user.Email, news_info.NewsTitle, body_emailtext);
            }
        }
        return false;
    }
    /// <summary>
    /// 导出
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void btnExportAll_Click(object sender, EventArgs e)
    {
        //用户名查询条件
        string userName = Server.HtmlEncode(txtUserName.Text.Trim());

        //角色查询条件
        string roleID = ddlRole.SelectedValue.ToString();

        //注册时间开始查询条件
        string beginTime = txtStartDate.Text.Trim();

        //注册时间结束查询条件
        string endTime = txtEndDate.Text.Trim();

        //当前登录用户
        int curUserID = Global.LoginUser.ID;

        //用户级别查询条件
        string usersLevelID = DropDownListUsersLevel.SelectedValue.ToString();

        // Builds the same filter as LoadUsers. The joiner for UserTypeID tests strIsInstitutions
        // here, which gives the same result, because extCondition is non-empty at that point only
        // when the institution clause was added.
        string extCondition = "";
        string strIsInstitutions = DropDownListIsInstitutions.SelectedValue;
        string usertype = DropDownListType.SelectedValue;
        string usertype1 = DropDownListType1.SelectedValue;

        if (strIsInstitutions != "-1")
        {
            extCondition += string.Format(" IsInstitutions={0}", int.Parse(strIsInstitutions));
        }

        if (usertype != "-1")
        {
            extCondition += string.Format(" {1} UserTypeID={0}", int.Parse(usertype), strIsInstitutions == "-1" ? "" : " and ");

        }

        if (usertype1 != "-1")
        {
            extCondition += string.Format(" {1} UserIdentityID={0}", int.Parse(usertype1), extCondition == "" ? "" : " and ");
        }
        if (_flag == 3)
        {
            extCondition += string.Format(" {0} Fax='1'", extCondition == "" ? "" : " and ");
        }

        int _rowCount = 0;
        // Start index 1 with page size int.MaxValue asks for every matching row in one call,
        // whatever page the pager is on.
        IList<UsersInfo> users = LogicLayer.BLL.Users.GetQueryUsers(roleID, int.Parse(usersLevelID), userName, extCondition, beginTime, endTime, curUserID, int.Parse(DropDownListFlag.SelectedValue), 1, int.MaxValue, out _rowCount);
       // An empty result ends with an alert and no file is produced.
       if (users.Count == 0)
        {
            Tools.Alert("没有要导出的数据！");
            return;
        }
        // The two arrays are parallel: header i is filled from property i, so both must keep the
        // same length (20) and the same order.
        string[] columns = new string[] { "用户名", "姓名", "角色","用户级别","用户级别开始日期","登录次数", "下载次数", "账户余额","总收入","手机","邮箱","QQ","FAX", "地址","邮编","职务","用户分类",
            "用户类型(0:个人用户 1:机构用户 2:申请机构用户)","被关注人数","注册时间"};
        string[] propertyNames = new string[] { "UserName", "Name", "RoleName", "UsersLevelName", "UsersLevelBeginDate", "LoginCount", "DownLoadCount","Score","giveScore", "Mobile","Email", "Phone", "Fax",
            "Address","PostCode","Title","UserTypeName","IsInstitutions","UserFocus","Regdate"};
        Common.DataOperation.FileOperation.ExportToExcel<UsersInfo>(this.Page, "User", users, columns, propertyNames, null, true);

    }

    /// <summary>
    /// The encrypted ID is URL-encoded so it can be placed in a query string.
    /// </summary>
    protected string  EncryptID(string ID)
    {
        string url = HttpUtility.UrlEncode(Encrypt.Encode(ID));
        return url;
    }
}
