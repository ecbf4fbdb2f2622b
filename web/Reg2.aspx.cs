/*
 * Runs a registration page. POST requests carrying txtlogin or txtlogin2 get an immediate reply
 * that is either a "taken" message or an empty body. Other requests send signed-in users away,
 * bind the user-type list and apply the registration switch. The submit handler validates input in
 * a fixed order and creates the account through ClientReg2. It then grants the sign-up score and
 * marks a registration code as used. Finally it either sends the user to email verification or
 * signs them in and pays any promoter recorded in session, with SqlValue quoting every value
 * placed into the hand-built WHERE clauses.
 */
using System;
using System.Web;
using LogicLayer.Model;
using System.Web.UI.WebControls;
using Common.Text;

public partial class Reg2 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 界面调用 异步回调
        // POST covers both these lookup requests and ordinary postbacks such as the submit button;
        // only requests carrying txtlogin or txtlogin2 are answered here, and the rest fall
        // through to the normal page life cycle.
        if (Request.HttpMethod == "POST")
        {
            if (Request["txtlogin"] != null)
            {
                string txtlogin = Common.Text.Tools.SqlNoHtml(Request["txtlogin"].Trim());

                bool isexists = false;

                var usercondt1 = new LogicLayer.Model.UsersInfo();

                // The value is compared with openid, email, username and mobile alike among rows
                // with flag 0 or -1, fetching a single row since only existence matters; so a
                // nickname equal to someone's email also counts as taken.
                var userlistexists1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(usercondt1, "UsersView", 1, "( openid = '" + SqlValue(txtlogin) + "' or email='" + SqlValue(txtlogin) + "' or username='" + SqlValue(txtlogin) + "' or mobile='" + SqlValue(txtlogin) + "') and   (flag=0 or flag=-1) ", "");
                isexists = userlistexists1.Count > 0;

                if (isexists)
                {
                    Response.Write("昵称已经被注册");
                    // Response.End stops the page in both branches, so the caller gets either the
                    // message or an empty body and nothing below runs for this request.
                    Response.End();
                }
                else
                {
                    Response.End();
                }

            }


            if (Request["txtlogin2"] != null)
            {

                // Same lookup as above, but the value is cleaned with SqlNoHtml_Email so an email
                // address can be tested separately from a nickname.
                string txtlogin = Common.Text.Tools.SqlNoHtml_Email(Request["txtlogin2"].Trim());

                bool isexists = false;

                var usercondt1 = new LogicLayer.Model.UsersInfo();

                string wherestr = "( openid = '" + SqlValue(txtlogin) + "' or email='" + SqlValue(txtlogin) + "' or username='" + SqlValue(txtlogin) + "' or mobile='" + SqlValue(txtlogin) + "') and   (flag=0 or flag=-1) ";
                var userlistexists1 = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(usercondt1, "UsersView", 1, wherestr, "");

                isexists = userlistexists1.Count > 0;
                if (isexists)
                {
                    Response.Write("邮箱已经被注册");
                    Response.End();
                }
                else
                {
                    Response.End();
                }

            }

        }

        #endregion

        // Response.Redirect ends the request, so a signed-in visitor never reaches the binding or
        // the submit handler.
        if (Global.LoginUser.IsGuest == false)
        {
            Response.Redirect("index.html");
        }


        if (!this.Page.IsPostBack)
        {
            //用户类型
            System.Collections.Generic.IList<LogicLayer.Model.UserTypeInfo> userTypeInfoList = new System.Collections.Generic.List<LogicLayer.Model.UserTypeInfo>();
            // Only user types with Flag 0 and type 1 are offered, ordered by sequence, with
            // int.MaxValue meaning no row limit; bound on first load only, and btnSubmit_Click
            // later reads the selected value as the type ID.
            userTypeInfoList = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserTypeInfo>(new LogicLayer.Model.UserTypeInfo(),
                  int.MaxValue,
                  string.Format(" Flag=0  and type = 1  "),
                  " sequence asc ");

            Common.ControlOperation.BindControl.BindList<LogicLayer.Model.UserTypeInfo>
                (DropDownListType1, userTypeInfoList, "Name", "ID", true);
        }

        // When Reg_IsAllow returns 3, registration stays open only if the session holds
        // tuiguangreg; when it returns 2 it is closed for everyone.
        if (Global.Reg_IsAllow() == 2 || (Global.Reg_IsAllow() == 3 && Session["tuiguangreg"] == null))   //不允许注册
        {
            Response.Redirect(Global.UrlRoot() + "Login.aspx");
        }


        linkRefreshVerifierCode.NavigateUrl = "#";
        // The link itself goes nowhere; clicking it runs the verifier's RefreshCode script to load
        // a new image.
        linkRefreshVerifierCode.Attributes["onclick"] = this.BmImageVerifier1.RefreshCode;


    }


    /// <summary>
    /// Both lists start with a "-1" placeholder at index 0, and ddlProvince_SelectedIndexChanged
    /// passes that -1 on when the placeholder is chosen.
    /// </summary>
    protected void BindProvince()
    {
        ddlProvince.DataSource = LogicLayer.BLL.Province.GetProvinceList();
        ddlProvince.DataTextField = "ProvinceName";
        ddlProvince.DataValueField = "ProvinceID";
        ddlProvince.DataBind();

        ddlProvince.Items.Insert(0, new ListItem("-请选择-", "-1"));
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }

    protected void BindCityByProvinceID(int provinceID)
    {
        // For -1 the city list is emptied; otherwise DataBind replaces the items with that
        // province's cities. Either way a placeholder is put back at index 0, so the list is never
        // empty.
        if (provinceID != -1)
        {
            ddlCity.DataSource = LogicLayer.BLL.City.GetCityByProvinceID(provinceID);
            ddlCity.DataTextField = "CityName";
            ddlCity.DataValueField = "CityID";
            ddlCity.DataBind();
        }
        else
        {
            ddlCity.Items.Clear();
        }
        ddlCity.Items.Insert(0, new ListItem("-请选择-", "-1"));
    }

    protected void ddlProvince_SelectedIndexChanged(object sender, EventArgs e)
    {
        // int.Parse relies on every province value being numeric, which holds for the bound
        // ProvinceID values and the "-1" placeholder.
        BindCityByProvinceID(int.Parse(ddlProvince.SelectedValue));
    }



    #region   注册提交
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        // Stays -1 and is passed unchanged as the last argument of ClientReg2.
        int usertype = -1;

        // Each check below alerts, focuses the offending box and returns, so the first failing
        // rule wins and nothing is written until all pass.
        string email = Tools.SqlNoHtml_Email(TextBoxEmail.Text.Trim());
        if (string.IsNullOrEmpty(email))
        {
            Tools.Alert("请输入邮箱！");
            TextBoxEmail.Focus();
            return;
        }

        if (!string.IsNullOrEmpty(email) && !Common.Text.Check.IsEmail(email))
        {
            Tools.Alert("邮箱格式不正确！");
            TextBoxEmail.Focus();
            return;
        }


        //邮箱检测
        var usercondt = new LogicLayer.Model.UsersInfo();
        // The email is checked against all four identity columns, so an address already used as
        // someone's username or mobile is also rejected.
        var userlistexists = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(usercondt, "UsersView", 1, "( openid = '" + SqlValue(email) + "' or mobile='" + SqlValue(email) + "' or username='" + SqlValue(email) + "' or email='" + SqlValue(email) + "') and   (flag=0 or flag=-1) ", "");
        if (userlistexists.Count > 0)
        {
            Tools.Alert("你输入的邮箱已经被注册！");
            TextBoxEmail.Focus();
            return;
        }



        #region   自然人不允许修改 才读取

        // The nickname is read from the control named txtEmail, while the email comes from
        // TextBoxEmail; the length is tested after cleaning, so 20 characters pass and 21 fail.
        string uname = Tools.SqlNoHtml(txtEmail.Text.Trim());
        if (string.IsNullOrEmpty(uname))
        {
            Tools.Alert("请输入昵称！");
            txtEmail.Focus();
            return;
        }
        if (uname.Length > 20)
        {
            Tools.Alert("昵称长度不能超过20！");
            txtEmail.Focus();
            return;
        }
        //昵称检测
        bool isexists = false;
        userlistexists = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UsersInfo>(new LogicLayer.Model.UsersInfo(), "UsersView", 1, "( openid = '" + SqlValue(uname) + "' or email='" + SqlValue(uname) + "' or username='" + SqlValue(uname) + "' or mobile='" + SqlValue(uname) + "') and   (flag=0 or flag=-1) ", "");
        isexists = userlistexists.Count > 0;

        if (isexists)
        {
            Tools.Alert("您输入的昵称已被使用，请重新输入！");
            txtEmail.Focus();
            return;
        }


        //密码
        string pwd = txtPwd.Text.Trim();
        if (string.IsNullOrEmpty(pwd))
        {
            Tools.Alert("请输入密码！");
            txtPwd.Focus();
            return;
        }
        // Length is counted after Trim, so "  12345 " counts as 5 characters and is rejected.
        if (pwd.Length < 6)
        {
            Tools.Alert("密码长度不能小于6位！");
            txtPwd.Focus();
            return;
        }

        //确认密码
        string conpwd = txtConPwd.Text.Trim();
        if (string.IsNullOrEmpty(conpwd))
        {
            Tools.Alert("请输入确认密码！");
            txtConPwd.Focus();
            return;
        }
        if (pwd != conpwd)
        {
            Tools.Alert("两次密码输入不一致！");
            txtConPwd.Focus();
            return;
        }


        //注册码注册
        if (Global.Reg_IsAllowForRegCode() == 1)
        {
            //注册码
            string regcode = Tools.SqlNoHtml(TextBoxRegCode.Text.Trim());
            if (string.IsNullOrEmpty(regcode))
            {
                Tools.Alert("请输入注册码！");
                TextBoxRegCode.Focus();
                return;
            }
            System.Collections.Generic.IList<LogicLayer.Model.RegCodeInfo> regcodeInfolist = new System.Collections.Generic.List<LogicLayer.Model.RegCodeInfo>();
            // A code must exist with Flag 0 and must not have Status 1; if several rows share the
            // card number, only the first returned is checked.
            regcodeInfolist = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.RegCodeInfo>(new LogicLayer.Model.RegCodeInfo(),
                  int.MaxValue,
                  string.Format(" Flag=0 and cardno = '{0}'  ", SqlValue(regcode)),
                  "");
            if (regcodeInfolist.Count == 0)
            {
                Tools.Alert("注册码填写错误！");
                TextBoxRegCode.Focus();
                return;
            }

            if (regcodeInfolist[0].Status == 1)   //已注册
            {
                Tools.Alert("注册码已被使用！");
                TextBoxRegCode.Focus();
                return;
            }
        }


        //姓名
        string realname = txtName.Text.Trim();

        //手机
        string phone = txtPhone.Text.Trim();

        //QQ
        string qq = TextBoxQQ.Text.Trim();

        string remark = TextBoxMark.Text.Trim();


        //性别
        string sex = "女";
        // Sex defaults to the female value and switches to the male value only when RadioButtonSir
        // is checked.
        if (RadioButtonSir.Checked)
        {
            sex = "男";
        }


        //是否勾选了《用户服务协议》
        if (!CheckBoxAgree.Checked)
        {
            Tools.Alert("请先阅读并接受用户协议！");
            CheckBoxAgree.Focus();
            return;
        }

        // 验证码检测
        if (!this.BmImageVerifier1.IsCorrect(this.textBoxVarifierCode.Text, true))
        {
            // The typed code is cleared so a failed attempt needs fresh input.
            this.textBoxVarifierCode.Text = string.Empty;
            Tools.Alert("验证码输入错误！");
            textBoxVarifierCode.Focus();
            return;
        }

        #endregion


        // email is passed both as the first and the sixth argument; RadioButtonType2 maps to 2,
        // otherwise 0; line breaks in remark become <br> tags; the user type comes from
        // DropDownListType1 through int.Parse.
        LogicLayer.Model.UsersInfo userInfo =
            LogicLayer.BLL.Users.ClientReg2(email, uname, pwd, sex, phone, email, null, null, null, string.Empty, string.Empty, qq, string.Empty, string.Empty, Global.Reg_IsEmailValidate(), 0, RadioButtonType2.Checked ? 2 : 0, remark.Replace("\n", "<br>"), int.Parse(DropDownListType1.SelectedValue), usertype);

        #region  验证成功 执行以下操作

        // A positive ID means the account was created; anything else falls to the failure alert in
        // the else branch.
        if (userInfo.ID > 0)
        {
            string ip = Common.Web.IP.GetIPAddress();


            #region  注册送积分
            System.Collections.Generic.IList<LogicLayer.Model.UserScoreInfo> userScoreInfoList = new System.Collections.Generic.List<LogicLayer.Model.UserScoreInfo>();
            // Counts earlier sign-up rewards (Type 1) stored with this IP in transaction_id,
            // fetching at most Reg_RewardsCount rows.
            userScoreInfoList = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.UserScoreInfo>
                                    (new LogicLayer.Model.UserScoreInfo(),
                                    Global.Reg_RewardsCount(),
                                    string.Format(" Type={0}  and transaction_id='{1}'", 1, SqlValue(ip)),
                                    "");


            // A reward is given only when the configured score is positive and this IP has fewer
            // than Reg_IPRewardsCount rewards. For example, with a limit of 3, an IP with 2
            // earlier rewards gets one and an IP with 3 gets none; double.Parse throws if the
            // setting is not numeric.
            if (double.Parse(Global.Reg_GetScore()) > 0 && userScoreInfoList.Count < Global.Reg_IPRewardsCount())
            {
                LogicLayer.Model.UserScoreInfo userScoreInfo = new UserScoreInfo();
                userScoreInfo.UserID = userInfo.ID;//被赠送人
                userScoreInfo.RelID = userInfo.ID;
                userScoreInfo.Score = Convert.ToDouble(Global.Reg_GetScore());//赠送积分
                userScoreInfo.CreateTime = DateTime.Now;
                userScoreInfo.Type = 1;//注册送TYPE=1
                userScoreInfo.Flag = 0;
                // Storing the IP here is what lets the count above find this reward on later
                // registrations.
                userScoreInfo.transaction_id = ip;
                HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(userScoreInfo);


                LogicLayer.Model.MessageInfo message = new LogicLayer.Model.MessageInfo();
                // Sent from user 1 to the new user through ToUserID, with Type 1 and SysType 2,
                // the same shape as the promoter message further down.
                message.UserID = 1;
                message.Subject = @String.Format("{0}获取{1}{2}", @"注册", Convert.ToDouble(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                message.Content = String.Format(@"您在{3}在网站上进行{0}获取{1}{2}",
                    "注册",
                    Convert.ToDouble(Global.Reg_GetScore()),
                    Global.WebSite_ScoreName(),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                message.Flag = 0;
                message.IsRead = 0;
                message.ToUserIsRead = 1;
                message.CreateTime = DateTime.Now;
                message.Type = 1;
                message.SysType = 2;
                message.ToUserID = userInfo.ID;
                //插入消息数据
                HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(message);
            }
            #endregion


            #region 激活注册码
            if (Global.Reg_IsAllowForRegCode() == 1)
            {
                //注册码
                string regcode = Tools.SqlNoHtml(TextBoxRegCode.Text.Trim());
                System.Collections.Generic.IList<LogicLayer.Model.RegCodeInfo> regcodeInfolist = new System.Collections.Generic.List<LogicLayer.Model.RegCodeInfo>();
                // The code was validated before ClientReg2, so this lookup expects at least one
                // row and uses the first one's ID; the update sets Status 1, the use date and the
                // owner.
                regcodeInfolist = HostControler.BaseDalControl.GetTopListByCondition<LogicLayer.Model.RegCodeInfo>(new LogicLayer.Model.RegCodeInfo(),
                      int.MaxValue,
                      string.Format(" Flag=0 and cardno = '{0}'  ", SqlValue(regcode)),
                      "");

                var regCodeInfo = new RegCodeInfo();
                regCodeInfo.Status = 1;
                regCodeInfo.ID = regcodeInfolist[0].ID;
                regCodeInfo.UseDate = DateTime.Now;
                regCodeInfo.UserID = userInfo.ID;
                HostControler.BaseDalControl.Update<LogicLayer.Model.RegCodeInfo>(regCodeInfo);
            }
            #endregion



            #region 本站需要验证
            // Flag -1 marks an account that waits for email verification: it is not signed in,
            // only the promoter link is recorded, and the user goes to RegEmail.aspx.
            if (userInfo.Flag == -1)
            {

                //注册推广
                if (this.Session["tuiguang" + Request.Url.Host] != null)
                {
                    string tuigang = this.Session["tuiguang" + Request.Url.Host].ToString();
                    // The session value has the form "name;userID;score", so "name;42;5" gives
                    // promoter ID 42; any other field count is ignored, but the entry is still
                    // removed.
                    string[] s = tuigang.Split(';');
                    if (s.Length == 3)
                    {
                        int sendUserID = int.Parse(s[1]);

                        var tuiguangUser = new LogicLayer.Model.UsersInfo();
                        tuiguangUser.ID = userInfo.ID;
                        tuiguangUser.TuiguangUserID = sendUserID;
                        HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(tuiguangUser);


                    }

                    Session.Remove("tuiguang" + Request.Url.Host);
                }



                // The ID is encrypted and URL-encoded for the query string; Redirect ends the
                // request, so the sign-in and promoter score below never run for these accounts.
                Response.Redirect("RegEmail.aspx?uid=" + Server.UrlEncode(Common.Text.Encrypt.Encode(userInfo.ID.ToString())));
            }
            #endregion


            // Only the ID and the login fields are set on a fresh object for the database update;
            // the same values are then copied onto userInfo so the object stored as the current
            // user matches.
            LogicLayer.Model.UsersInfo userInfoNew = new UsersInfo();
            userInfoNew.ID = userInfo.ID;
            userInfoNew.LoginCount = userInfo.LoginCount + 1;
            userInfoNew.LastLoginTime = DateTime.Now;
            userInfoNew.LastLoginIP = Common.Web.IP.GetIPAddress();
            userInfoNew.SessionID = System.Web.HttpContext.Current.Session.SessionID;
            userInfoNew.Status = 1;
            HostControler.BaseDalControl.Update<LogicLayer.Model.UsersInfo>(userInfoNew);

            userInfo.LoginCount = userInfo.LoginCount + 1;
            userInfo.LastLoginTime = DateTime.Now;
            userInfo.LastLoginIP = Common.Web.IP.GetIPAddress();
            userInfo.SessionID = System.Web.HttpContext.Current.Session.SessionID;
            userInfo.Status = 1;


            // Assigning Global.LoginUser signs the new user in for this session; the single
            // sign-on cookie follows, with an Expires of DateTime.MinValue.
            Global.LoginUser = userInfo;


            //cookie中写入是否单点登录的判断
            DateTime Expires = DateTime.MinValue;
            SSOCookieManager.AddLoginCookieToCurrent(userInfo.ID.ToString(), Global.SingleSignOnID(),//单点登录的ID
                Global.SingleSignOnCookieName(), Global.SingleSignOnCookieDomain(), Expires);


            #region 分享推广赠送积分
            if (this.Session["tuiguang" + Request.Url.Host] != null)
            {
                string tuigang = this.Session["tuiguang" + Request.Url.Host].ToString();
                string[] s = tuigang.Split(';');
                // The entry is removed before parsing, so it is used at most once per session even
                // if parsing throws below.
                Session.Remove("tuiguang" + Request.Url.Host);
                if (s.Length == 3)
                {
                    string _ip = Common.Web.IP.GetIPAddress();

                    int sendUserID = int.Parse(s[1]);
                    string sendUserName = s[0];
                    // For "name;42;5" this credits 5 to user 42, with RelID pointing at the new
                    // user and Type 16 marking a promotion reward.
                    double _score = double.Parse(s[2]);
                    //赠送当前推广会员积分
                    LogicLayer.Model.UserScoreInfo userScoreInfoNew = new UserScoreInfo();
                    userScoreInfoNew.UserID = sendUserID; //被赠送人
                    userScoreInfoNew.RelID = userInfo.ID;//赠送人
                    userScoreInfoNew.Score = _score;
                    userScoreInfoNew.CreateTime = DateTime.Now; ;
                    userScoreInfoNew.Type = 16;  //注册推广
                    userScoreInfoNew.transaction_id = _ip;
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.UserScoreInfo>(userScoreInfoNew);

                    //消息通知
                    LogicLayer.Model.MessageInfo message = new LogicLayer.Model.MessageInfo();
                    message.UserID = 1;
                    message.Subject = @String.Format("{0}获取{1}{2}", "注册推广", _score, Global.WebSite_ScoreName());

                    message.Content =
                        String.Format(@"您的朋友【{0}】在{3}进行了注册，您因为注册推广获取{1}{2}",
              string.Format("<a href='../u-{0}.html' target='_blank'>{1}</a>", userInfo.ID, userInfo.UserName),
              _score,
              Global.WebSite_ScoreName(),
              DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    message.Flag = 0;
                    message.IsRead = 0;
                    message.ToUserIsRead = 1;
                    message.CreateTime = DateTime.Now;
                    message.Type = 1;
                    message.SysType = 2;
                    message.ToUserID = sendUserID;
                    //插入消息数据
                    HostControler.BaseDalControl.Insert<LogicLayer.Model.MessageInfo>(message);


                }
            }
            #endregion


            // Reached only after a successful registration that needs no email verification;
            // Redirect ends the request.
            Response.Redirect("usermanage/userdefault.aspx");
        }


        #endregion


        else
        {
            //失败提示
            Tools.Alert("注册失败！");
            return;
        }
    }
    #endregion


    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, turning O'Neil
    /// into O''Neil; null is returned as null.
    /// </summary>
    private static string SqlValue(string value)
    {
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Writes an HttpOnly cookie holding one value whose key is "tuiguang" plus type and whose
    /// value is type, so type "7" gives tuiguang7=7; Expires at DateTime.MaxValue keeps it
    /// effectively permanent.
    /// </summary>
    protected void WriteCookie(string cookieName, string type)
    {

        HttpCookie httpCookie = new HttpCookie(cookieName);
        httpCookie.HttpOnly = true;
        httpCookie.Values.Add("tuiguang" + type, type);

        httpCookie.Expires = DateTime.MaxValue;

        HttpContext.Current.Response.Cookies.Add(httpCookie);
    }
}
