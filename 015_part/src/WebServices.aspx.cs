/*
 * Serves a plain-text request API for FlexPaper documents and reader data. Page_Load picks a
 * handler by the "a" parameter, the handler writes a short reply, and Response.End then stops the
 * page. Most replies start with a status, "1" for success or "0;message" for failure, with fields
 * split by ';' and '$'. The bookmark, favorite and folder handlers require a signed-in user whose
 * ID matches the posted uid, and write through HostControler.BaseDalControl. SetBookFolder keeps
 * the user's folder list in session as "id:name|id:name", and a request with no "a" value signs
 * the user out.
 */
using System;
using System.Configuration;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LogicLayer.BLL;
using LogicLayer.Model;
using Common.Text;
 

    public partial class WebServices : System.Web.UI.Page
    {
        #region 变量部分
        /// <summary>
        /// Document ID parsed by LoadFlexPaperInfo; it stays 0 when the id text does not parse, and
        /// that method treats 0 as invalid.
        /// </summary>
        protected int _id = 0;
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {


            // A request without "a" takes the else branch and signs out, like a=logout; an unknown
            // "a" value writes nothing and ends with an empty reply.
            if (Request["a"] != null)
            {
                Response.Charset = "UTF-8";
                if (Request["a"] == "bookmark")
                {
                    DoBookMark();
                }
                else if (Request["a"] == "dealswfsize")
                {
                    DealSwfSize();
                }
                else if (Request["a"] == "keepadd")
                {
                    DoKeepAdd();
                }
                else if (Request["a"] == "keepsave")
                {

                    DoKeepSave();
                }

                else if (Request["a"] == "init")
                {
                    LoadFlexPaperInfo();
                }
                else if (Request["a"] == "search")
                {
                    LoadPDFSearch();
                }
                else if (Request["a"] == "logout")
                {
                    //注销
                    Global.Logout();
                    Response.Write("1");
                }
            }
            else
            {
                Global.Logout();
                Response.Write("1");
            }
            // Ends the request after the handler's text so no page markup follows the reply; in
            // ASP.NET this throws ThreadAbortException, so nothing after it runs.
            Response.End();
        }

        private void LoadPDFSearch()
        {
            // Search is not served here; the reply is always a failure status.
            Response.Write(string.Format("0;{0}", "no search"));
        }


        #region 加载FlexPaper信息
        private void LoadFlexPaperInfo()
        {



            // A missing id becomes an empty string and gets the "ID empty" reply; otherwise the
            // text is lower-cased and trimmed before parsing.
            string id = (Request["id"] ?? string.Empty).ToLower().Trim();
            if (string.IsNullOrEmpty(id))
            {
                Response.Write(string.Format("0;{0}", "ID不能为空！"));
                return;
            }
            // A non-numeric id is swallowed and leaves _id at 0, so the zero check below rejects
            // it, just as it rejects a literal "0".
            try
            {
                _id = int.Parse(id);
            }
            catch
            {

            }
            if (_id == 0)
            {
                Response.Write(string.Format("0;{0}", "ID参数错误！"));
                return;
            }

            //取得文档信息
            FlexPaperInfo fpInfo = FlexPaper.GetFlexPaperViewById(_id);
            // An ID with no document row gets the same reply as an unparsable ID.
            if (fpInfo == null)
            {
                Response.Write(string.Format("0;{0}", "ID参数错误！"));
                return;
            }

            //取得总页数
            int fpPages = fpInfo.FileCount;


            string pageSwfFile = string.Empty;
            // Pages the client may show; a FreePage below 1 means no limit, so FileCount is used.
            // Example: FileCount 50 and FreePage 5 give 5, while FreePage 0 gives 50.
            int freePageCount = fpInfo.FreePage < 1 ? fpInfo.FileCount : fpInfo.FreePage;


            //计算页面访问限制
            string[] flag = new string[1];
            // flag[0] is "1" for limited reading and "0" for full access, and reading starts
            // limited.
            flag[0] = "1";
            // Full access when IsOnline is 1, FreePage is 0, the free pages already cover every
            // page, or the user's level has IsFreeRead set to 1.
            if ((fpInfo.IsOnline == 1) || fpInfo.FreePage == 0 || fpInfo.FreePage >= fpInfo.FileCount || (Global.LoginUserLevel().IsFreeRead == 1))
            {
                flag[0] = "0";
            }
            else
            {

                IList<BookDownLoadInfo> mycomm = new List<BookDownLoadInfo>();
                // Otherwise only a signed-in user can gain full access, through the newest
                // download record for this document with Flag 0 and Type 1; guests stay limited.
                if (!Global.LoginUser.IsGuest)
                {
                    mycomm = HostControler.BaseDalControl.GetTopListByCondition<BookDownLoadInfo>(new BookDownLoadInfo(), 1, string.Format(" UserID='{0}' and docid='{1}' and Flag=0 and Type = 1 ", Global.LoginUser.ID, _id), " CreateTime desc ");
                    if (mycomm.Count > 0)
                    {
                        int allow_read_day = Global.Full_ReadLimitDays();
                        TimeSpan ts = DateTime.Now - mycomm[0].CreateTime;
                        // Days left equals the allowed days minus the whole days since that
                        // record. Example: with 30 allowed days, a record 30 days and 5 hours old
                        // gives 0 and is allowed; at 31 days it gives -1 and stays limited.
                        int read_left_day = allow_read_day - ts.Days;
                        if (read_left_day >= 0)
                        {
                            flag[0] = "0";
                        }
                    }
                }
            }


            // With full access, or for a RoleID 9 user on a document whose Flag is not 0, the page
            // limit rises to FileCount so the client gets the true total.
            if (flag[0] == "0" || (fpInfo.Flag != 0 && Global.LoginUser.RoleID == 9))
            {
                freePageCount = fpInfo.FileCount; //左右查看模式时，传递正确的总页面数给js.
            }


            // Per-page SWF pattern: root, FileRoot/, TempFileName with '\' turned to '/', its last
            // segment, then "[*,0].swf". Example: TempFileName "a\b" gives
            // ".../FileRoot/a/b/b[*,0].swf".
            pageSwfFile = Global.UrlRoot() + "FlexPaper/FileRoot/" + fpInfo.TempFileName.Replace("\\", "/") + "/" + fpInfo.TempFileName.Substring(fpInfo.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";
            // A non-empty VirtualRoot replaces both the site root and the FlexPaper/FileRoot/
            // prefix.
            if (!string.IsNullOrEmpty(fpInfo.VirtualRoot))
            {
                pageSwfFile = fpInfo.VirtualRoot + fpInfo.TempFileName.Replace("\\", "/") + "/" + fpInfo.TempFileName.Substring(fpInfo.TempFileName.LastIndexOf("\\") + 1).Replace("\\", "/") + "[*,0].swf";
            }
            // pageFiles is "pattern,FileCount", for example ".../b[*,0].swf,50".
            string pageFiles = string.Format("{0},{1}", pageSwfFile, fpInfo.FileCount);
            // When PageCount is above 1, the pattern becomes TempFileName + "/[*].swf" with no
            // page count, and TempFileName is used here without the backslash replacement.
            if (fpInfo.PageCount > 1)
            {
                //分块浏览模式
                pageFiles = Global.UrlRoot() + "FlexPaper/FileRoot/" + fpInfo.TempFileName + "/" + "[*].swf";
                if (!string.IsNullOrEmpty(fpInfo.VirtualRoot))
                {
                    pageFiles = fpInfo.VirtualRoot + fpInfo.TempFileName + "/" + "[*].swf";
                }
            }
           

            // Signed-in reply: "id;name;score;folders$pageFiles$freePageCount". ';' and '|' in the
            // name are swapped for other characters so the name cannot split the fields.
            if (!Global.LoginUser.IsGuest)
            {
                Response.Write(string.Format("{0};{1};{2};{3}${4}${5}", Global.LoginUser.ID, Server.HtmlEncode(Global.LoginUser.UserName.Replace(";", "；").Replace("|", "·")), Global.LoginUser.Score, GetBookFolder(Global.LoginUser.ID), pageFiles, freePageCount));
            }
            else
            {
                // Only arguments 4 and 5 appear in this format, so a guest gets just the
                // "$pageFiles$freePageCount" tail with no user fields in front of it.
                Response.Write(string.Format("${4}${5}", "", "", "0", "0", pageFiles, freePageCount));
            }

        }
        #endregion
        #region 保存新文件夹
        /// <summary>
        /// Files document id into folder p as a favorite. The user's newest active favorite of that
        /// document is moved to folder p, or a new row is inserted when there is none.
        /// </summary>
        private void DoKeepSave()
        {
            string errMsg = string.Empty;
            string uid = (Request["uid"] ?? string.Empty).ToLower().Trim();
            if (string.IsNullOrEmpty(uid))
            {
                Response.Write(string.Format("0;{0}", "用户ID不能为空！"));
                return;
            }
            string _p = Request["p"];

            if (string.IsNullOrEmpty(_p))
            {
                Response.Write(string.Format("0;{0}", "请选择文件夹！"));
                return;
            }
            // uid must equal the signed-in user's ID as text; a guest is refused even when the uid
            // matches.
            if (Global.LoginUser.IsGuest || uid != Global.LoginUser.ID.ToString())
            {
                Response.Write(string.Format("0;{0}", "用户ID错误！"));
                return;
            }

            

            string AID = Request["id"];
            if (string.IsNullOrEmpty(AID))
            {
                Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
                return;
            }


            // A non-numeric id or p throws inside this try and is reported as the generic save
            // failure.
            try
            {


                IList<BookFavoritesInfo> advert = new List<BookFavoritesInfo>();
                

                advert = HostControler.BaseDalControl.GetTopListByCondition<BookFavoritesInfo>(new BookFavoritesInfo(), 1, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", Global.LoginUser.ID, int.Parse(AID)), " CreateTime desc ");
                if (advert.Count > 0)
                {
                    // The row is updated only when the folder changes, so saving into the same
                    // folder writes nothing but still replies "1".
                    if (int.Parse(_p) != advert[0].FolderID)
                    {
                        advert[0].FolderID = int.Parse(_p);
                        HostControler.BaseDalControl.Update(advert[0]);
                    }
                }
                else
                {
                    BookFavoritesInfo a = new BookFavoritesInfo();

                    a.UserID = int.Parse(uid);
                    a.DocID = int.Parse(AID);
                    a.FolderID = int.Parse(_p);
                    a.CreateTime = DateTime.Now;
                    a.Flag = 0;


                    HostControler.BaseDalControl.Insert(a);
                }
                // Drops the cached favorites view from session so the next view reloads it with
                // this change.
                Session.Remove("BookFavoritesView");

                Response.Write("1");
            }
            catch
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("收藏失败")));
            }
        }
        #endregion
        #region 执行新建文件夹的操作
        /// <summary>
        /// Creates a folder named p for the signed-in user, then rebuilds the session folder list
        /// so it includes the new folder.
        /// </summary>
        private void DoKeepAdd()
        {
 
            string errMsg = string.Empty;
            string uid = (Request["uid"] ?? string.Empty).ToLower().Trim();
            if (string.IsNullOrEmpty(uid))
            {
                Response.Write(string.Format("0;{0}", "用户ID不能为空！"));
                return;
            }
            string _p = Request["p"];

            if (string.IsNullOrEmpty(_p))
            {
                Response.Write(string.Format("0;{0}", "文件夹名称不能为空！"));
                return;
            }
            if (Global.LoginUser.IsGuest || uid != Global.LoginUser.ID.ToString())
            {
                Response.Write(string.Format("0;{0}", "用户ID错误！"));
                return;
            }
           
            


            try
            {

                BookFolderInfo a = new BookFolderInfo();

                a.UserID = int.Parse(uid);
                a.Name = _p.Trim();
                a.CreateTime = DateTime.Now;
                a.Flag = 0;
                // Folders made here get IsDefault 1, while the fallback folder that SetBookFolder
                // creates gets 0.
                a.IsDefault = 1;
                int ret =   HostControler.BaseDalControl.Insert(a);
                SetBookFolder(a.UserID);
                // Replies "1;ret;name" with ret taken from Insert; ';' and ':' in the name are
                // swapped for other characters so it cannot split this reply.
                Response.Write(string.Format("1;{0};{1}", ret, Server.HtmlEncode(_p.Replace(";", "；").Replace(":", "："))));
            }
            catch
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("文件夹保存失败")));
            }
        }
        #endregion
        #region 执行设置书库的方法
        /// <summary>
        /// Stores the user's active folders, oldest first, in Session["BookFolderInfo"] as
        /// "id:name|id:name". Example: folders 3 "A" and 7 "B" give "3:A|7:B". A user with no
        /// folders gets a default folder inserted, and only that "id:name" is stored.
        /// </summary>
        public void SetBookFolder(int userid)
        {
            
 
            #region 图书文件夹

 

            IList<BookFolderInfo> xx = new List<BookFolderInfo>();

     

            // A row limit of int.MaxValue fetches every matching folder.
            xx = HostControler.BaseDalControl.GetTopListByCondition<BookFolderInfo>(new BookFolderInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}'  ", userid), " CreateTime ");


            string data = string.Empty;
            foreach (BookFolderInfo temp in xx)
            {
                data += string.Format("{0}:{1}|", temp.ID, temp.Name);
            }
            if (data == string.Empty)
            {

                string name = "默认文件夹";
                BookFolderInfo xxx = new BookFolderInfo();

                xxx.UserID = userid;
                xxx.Name = name;
                xxx.CreateTime = DateTime.Now;
                xxx.Flag = 0;
                xxx.IsDefault = 0;
                int ret = HostControler.BaseDalControl.Insert(xxx);
                data = string.Format("{0}:{1}", ret, name);

            }
            else
            {
                // Removes the trailing '|' that the loop leaves after the last entry.
                data = data.TrimEnd('|');
            }
            Session["BookFolderInfo"] = data;
            #endregion
        }
        #endregion

        #region 调整大小
        /// <summary>
        /// Saves width sw and height sh for document id. Only the document's owner or a RoleID 9
        /// user may change it.
        /// </summary>
        private void DealSwfSize()
        {
            string errMsg = string.Empty;
            string id = Request["id"];

            string sw = Request["sw"];

            string sh = Request["sh"];


            try
            {


                // The update object holds only ID, Width and Height from the request; the other
                // fields keep their defaults.
                FlexPaperInfo a = new FlexPaperInfo();

                a.ID = int.Parse(id);
                // A bad id, a failed lookup, or bad sizes all end in the same "failed" reply as a
                // refused user, so the client cannot tell them apart.
                if (HostControler.BaseDalControl.GetObjectByPK<FlexPaperInfo>(a.ID).UserID != Global.LoginUser.ID && Global.LoginUser.RoleID != 9)
                {
                    Response.Write(string.Format("0;{0}", Server.HtmlEncode("处理失败.")));
                    return;
                }
                a.Width = int.Parse(sw);
                a.Height = int.Parse(sh);
                

                HostControler.BaseDalControl.Update(a);
                Response.Write("1");
            }
            catch
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("处理失败.")));
            }
 
        }

        #endregion
        #region 书签的处理
        /// <summary>
        /// Saves page p as the user's bookmark for document id: the newest bookmark of that user
        /// and document, whatever its Flag, is set to the page and current time with Flag reset to
        /// 0, or a new row is inserted.
        /// </summary>
        private void DoBookMark()
        {
            string errMsg = string.Empty;
            string uid = (Request["uid"] ?? string.Empty).ToLower().Trim();
            if (string.IsNullOrEmpty(uid))
            {
                Response.Write(string.Format("0;{0}", "登录ID不能为空！"));
                return;
            }
            if (Global.LoginUser.IsGuest || uid != Global.LoginUser.ID.ToString())
            {
                Response.Write(string.Format("0;{0}", "用户ID错误！"));
                return;
            }
            string p = Request["p"];

            if (string.IsNullOrEmpty(p))
            {
                Response.Write(string.Format("0;{0}", "页数不能为空！"));
                return;
            }
            // id is not checked here; a missing or non-numeric id makes int.Parse throw inside the
            // try and gives the failure reply.
            string AID = Request["id"];

            try
            {

                IList<BookmarkInfo> cc = new List<BookmarkInfo>();

                cc = HostControler.BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), 1, string.Format("  UserID='{0}' and DocID='{1}' ", int.Parse(uid), int.Parse(AID)), " CreateTime desc ");

                BookmarkInfo xx = new BookmarkInfo();

                if (cc.Count > 0)
                {
                    xx = cc[0];
                    xx.PageIndex = int.Parse(p);
                    xx.CreateTime = DateTime.Now;
                    xx.Flag = 0;
                    HostControler.BaseDalControl.Update(xx);
                }
                else
                {

                    xx.UserID = int.Parse(uid);
                    xx.DocID = int.Parse(AID);
                    xx.PageIndex = int.Parse(p);
                    xx.CreateTime = DateTime.Now;
                    xx.Flag = 0;


                    HostControler.BaseDalControl.Insert(xx);
                }
                // Drops the cached bookmark view from session so the next view shows the new page.
                Session.Remove("BookMarkView");
                Response.Write("1");
            }
            catch
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("收藏失败.")));
            }
        }
        #endregion


        #region 处理注册
        /// <summary>
        /// 注册
        /// </summary>
        private void DoReg()
        {



            #region 获得参数

            string errMsg = string.Empty;
            string l = Request["l"].ToLower().Trim();
            if (string.IsNullOrEmpty(l))
            {
                Response.Write(string.Format("0;{0}", "登录名不能为空！"));
                return;
            }

            //【2】密码
            string p = Request["p"];

            if (string.IsNullOrEmpty(p))
            {
                Response.Write(string.Format("0;{0}", "密码不能为空！"));
                return;
            }

            //【5】Email

            string email = Request["e"];
            if (string.IsNullOrEmpty(email))
            {
                Response.Write(string.Format("0;{0}", "Email不能为空！"));
                return;
            }

            //【19】pdf或flash预览文件id
            string AID = Request["id"];
            if (string.IsNullOrEmpty(AID))
            {
                Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
                return;
            }
            #endregion
            #region 参数验证
            //验证邮箱
            if (!Common.Text.Check.IsEmail(email))
            {
                Response.Write(string.Format("0;{0}", "Email格式错误！"));
                return;
            }
            //验证用户名是否存在
            bool isExist = Users.IsExistEmail(0, l, 1);
            if (isExist)
            {
                Response.Write(string.Format("0;{0}", "用户名已经被注册！"));
                return;
            }
            if (Users.IsExistUserName(l))
            {
                Response.Write(string.Format("0;{0}", "用户名已经被注册！"));
                return;
            }
            bool e = Users.IsExistEmail(0, email);
            if (e)
            {
                Response.Write(string.Format("0;{0}", "邮箱已经被注册！"));
                return;
            }
            #endregion
            //提交注册
            UsersInfo user = Users.ClientReg(l, l, p, string.Empty, string.Empty, email, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, Global.Reg_IsEmailValidate(), 0);
            // When the new user's ID is not positive, nothing is written and the reply is empty.
            if (user.ID > 0)
            {
                #region 处理积分
                try
                {
                    #region 注册积分
                    //避免同一IP重复注册赠送积分
                    string ipaddress = Common.Web.IP.GetIPAddress();
                    IList<UserScoreInfo> ff = new List<UserScoreInfo>();

                    
                    // Fetches up to Reg_RewardsCount registration score rows (Type 1) whose
                    // transaction_id is this IP. The reward is given only while that count is
                    // below Reg_IPRewardsCount. Example: with a limit of 3 and a fetch limit of at
                    // least 3, two earlier rows still earn the score and three do not.
                    ff = HostControler.BaseDalControl.GetTopListByCondition<UserScoreInfo>(new  UserScoreInfo(), Global.Reg_RewardsCount(), string.Format(" Type={0}  and transaction_id='{1}'", 1, ipaddress), "");

                   



                    if (double.Parse(Global.Reg_GetScore()) > 0 && ff.Count < Global.Reg_IPRewardsCount())
                    {
                        UserScoreInfo a = new UserScoreInfo();
                        a.UserID = user.ID;
                        a.RelID = user.ID;
                        a.Score = double.Parse(Global.Reg_GetScore());
                        a.CreateTime = DateTime.Now;
                        a.Type = 1;
                        a.Flag = 0;
                        a.transaction_id = ipaddress;

                        HostControler.BaseDalControl.Insert(a);

                        // Also inserts a system message (SysType 2, from UserID 1) to the new user
                        // with the action, the score and the site's score name.
                        MessageInfo b = new LogicLayer.Model.MessageInfo();
                        b.UserID = 1;
                        b.Subject = string.Format("{0}获取{1}{2}", "注册", double.Parse(Global.Reg_GetScore()), Global.WebSite_ScoreName());
                        b.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                            "注册",
                            double.Parse(Global.Reg_GetScore()),
                            Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        b.Flag = 0;
                        b.IsRead = 0;
                        b.ToUserIsRead = 1;
                        b.CreateTime = DateTime.Now;
                        b.Type = 1;
                        b.SysType = 2;
                        b.ToUserID = user.ID;
                        HostControler.BaseDalControl.Insert(b);
                    }
                    #endregion
                    // Flag -1 takes the email activation branch, and the user is not signed in
                    // there.
                    if (user.Flag == -1)
                    {//邮箱验证模式
                        NewsInfo ni = News.GetNewsInfo(7);

                        // The mail body is news item 7 with placeholders filled and {pwd} blanked;
                        // {url} points to member.aspx with the user ID passed through
                        // Encrypt.Encode and then URL-encoded.
                        string mailContent = Server.HtmlDecode(ni.NewsContent).Replace("{websitename}", Global.WebSite_Name()).Replace("{username}", user.UserName).Replace("{pwd}", "").Replace("{websiteurl}", Global.UrlRoot()).Replace("{url}", Global.UrlRoot() + "member.aspx?uid=" + HttpUtility.UrlEncode(Encrypt.Encode(user.ID.ToString())));

                        if (Email.Send(ConfigurationManager.AppSettings["EmailSend_SendEmailAddress"].ToString(), user.Email, ni.NewsTitle, mailContent))
                        {
                            // Both outcomes use status 0 because the user is not signed in; only
                            // the message differs.
                            Response.Write(string.Format("0;{0}", "激活邮件已发送至您邮箱，请查收并激活！"));
                        }
                        else
                        {
                            Response.Write(string.Format("0;{0}", "激活邮件发送失败，请稍候再试！"));
                        }


                    }
                    else
                    { //免邮箱验证模式

                        //写登录COOKIE
                        Global.LoginUser = user;

                        // Otherwise the user is signed in at once and gets DoLogin's "1;..."
                        // layout, with score fixed at "10", bookmark 0 and an empty favorite
                        // folder.
                        Response.Write(string.Format("1;{0};{1};{2};{3};{4};{5}", user.ID, Server.HtmlEncode(user.UserName.Replace(";", "；")), "10", GetBookFolder(user.ID), 0, ""));
                    }
                }
                catch
                {
                    Response.Write(string.Format("0;{0}", Server.HtmlEncode("注册信息保存失败。")));
                }
                #endregion
            }
        }
        #endregion


        #region 处理计数(验证码重新获取机制)
        /// <summary>
        /// 登录
        /// </summary>
        private int DealLoginCount(string login)
        {

            // Counts calls for each session key: the first call stores 1 and each later call adds
            // 1. Example: three calls with the same key return 1, 2 and 3.
            if (HttpContext.Current.Session[login] != null)
            {
                HttpContext.Current.Session[login] = int.Parse(HttpContext.Current.Session[login].ToString()) + 1;
            }
            else
            {
                HttpContext.Current.Session.Add(login, 1);
            }

            return int.Parse(HttpContext.Current.Session[login].ToString());
        }

        #endregion

        #region 登录处理

        private void DoLogin()
        {
            #region 获得参数
            string errMsg = string.Empty;
            string l = Request["l"].ToLower().Trim();
            if (string.IsNullOrEmpty(l))
            {
                // This check and the password check reply with bare text, without the "0;" prefix
                // the other failures use.
                Response.Write("登录名不能为空");
                return;
            }

            //【2】密码
            string p = Request["p"];

            if (string.IsNullOrEmpty(p))
            {
                Response.Write("密码不能为空");
                return;
            }


            //【19】pdf或flash预览文件id
            string AID = Request["id"];
            if (string.IsNullOrEmpty(AID))
            {
                Response.Write(string.Format("0;{0}", "未传入资源ID ！"));
                return;
            }
            #endregion


            #region 登录验证

            //本站对登录名进行小写转换。
            UsersInfo user = Users.UserLogin(Server.HtmlEncode(l), p);
            if (user != null)
            {
                // Checks run in order: not activated (Flag -1), locked (Status -1), then negative
                // score. Only the negative-score branch ends the response here; the others reach
                // the end of the method.
                if (user.Flag == -1)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户还没有激活，请先激活！"));

                }
                else if (user.Status == -1)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与网站管理员联系！"));
                }

                else if (user.Score < 0)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户积分为负值，不能登录，请与联系管理员或客服！"));
                    Response.End();
                    return;
                }
                else if (user.Status == -1)
                {
                    Response.Write(string.Format("0;{0}", "您的帐户已经被锁定，请与网站管理员联系！"));
                }
                else
                {

                    // The user is signed in only after every check passes; LoginUser is set first
                    // because the score rows below read the ID from it.
                    Global.LoginUser = user;

                    string ipaddress = Common.Web.IP.GetIPAddress();
                    OperateLog.Add(user.ID, "登录", "登录成功", ipaddress);
                    //进行登录积分的处理



                    if (user.LastLoginTime.ToString("yyyy-MM-dd") != DateTime.Now.ToString("yyyy-MM-dd") && double.Parse(Global.Login_GetScore()) > 0)
                    {

                        // The daily login score is granted when the last login date, compared as
                        // yyyy-MM-dd text, differs from today and Login_GetScore is positive.
                        // Example: a last login yesterday at 23:59 and a login now at 00:01 earns
                        // it.
                        UserScoreInfo a = new UserScoreInfo();
                        a.UserID = Global.LoginUser.ID;
                        a.RelID = Global.LoginUser.ID;
                        a.Score = double.Parse(Global.Login_GetScore());
                        a.CreateTime = DateTime.Now;
                        a.Type = 11;


                        HostControler.BaseDalControl.Insert(a);

                        MessageInfo b = new LogicLayer.Model.MessageInfo();
                        b.UserID = 1;
                        b.Subject = string.Format("{0}获取{1}{2}", "登录", double.Parse(Global.Login_GetScore()), Global.WebSite_ScoreName());
                        b.Content = string.Format("您在{3}在网站上进行{0}获取{1}{2}",
                            "登录",
                             double.Parse(Global.Login_GetScore()),
                            Global.WebSite_ScoreName(), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        b.Flag = 0;
                        b.IsRead = 0;
                        b.ToUserIsRead = 1;
                        b.CreateTime = DateTime.Now;
                        b.Type = 1;
                        b.SysType = 2;
                        b.ToUserID = Global.LoginUser.ID;
                        HostControler.BaseDalControl.Insert(b);


                    }
                    string bookmk = "0";
                    int favid = 0;

                   

                    IList<BookFavoritesInfo> cc = new List<BookFavoritesInfo>();
                    cc = HostControler.BaseDalControl.GetTopListByCondition<BookFavoritesInfo>(new BookFavoritesInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", user.ID, AID), " CreateTime desc ");




                    // favid defaults to 1 and becomes the FolderID of the user's newest active
                    // favorite of this document when one exists.
                    favid = 1;
                    #region 收藏处理
                    if (cc.Count > 0)
                    {
                        favid = cc[0].FolderID;
                    }
                    #endregion

                    
                    IList<BookmarkInfo> cc2 = new List<BookmarkInfo>();
                    cc2 = HostControler.BaseDalControl.GetTopListByCondition<BookmarkInfo>(new BookmarkInfo(), int.MaxValue, string.Format(" Flag=0 and UserID='{0}' and docid='{1}'  ", user.ID, AID), " CreateTime desc ");


                    if (cc2.Count > 0)
                    {
                        // bookmk stays "0" unless an active bookmark exists, and then it holds the
                        // newest bookmark's page.
                        bookmk = cc2[0].PageIndex.ToString();
                    }




                    // Reply layout: "1;id;name;score;folders;bookmark page;favorite folder".
                    Response.Write(string.Format("1;{0};{1};{2};{3};{4};{5}", user.ID, Server.HtmlEncode(user.UserName.Replace(";", "；")), user.Score, GetBookFolder(user.ID), bookmk, favid));

   
                }

            }
            else
            {
                Response.Write(string.Format("0;{0}", Server.HtmlEncode("用户名或密码错误，请重新登录！")));
            }

            #endregion
        }
        #endregion

        #region 取得书橱信息
        /// <summary>
        /// 取得书橱信息
        /// </summary>
        /// <returns></returns>
        public string GetBookFolder(int userid)
        {
            // Always returns an empty string, so the folders field is empty in every reply built
            // with this method.
            return "";
        }
        #endregion

        #region 检验验证码是否正确
        public bool IsCorrect(string enterCode, string verfierID, bool ignoreCase)
        {
            // The expected code is read from the application cache under verfierID; a missing
            // entry or a null input returns false.
            string verfierCode = HttpContext.Current.Cache[verfierID] as string;

            if (verfierCode == null || enterCode == null)
            {
                return false;
            }

            // Equality comes from string.Compare; "AbC" and "abc" match only when ignoreCase is
            // true.
            if (string.Compare(verfierCode, enterCode, ignoreCase) == 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
