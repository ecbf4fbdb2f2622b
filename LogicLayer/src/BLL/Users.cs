/*
 * Provides static operations on user accounts and their related records: creating users by an
 * administrator, by self-registration and by spreadsheet import, editing, soft deletion, password
 * changes, login, and queries that mostly pass through to DAL.DB_Users. Each account creation
 * follows the same order: build a UsersInfo, hash the password with Hosts.GetMD5_New, insert it
 * through BaseDalControl, read the new row back by openid (limited to flag 0 or -1) to learn its
 * ID, then insert a default BookFolderInfo and one or more BookShareFolderInfo rows owned by that
 * ID. The four import methods share a second pattern: save the uploaded xls/xlsx into ~/Template/,
 * read it into a DataTable, write an outcome for each row into a result column placed first, and
 * delete the file before returning the table. Updates are sent as UsersInfo objects that carry the
 * ID plus only the properties the method assigns. Text placed into SQL conditions first goes
 * through EscapeSql.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Web;

using Common.Text;
using Common.DataOperation;
using LogicLayer.Model;
using HostControler;

namespace LogicLayer.BLL
{
    /// <summary>
    /// Holds no fields and every member is static, so calls share state only through the database,
    /// the current HttpContext and the files under ~/Template/.
    /// </summary>
    public class Users
    {
        /// <summary>
        /// 新增管理员
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="name"></param>
        /// <param name="roleID"></param>
        /// <param name="mobile"></param>
        /// <param name="email"></param>
        /// <param name="address"></param>
        /// <param name="postcode"></param>
        /// <param name="gender"></param>
        /// <param name="company"></param>
        /// <param name="title"></param>
        public static bool AddNewUser(int addUserId, string userName, string password, string name, int roleID, string province, string city, string mobile, string phone, string email, string fax, string address, string postcode, string gender, string company, string title, int userslevelID, int typeid, int UserIdentityID, int inst, string mark)
        {
            // The account is assembled in memory and nothing reaches the database until the Insert
            // call below; this method does not validate roleID, typeid or the other values passed
            // in.
            UsersInfo userInfo = new UsersInfo();
            userInfo.UserName = name;
			// userName becomes openid, the key the read-back below searches on, while name fills
			// both UserName and Name.
			userInfo.openid = userName;
            //username存真实姓名
            userInfo.Password = Hosts.GetMD5_New(password);
            userInfo.Name = name;
            userInfo.RoleID = roleID;
            userInfo.Province = province;
            userInfo.City = city;
            userInfo.Mobile = mobile;
            userInfo.Phone = phone;
            userInfo.Email = email;
            userInfo.Address = address;
            userInfo.PostCode = postcode;
            userInfo.Gender = gender;
            userInfo.IsInstitutions= inst;
            userInfo.Mark = mark; 
            // typeid, UserIdentityID and userslevelID use -1 to mean "leave unassigned"; any other
            // value, including 0, is stored.
            if (typeid != -1)
                userInfo.UserTypeID = typeid;

            if (UserIdentityID != -1)
                userInfo.UserIdentityID = UserIdentityID;

            // Assigning a level also stamps its begin date with the current server time, the same
            // pairing EditUser applies when the level changes.
            if (userslevelID != -1)
            {
                userInfo.UsersLevelID = userslevelID;
                userInfo.UsersLevelBeginDate = DateTime.Now;
            }
            //公司名称用ID
            if (string.IsNullOrEmpty(company)) {
                // An empty or null company becomes "-1" so int.Parse below yields -1 instead of
                // throwing; a non-numeric company still makes int.Parse throw FormatException
                // before anything is inserted.
                company = "-1";
            }
            userInfo.CompanyID = int.Parse(company);
            userInfo.Title = title;

            // The Insert result is not used. Success is judged only by whether the read-back below
            // finds the row, and this method does not call IsExistopenid beforehand.
            BaseDalControl.Insert(userInfo);
            int uid = 0;
            // Reads at most one Users row whose openid equals userName and whose flag is 0 or -1,
            // so rows soft-deleted by RemoveUserByID (flag 1) are not matched.
            IList<UsersInfo> users = BaseDalControl.GetTopListByCondition(new UsersInfo(), "Users", 1, "openid = '" + EscapeSql(userName) + "' and (flag=0 or flag=-1) ", "");
            // A count of 1 means the row was found. Otherwise ID stays 0, which the check below
            // treats as failure: it returns false without creating folders or writing a log.
            if (users.Count == 1)
            {
                userInfo.ID = users[0].ID;
            }
            else
            {
                userInfo.ID = 0;//失败
            }
            uid = userInfo.ID;
            if (uid == 0)
            {
                return false;
            }
            else
            {
                // The default folder and the public share folder can only be created once the ID
                // is known, because both rows are keyed by UserID. Their Insert results are not
                // checked, so true is returned even if those inserts fail.
                BookFolderInfo bookFolderInfo = new BookFolderInfo();
                bookFolderInfo.UserID = uid;
                bookFolderInfo.Name = "默认文件夹";
                bookFolderInfo.CreateTime = DateTime.Now;
                bookFolderInfo.Flag = 0;
                bookFolderInfo.IsDefault = 0;
                BaseDalControl.Insert(bookFolderInfo);

                //增加分享文件夹标签
                BookShareFolderInfo bsfInfo = new BookShareFolderInfo();
                bsfInfo.UserID = uid;
                bsfInfo.Name = "公开分享目录";
                bsfInfo.CreateTime = DateTime.Now;
                bsfInfo.Description = "系统默认公开分享目录，该文件夹中的文件是所有用户都能看见的";
                bsfInfo.Flag = 0;
                bsfInfo.IsDefault = 0;
                bsfInfo.OpenType = 0;
                BaseDalControl.Insert(bsfInfo);

                // The operation log records addUserId as the actor, not the new user, together
                // with the caller's IP address.
                string ip = Common.Web.IP.GetIPAddress();
                OperateLog.Add(addUserId, "新增管理员用户", "新增成功", ip);

                return true;
            }
        }

        /// <summary>
        /// 批量导入会员信息
        /// </summary>
        /// <param name="addUserId">登记人</param>
        /// <param name="upFile">上传的文件</param>
        /// <param name="errMsg">返回操作的结果信息</param>
        /// <returns></returns>
        public static System.Data.DataTable ImportUsers(int addUserId, HttpPostedFile upFile, ref string errMsg)
        {
            // An empty FileName means no file was chosen. The reason goes into errMsg and the web
            // log, and null is returned; a non-null table is the only success signal from this
            // method.
            if (string.IsNullOrEmpty(upFile.FileName))
            {
                errMsg = "请先选择一个文件";
                Common.Log.WebLogs.Add("upload_user", "", errMsg, "", "", "", "", "");
                return null;
            }
            //上传文件
            string uploadDir = HttpContext.Current.Server.MapPath("~/Template/");
            // Only these extensions are passed to UploadFile. On success saveFile receives the
            // stored file name, and on failure the same variable carries the error text, which is
            // why it is both appended to errMsg and logged.
            string[] fileTypes = { ".xls", ".xlsx" };
            string saveFile = string.Empty;
            if (!FileOperation.UploadFile(upFile, fileTypes, 4000000, uploadDir, ref saveFile))
            {
                errMsg = "上传文件失败：" + saveFile;
                Common.Log.WebLogs.Add("upload_user", "", saveFile, "", "", "", "", "");
                return null;
            }
            // The stored name is joined to the upload directory to form the path used for reading
            // and later deletion. The extension comes from the client's original file name and
            // tells the Excel reader which format to expect.
            string fileName = saveFile;
            string fileType = System.IO.Path.GetExtension(upFile.FileName);
            string filePath = uploadDir + fileName;
            // saveFile is cleared because GetDataListFromExcel reuses it as an error
            // out-parameter, so any non-empty value after that call means reading failed.
            saveFile = string.Empty;

            // Reads all columns ("*") into a DataTable. Its headers must include every Chinese
            // caption used below, because DataRow's string indexer throws ArgumentException for a
            // missing column.
            DataTable dt = FileOperation.GetDataListFromExcel(filePath, "*", fileType, ref saveFile);
            // Each early exit after a successful upload deletes the saved file, so a failed import
            // leaves nothing behind in ~/Template/.
            if (!string.IsNullOrEmpty(saveFile))
            {
                errMsg = saveFile;
                Common.Log.WebLogs.Add("upload_user", "", saveFile, "", "", "", "", "");
                FileOperation.DeleteFile(filePath);
                return null;
            }
            // A readable but empty sheet is also rejected. saveFile is empty at this point, so the
            // web-log entry carries only its category.
            if (dt == null || dt.Rows.Count == 0)
            {
                errMsg = "未能从Excel中读到数据";
                Common.Log.WebLogs.Add("upload_user", "", saveFile, "", "", "", "", "");
                FileOperation.DeleteFile(filePath);
                return null;
            }

            // "set nocount on;" is sent ahead of the level query to suppress SQL Server row-count
            // messages.
            StringBuilder sb = new StringBuilder("set nocount on;");
            //用户级别
            sb.Append("select ID,Name from UsersLevel where flag=0");
            DataTable dtLevel = SQLPlus.ExecuteDataTable(CommandType.Text, sb);
            // Maps each active level's Name to its ID so a row can give its level by name.
            // Dictionary.Add throws ArgumentException if two active levels share a name, which
            // aborts the import before any row is processed.
            Dictionary<string, int> userLevelDic = new Dictionary<string, int>();
            DataRow dr = null;
            for (int i = 0; i < dtLevel.Rows.Count; i++)
            {
                dr = dtLevel.Rows[i];
                userLevelDic.Add(Convert.ToString(dr["Name"]), Convert.ToInt32(dr["ID"]));
            }

            //上传结果
            if (!dt.Columns.Contains("上传结果"))
            {
                // The result column is created only when the sheet lacks one, and it is moved to
                // ordinal 0 so it appears first in the returned table. An existing column with
                // that name is reused, and every row's value in it is overwritten by one of the
                // outcome branches below.
                dt.Columns.Add("上传结果");
                dt.Columns["上传结果"].SetOrdinal(0);
            }
            //循环判断并上传数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row collects all of its validation errors in sbErrMsg before deciding, so
                // one bad row reports every problem at once and never stops later rows.
                DataRow row = dt.Rows[i];
                //验证错误提示语
                StringBuilder sbErrMsg = new StringBuilder();

                //验证：用户名不能为空
                string userName = string.Concat(row["用户名"]).Trim();
                // A blank name fails. Otherwise the existence check receives the HTML-encoded
                // name, while the insert below stores the raw trimmed name as openid.
                if (string.IsNullOrEmpty(userName))
                {
                    sbErrMsg.Append("用户名不能为空；<br />");
                }
                else if (IsExistUserName(HttpContext.Current.Server.HtmlEncode(userName)))
                {
                    sbErrMsg.Append("用户名已存在；<br />");
                }

                //验证：密码不能为空
                string password = string.Concat(row["密码"]).Trim();
                // Passwords must have at least 6 characters after trimming; for example, "12345"
                // fails and "123456" passes.
                if (string.IsNullOrEmpty(password))
                {
                    sbErrMsg.Append("密码不能为空；<br />");
                }
                else if (password.Length < 6)
                {
                    sbErrMsg.Append("密码长度不能小于6位；<br />");
                }

                //验证：初始积分填数字
                Double score = 0;
                // A blank score is allowed and stays 0. A non-numeric value makes Double.Parse
                // throw, which is caught and reported. Only a score above 0 later creates a score
                // record, so a negative score passes validation but is never recorded.
                string score_str = string.Concat(row["初始积分"]).Trim();
                if (!string.IsNullOrEmpty(score_str))
                {
                    try
                    {
                        score = Double.Parse(score_str);
                    }
                    catch
                    {
                        sbErrMsg.Append("初始积分请填写数字<br />");
                    }
                }

                //验证：用户级别，只能填 系统支持的用户级
                string userLevelName = string.Concat(row["用户级别"]).Trim();
                // userLevelID stays -1 unless the trimmed name matches an active level exactly,
                // using the Dictionary's default case-sensitive string comparison.
                int userLevelID = -1;
                if (string.IsNullOrEmpty(userLevelName))
                {
                    sbErrMsg.Append("用户级别不能为空；<br />");
                }
                else if (!userLevelDic.ContainsKey(userLevelName))
                {
                    sbErrMsg.Append("用户级别不存在；<br />");
                }
                else userLevelID = userLevelDic[userLevelName];

                //性别未填，默认：保密
                string gender = string.Concat(row["性别"]).Trim();
                // A blank gender is replaced with the string form of EnumCommon.GetSex(0) instead
                // of being reported as an error.
                if (string.IsNullOrEmpty(gender)) gender = Convert.ToString(EnumCommon.GetSex(0));

                string name = string.Concat(row["姓名"]).Trim();

                // Every imported user gets role 1, because the sheet has no role column.
                int roleID = 1;

                string mobile = string.Concat(row["手机号码"]).Trim();
                // Mobile and email are optional: each is validated with Common.Text.Check only
                // when it is non-empty.
                if (!string.IsNullOrEmpty(mobile) && !Common.Text.Check.IsMobile(mobile))
                {
                    sbErrMsg.Append("手机号码格式不正确（手机号可空）；<br />");
                }

                string email = string.Concat(row["电子邮件"]).Trim();
                if (!string.IsNullOrEmpty(email) && !Common.Text.Check.IsEmail(email))
                {
                    sbErrMsg.Append("电子邮件格式不正确（电子邮件可空）；<br />");
                }

                //获取了错误信息，则无需上传到数据库，直接返回报错信息
                if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                {
                    // Any collected message marks the row as failed and skips the insert. The row
                    // keeps its original values plus the failure text.
                    row["上传结果"] = string.Format("上传失败：{0}！", sbErrMsg.ToString().TrimEnd('；'));
                    continue;
                }

                //最后验证通过，上传会员到会员表
                UsersInfo info = new UsersInfo();
                // Uses the same mapping as AddNewUser: the sheet's user name becomes openid, the
                // real name fills UserName and Name, and the password is hashed with the same
                // function that UserLogin applies before its lookup.
                info.UserName = name;
				info.openid = userName;
                info.Password = Hosts.GetMD5_New(password);
                info.Mobile = mobile;
                info.Email = email;
                info.Gender = gender;
                info.RoleID = roleID;
                info.Name = name;
                info.UsersLevelID = userLevelID; 
                // The Insert return value is not used; as in AddNewUser, success is decided by
                // reading the row back by openid.
                BaseDalControl.Insert(info);


                //获取新注册的会员ID，以创建文件单位和分享文件夹
                int newUserid = 0;
                IList<UsersInfo> users = BaseDalControl.GetTopListByCondition(new UsersInfo(), "Users", 1, "openid = '" + EscapeSql(userName) + "' and (flag=0 or flag=-1) ", "");
                if (users.Count == 1)//注册成功
                {
                    newUserid = users[0].ID;
                }
                // A failed read-back leaves newUserid at 0 and records a database failure for this
                // row; no folders or score are created for it.
                if (newUserid == 0)
                {
                    row["上传结果"] = "上传失败：插入数据库失败！";
                    continue;
                }
                else//注册成功，创建文件单位和分享文件夹
                {
                    // Successful rows get the same default folder and public share folder as
                    // AddNewUser, and these inserts are not checked either.
                    BookFolderInfo bookFolderInfo = new BookFolderInfo();
                    bookFolderInfo.UserID = newUserid;
                    bookFolderInfo.Name = "默认文件夹";
                    bookFolderInfo.CreateTime = DateTime.Now;
                    bookFolderInfo.Flag = 0;
                    bookFolderInfo.IsDefault = 0;
                    BaseDalControl.Insert(bookFolderInfo);

                    //增加分享文件夹标签
                    BookShareFolderInfo bsfInfo = new BookShareFolderInfo();
                    bsfInfo.UserID = newUserid;
                    bsfInfo.Name = "公开分享目录";
                    bsfInfo.CreateTime = DateTime.Now;
                    bsfInfo.Description = "系统默认公开分享目录，该文件夹中的文件是所有用户都能看见的";
                    bsfInfo.Flag = 0;
                    bsfInfo.IsDefault = 0;
                    bsfInfo.OpenType = 0;
                    BaseDalControl.Insert(bsfInfo);

                    //是否有赠送积分
                    if (score > 0)
                    {
                        // The initial score is recorded as a UserScoreInfo whose UserID and RelID
                        // both point at the new user, with Type 31 and BankCard set to the
                        // initial-score caption.
                        UserScoreInfo userScore = new UserScoreInfo();
                        userScore.UserID = newUserid;
                        userScore.RelID = newUserid;//关联本身
                        userScore.Score = score;
                        userScore.CreateTime = DateTime.Now;
                        userScore.Type = 31;
                        userScore.Flag = 0;
                        userScore.BankCard = "初始积分";

                        // Here the Insert result is checked: 0 means the score was not saved, and
                        // the row reports that the user was created without the score. The user
                        // row and its folders remain.
                        int sinfo = BaseDalControl.Insert(userScore);
                        if (sinfo == 0)
                        {
                            row["上传结果"] = "上传用户成功：初始化积分失败！";
                            continue;
                        }
                    }
                    //一切完毕，上传成功
                    row["上传结果"] = "上传成功！";
                }
            }

            //无论是否成功，删除上传的 Excel文件
            FileOperation.DeleteFile(filePath);

            // Returns the sheet as it was read, plus the result column. errMsg is not touched on
            // this path.
            return dt;
        }

        /// <summary>
        /// 删除会员
        /// </summary>
        /// <param name="uid">会员编号</param>
        /// <returns>删除成功返回true 否则返回false</returns>
        public static bool RemoveUserByID(int uid)
        {
            // Soft delete: the row is kept and Flag is set to 1, which the openid read-backs in
            // this class exclude by filtering on flag 0 or -1. The result is whatever
            // BaseDalControl.Update reports.
            UsersInfo info = new UsersInfo();
            info.ID = uid;
            info.Flag = 1;
            return BaseDalControl.Update(info);
        }


        /// <summary>
        /// 编辑会员
        /// </summary>
        /// <param name="editUserId"></param>
        /// <param name="userId"></param>
        /// <param name="company"></param>
        /// <param name="title"></param>
        public static bool EditUser(int editUserId, int userId, string name, int roleId, string province, string city, string mobile, string phone, string email, string fax, string address, string postcode, string gender, string company, string title, int usersLevelID, int oldUserLevelID, string shareinfo, int typeid,int UserIdentityID,int inst,string mark)
        {
            // Builds an update object that carries the ID and only the fields assigned below. The
            // string "-1" for email and shareinfo, and the int -1 for typeid, inst and
            // UserIdentityID, mean "do not assign".
            UsersInfo info = new UsersInfo();
            info.ID = userId;
            info.Name = name;
            // UserName is set to the display name as well, matching how the create methods fill
            // it; openid is never assigned here.
            info.UserName = name;
            info.RoleID = roleId;
            info.Mobile = mobile;
            if (email != "-1") info.Email = email;
            if (shareinfo != "-1") info.ShareInfo = shareinfo;
            info.Phone = phone;
            info.Address = address;
            info.PostCode = postcode;
            info.Modify = DateTime.Now;
            if (typeid != -1)
                info.UserTypeID = typeid;
            if (inst != -1)
                info.IsInstitutions = inst;
            if (UserIdentityID!=-1)
                info.UserIdentityID = UserIdentityID;
            info.Mark = mark;
            // The level and its begin date change only when a real level is given and it differs
            // from oldUserLevelID. For example, old 2 and new 2 leaves both untouched, while old 2
            // and new 3 sets level 3 and stamps the current time, so saving the same level again
            // keeps the original begin date.
            if (usersLevelID != -1 && usersLevelID != oldUserLevelID)
            {
                info.UsersLevelID = usersLevelID;
                info.UsersLevelBeginDate = DateTime.Now;
            }

            // Gender, title, province and city are assigned without conditions, as are mobile,
            // phone, address, postcode and mark, so an empty string from the caller is sent as it
            // is.
            info.Gender = gender;
            info.Title = title;
            info.Province = province;
            info.City = city;

            // The log entry names editUserId as the actor and is written only when Update reports
            // success; otherwise false is returned with no log.
            bool flag = BaseDalControl.Update(info);
            if (!flag)
            {
                return false;
            }
            else
            {
                string ip = Common.Web.IP.GetIPAddress();
                OperateLog.Add(editUserId, "编辑用户信息", "编辑成功", ip);
                return true;
            }
        }

        /// <summary>
        /// 编辑个人资料
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="name"></param>
        /// <param name="mobile"></param>
        /// <param name="email"></param>
        public static bool ModifyUserSelf(int userId, string name, string mobile, string email)
        {
            // Updates only the name, mobile, email and modification time; the user acts on their
            // own record, so userId is also the actor logged below.
            UsersInfo info = new UsersInfo();
            info.ID = userId;
            info.Name = name;
            info.Mobile = mobile;
            info.Email = email;
            info.Modify = System.DateTime.Now;

            // The log entry is written after the update whatever its result; the returned flag is
            // the only indication of whether the update succeeded.
            bool flag = BaseDalControl.Update(info);

            //记录日志
            string ip = Common.Web.IP.GetIPAddress();
            OperateLog.Add(userId, "修改信息", "修改成功", ip);

            return flag;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="userId">会员编号</param>
        /// <param name="newPwd">新密码</param>
        public static bool ChangePassword(int userId, string newPwd)
        {
            // The new password is hashed with Hosts.GetMD5_New, the same function used at
            // registration and in UserLogin, so the stored value is in the form login compares
            // against.
            UsersInfo info = new UsersInfo();
            info.ID = userId;
            info.Password = Hosts.GetMD5_New(newPwd);

            bool flag = BaseDalControl.Update(info);

            return flag;
        }

        /// <summary>
        /// 重置密码
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="pass"></param>
        /// <returns></returns>
        public static bool ResetPWD(int uid, string pass)
        {
            // Has the same effect as ChangePassword: the plain password is hashed before it is
            // stored, and no operation log is written.
            pass = Hosts.GetMD5_New(pass);
            UsersInfo info = new UsersInfo();
            info.ID = uid;
            info.Password = pass;
            return BaseDalControl.Update(info);
        }

        /// <summary>
        /// 用户名是否存在
        /// </summary>
        /// <param name="openid"></param>
        /// <returns></returns>
        public static bool IsExistopenid(string openid)
        {
            return DAL.DB_Users.IsExistopenid(openid);
        }
        /// <summary>
	    /// 用户名是否存在
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public static bool IsExistUserName(string userName)
        {
            // This one-argument form fixes the excluded user ID at 0; ImportUsers checks names
            // through it.
            return DAL.DB_Users.IsExistUserName(0, userName);
        }

        /// <summary>
        /// 邮箱是否存在
        /// </summary>
        /// <param name="userID">排除的用户ID</param>
        /// <param name="email">邮箱</param>
        public static bool IsExistEmail(int userID, string email)
        {
            return DAL.DB_Users.IsExistEmail(userID, email);
        }

        /// <summary>
        /// 用户名是否存在
        /// </summary>
        /// <param name="id">用户ID</param>
        /// <param name="userName">用户名</param>
        public static bool IsExistUserName(int id, string userName)
        {
            return DAL.DB_Users.IsExistUserName(id, userName);
        }

        /// <summary>
        /// 获取用户信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static UsersInfo GetUserViewInfoByID(int id)
        {
            return DAL.DB_Users.GetUserViewInfoByID(id);
        }

        /// <summary>
        /// No flag filter is applied in this method; the list is whatever GetAllEntity returns for
        /// UsersInfo.
        /// </summary>
        public static IList<UsersInfo> GetUserList()
        {
            IList<UsersInfo> userInfos = BaseDalControl.GetAllEntity<UsersInfo>();
            return userInfos;
        }

        /// <summary>
        /// 根据用户名登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static LogicLayer.Model.UsersInfo UserLogin(string userName, string pwd)
        {
            // When Hosts.CheckLoginHost2 fails, login is refused with null before the password is
            // hashed.
            if (!Hosts.CheckLoginHost2())
                return null;

            // The plain password is hashed with the same function used when accounts are created,
            // and only the hash is passed to the DAL lookup.
            string newpwd = Hosts.GetMD5_New(pwd);
            LogicLayer.Model.UsersInfo userInfo = DAL.DB_Users.UserLogin(userName, newpwd);
            // Login bookkeeping runs only for a found user whose Status and Flag are both other
            // than -1. A user with either field at -1 is still returned without changes, so
            // callers must check those fields before treating the result as a successful login.
            if (userInfo != null && userInfo.Status!=-1&& userInfo.Flag != -1)
            {
                // A separate object carrying only the ID and the changed login fields is sent to
                // Update, so the other values in the loaded userInfo are not written back.
                UsersInfo userInfoUpdate = new UsersInfo();
                userInfoUpdate.ID = userInfo.ID;
                userInfoUpdate.LoginCount = userInfo.LoginCount + 1;
                userInfoUpdate.LastLoginTime = DateTime.Now;
                string ipAddress = Common.Web.IP.GetIPAddress();
                userInfoUpdate.LastLoginIP = ipAddress;
                // HttpContext.Current.Session must exist here; when session state is unavailable,
                // Session is null and this line throws NullReferenceException.
                userInfoUpdate.SessionID = HttpContext.Current.Session.SessionID;
                userInfoUpdate.Status = 1;
                BaseDalControl.Update(userInfoUpdate);

                // The returned object is given the same values so the caller sees the state after
                // login without reloading. The Update result is not checked.
                userInfo.LoginCount = userInfo.LoginCount + 1;
                userInfo.LastLoginTime = DateTime.Now;
                userInfo.LastLoginIP = ipAddress;
                userInfo.SessionID = HttpContext.Current.Session.SessionID;
                userInfo.Status = 1;
            }
            return userInfo;
        }

        /// <summary>
        /// Follows the same flow as UserLogin, but the account is found by openid alone with no
        /// password; the Status/Flag rule and the bookkeeping are the same.
        /// </summary>
        public static LogicLayer.Model.UsersInfo UserLoginByopenid(string openid)
        {
            if (!Hosts.CheckLoginHost2())
                return null;

            LogicLayer.Model.UsersInfo userInfo = DAL.DB_Users.UserLoginByopenid(openid);
            if (userInfo != null && userInfo.Status != -1 && userInfo.Flag != -1)
            {
                UsersInfo userInfoUpdate = new UsersInfo();
                userInfoUpdate.ID = userInfo.ID;
                userInfoUpdate.LoginCount = userInfo.LoginCount + 1;
                userInfoUpdate.LastLoginTime = DateTime.Now;
                string ipAddress = Common.Web.IP.GetIPAddress();
                userInfoUpdate.LastLoginIP = ipAddress;
                userInfoUpdate.SessionID = HttpContext.Current.Session.SessionID;
                userInfoUpdate.Status = 1;
                BaseDalControl.Update(userInfoUpdate);

                userInfo.LoginCount = userInfo.LoginCount + 1;
                userInfo.LastLoginTime = DateTime.Now;
                userInfo.LastLoginIP = ipAddress;
                userInfo.SessionID = HttpContext.Current.Session.SessionID;
                userInfo.Status = 1;
            }
            return userInfo;
        }

        /// <summary>
        /// 根據編號及用戶名查詢用戶
        /// </summary>
        /// <param name="roleId">角色編號</param>
        /// <param name="userName">用戶名</param>
        /// <returns></returns>
        public static IList<UsersInfo> GetUsers(int roleId, string userName)
        {
            // Only roleId and userName act as filters; the other criteria are passed as null and
            // the last argument as 0.
            return DAL.DB_Users.GetQueryUsers(roleId, userName, null, null, null, null, null, 0);
        }

        /// <summary>
        /// 查询用户
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="userslevelid"></param>
        /// <param name="userName"></param>
        /// <param name="where"></param>
        /// <param name="regStartDate"></param>
        /// <param name="regEndDate"></param>
        /// <param name="exceptUserId"></param>
        /// <param name="pageStartIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordNum"></param>
        /// <returns></returns>
        public static IList<UsersInfo> GetQueryUsers(string roleId, int userslevelid, string userName, string where, string regStartDate, string regEndDate, int exceptUserId, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // int.TryParse writes 0 into rId when parsing fails, so the initial -1 never survives
            // a failure: a null, empty or non-numeric roleId reaches the DAL as 0, and only the
            // text "-1" gives -1.
            int rId = -1;
            int.TryParse(roleId, out rId);

            // A start date D is moved to 23:59:59 on the day before D, so the bound sits just
            // before D begins and any time of day in the input is dropped. If parsing fails,
            // TryParse sets start to DateTime.MinValue, the comparison is false, and the filter
            // becomes null.
            if (!string.IsNullOrEmpty(regStartDate))
            {
                DateTime start = DateTime.MaxValue;
                DateTime.TryParse(regStartDate, out start);
                regStartDate = start > DateTime.MinValue ? start.AddDays(-1).ToString("yyyy-MM-dd 23:59:59") : null;
            }

            // An end date D becomes 00:00:00 of the following day, just after D ends. Unlike the
            // start date, a parse failure does not become null: end falls back to
            // DateTime.MinValue, and the bound becomes midnight of the day after it.
            if (!string.IsNullOrEmpty(regEndDate))
            {
                DateTime end = DateTime.MinValue;
                DateTime.TryParse(regEndDate, out end);
                regEndDate = end.AddDays(+1).ToString("yyyy-MM-dd 00:00:00");
            }

            // The two name criteria are null in this overload. flag and exceptUserId go to the DAL
            // unchanged, and recordNum is filled there for paging.
            IList<UsersInfo> users = DAL.DB_Users.GetQueryUsers(rId, userslevelid, userName, where, null, null, regStartDate, regEndDate, flag, exceptUserId, pageStartIndex, pageSize, out recordNum);
            return users;
        }

        /// <summary>
        /// 查询用户积分信息
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="type"></param>
        /// <param name="flag"></param>
        /// <param name="pageStartIndex"></param>
        /// <param name="pageSize"></param>
        /// <param name="recordNum"></param>
        /// <returns></returns>
        public static IList<UserScoreInfo> GetQueryUserScore(int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DAL.DB_Users.GetQueryUserScore(userid, type, flag, start, end, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// This overload also returns totalscore from the DAL alongside the page of score records.
        /// </summary>
        public static IList<UserScoreInfo> GetQueryUserScore(int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum,out double totalscore)
        {
            return DAL.DB_Users.GetQueryUserScore(userid, type, flag, start, end, pageStartIndex, pageSize, out recordNum,out totalscore);
        }

        /// <summary>
        /// Follows the same upload, read, per-row result and cleanup sequence as ImportUsers,
        /// without writing web-log entries; each row holds one word to block.
        /// </summary>
        public static DataTable ImportBlackWords(int addUserId, HttpPostedFile upFile, ref string errMsg)
        {
            if (string.IsNullOrEmpty(upFile.FileName))
            {
                errMsg = "请先选择一个文件";
                return null;
            }
            //上传文件
            string uploadDir = HttpContext.Current.Server.MapPath("~/Template/");
            string[] fileTypes = { ".xls", ".xlsx" };
            string saveFile = string.Empty;
            if (!FileOperation.UploadFile(upFile, fileTypes, 4000000, uploadDir, ref saveFile))
            {
                errMsg = "上传文件失败：" + saveFile;
                return null;
            }
            string fileName = saveFile;
            string fileType = System.IO.Path.GetExtension(upFile.FileName);
            string filePath = uploadDir + fileName;
            saveFile = string.Empty;

            DataTable dt = FileOperation.GetDataListFromExcel(filePath, "*", fileType, ref saveFile);
            if (!string.IsNullOrEmpty(saveFile))
            {
                errMsg = saveFile;
                FileOperation.DeleteFile(filePath);
                return null;
            }
            if (dt == null || dt.Rows.Count == 0)
            {
                errMsg = "未能从Excel中读到数据";
                FileOperation.DeleteFile(filePath);
                return null;
            }
            //上传结果
            if (!dt.Columns.Contains("上传结果"))
            {
                dt.Columns.Add("上传结果");
                dt.Columns["上传结果"].SetOrdinal(0);
            }
            //循环判断并上传数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                //验证错误提示语
                StringBuilder sbErrMsg = new StringBuilder();

                //验证：屏蔽词

                string blackWords = Tools.SqlNoHtml(string.Concat(row["屏蔽词"]).Trim());
                // The word is trimmed and passed through Tools.SqlNoHtml before both the empty
                // check and the duplicate lookup. Because the checks don't stop at the first
                // error, even an empty word goes on to the duplicate query.
                if (string.IsNullOrEmpty(blackWords))
                {
                    sbErrMsg.Append("屏蔽词不能为空；<br />");
                }
                IList<BlackWordsInfo> list = new List<BlackWordsInfo>();
                // Looks for an active (Flag 0) entry with the same name. int.MaxValue as the row
                // limit fetches every match, though only whether any exist is used.
                list = BaseDalControl.GetTopListByCondition(new BlackWordsInfo(), int.MaxValue, string.Format(" Flag=0 and name = '{0}'  ", EscapeSql(blackWords)), "");
                if (list.Count > 0)
                {
                    sbErrMsg.Append("此屏蔽词已存在；<br />");

                }
                //获取了错误信息，则无需上传到数据库，直接返回报错信息
                if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                {
                    row["上传结果"] = string.Format("上传失败：{0}！", sbErrMsg.ToString().TrimEnd('；'));
                    continue;
                }




                BlackWordsInfo info = new BlackWordsInfo();
                // A word longer than 100 characters is cut to its first 100 after the duplicate
                // check, so the lookup used the full word while the stored one is shorter.
                if (blackWords.Length > 100)
                    blackWords = blackWords.Substring(0, 100);

                info.Name = blackWords;
                info.ReplaceName = "";
                info.CreateTime = DateTime.Now;
                info.Flag = 0;
                // An Insert result of 0 marks only this row as failed; later rows still run.
                int n = BaseDalControl.Insert(info);

                if (n == 0)
                {
                    row["上传结果"] = "上传失败：插入数据库失败！";
                    continue;
                }
                else row["上传结果"] = "上传成功！";
            }

            // The uploaded file is deleted whether rows succeeded or failed.
            FileOperation.DeleteFile(filePath);

            return dt;
        }


        /// <summary>
        /// Uses the same upload and row-result structure as the other imports; each valid row
        /// becomes a RechargeCardInfo created by addUserId.
        /// </summary>
        public static DataTable ImportRechargeCard(int addUserId, HttpPostedFile upFile, ref string errMsg)
        {
            if (string.IsNullOrEmpty(upFile.FileName))
            {
                errMsg = "请先选择一个文件";
                return null;
            }
            //上传文件
            string uploadDir = HttpContext.Current.Server.MapPath("~/Template/");
            string[] fileTypes = { ".xls", ".xlsx" };
            string saveFile = string.Empty;
            if (!FileOperation.UploadFile(upFile, fileTypes, 4000000, uploadDir, ref saveFile))
            {
                errMsg = "上传文件失败：" + saveFile;
                return null;
            }
            string fileName = saveFile;
            string fileType = System.IO.Path.GetExtension(upFile.FileName);
            string filePath = uploadDir + fileName;
            saveFile = string.Empty;

            DataTable dt = FileOperation.GetDataListFromExcel(filePath, "*", fileType, ref saveFile);
            if (!string.IsNullOrEmpty(saveFile))
            {
                errMsg = saveFile;
                FileOperation.DeleteFile(filePath);
                return null;
            }
            if (dt == null || dt.Rows.Count == 0)
            {
                errMsg = "未能从Excel中读到数据";
                FileOperation.DeleteFile(filePath);
                return null;
            }
            //上传结果
            if (!dt.Columns.Contains("上传结果"))
            {
                dt.Columns.Add("上传结果");
                dt.Columns["上传结果"].SetOrdinal(0);
            }
            //循环判断并上传数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                //验证错误提示语
                StringBuilder sbErrMsg = new StringBuilder();

                //验证：卡号

                string cardNo = Tools.SqlNoHtml(string.Concat(row["卡号"]).Trim());
                // An empty card number collects both the empty message and the length message,
                // because the fewer-than-6-characters test runs regardless; for example, "AB12"
                // gets only the length message.
                if (string.IsNullOrEmpty(cardNo))
                {
                    sbErrMsg.Append("卡号不能为空；<br />");
                }
                if (cardNo.Length < 6)
                {
                    sbErrMsg.Append("卡号为6-25位数字或字母组合；<br />");
                }
                IList<RechargeCardInfo> list = new List<RechargeCardInfo>();
                // The duplicate check compares the cleaned, untruncated card number with active
                // (Flag 0) cards and runs even when earlier checks have already failed.
                list = BaseDalControl.GetTopListByCondition(new RechargeCardInfo(), int.MaxValue, string.Format(" Flag=0 and CardNo = '{0}'  ", EscapeSql(cardNo)), "");
                if (list.Count > 0)
                {
                    sbErrMsg.Append("此卡号已存在；<br />");
                }
                //验证：密码
                string pwd = string.Concat(row["密码"]).Trim();
                if (string.IsNullOrEmpty(pwd))
                {
                    sbErrMsg.Append("密码不能为空；<br />");
                }
                //验证：类型
                string type = string.Concat(row["类型"]).Trim();
                if (string.IsNullOrEmpty(type))
                {
                    sbErrMsg.Append("类型不能为空；<br />");
                }
                //验证：金额
                string money = string.Concat(row["金额"]).Trim();
                if (string.IsNullOrEmpty(money))
                {
                    sbErrMsg.Append("金额不能为空；<br />");
                }
                // An empty amount that was reported above also fails double.Parse, so such a row
                // carries both messages. amount stays 0 on failure, but the row is rejected
                // anyway.
                double amount = 0;
                try
                {
                    amount = double.Parse(money);
                }
                catch
                {
                    sbErrMsg.Append("金额只能填写数字；<br />");
                }
                //验证：起始日期
                string start = string.Concat(row["有效开始日期"]).Trim();
                if (string.IsNullOrEmpty(start))
                {
                    sbErrMsg.Append("有效开始日期不能为空；<br />");
                }
                // startDate and endDate start at the current time only so they have a value. Any
                // parse failure adds an error and the row is not saved, and the two dates are not
                // compared with each other.
                DateTime startDate = DateTime.Now;
                try
                {
                    startDate = DateTime.Parse(start);
                }
                catch
                {
                    sbErrMsg.Append("有效开始日期只能填写日期格式；<br />");
                }
                //验证：结束日期
                string end = string.Concat(row["有效结束日期"]).Trim();
                if (string.IsNullOrEmpty(end))
                {
                    sbErrMsg.Append("有效结束日期不能为空；<br />");
                }
                DateTime endDate = DateTime.Now;
                try
                {
                    endDate = DateTime.Parse(end);
                }
                catch
                {
                    sbErrMsg.Append("有效结束日期只能填写日期格式；<br />");
                }


                //获取了错误信息，则无需上传到数据库，直接返回报错信息
                if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                {
                    row["上传结果"] = string.Format("上传失败：{0}！", sbErrMsg.ToString().TrimEnd('；'));
                    continue;
                }




                //最后验证通过，保存充值卡
                if (type.Length > 25)
                    type = type.Substring(0, 25);
                // Type is cut to 25 characters, and the card number and password to 50, only after
                // validation has passed.
                if (cardNo.Length > 50)
                    cardNo = cardNo.Substring(0, 50);
                if (pwd.Length > 50)
                    pwd = pwd.Substring(0, 50);
                // The card password is stored as read from the sheet, without hashing, unlike
                // account passwords. New cards start with Status 0 and Flag 0.
                RechargeCardInfo info = new RechargeCardInfo();
                info.CardNo = cardNo;
                info.Password = pwd;
                info.Amount = amount;
                info.Type = type;
                info.BeginDate = startDate;
                info.EndDate = endDate;
                info.CreateUserID = addUserId;
                info.Status = 0;
                info.CreateTime = DateTime.Now;
                info.Flag = 0;
                int n = BaseDalControl.Insert(info);

                // An Insert result of 0 marks the row as failed; any other value counts as
                // success.
                if (n == 0)
                {
                    row["上传结果"] = "上传失败：插入数据库失败！";
                    continue;
                }
                else row["上传结果"] = "上传成功！";
            }

            FileOperation.DeleteFile(filePath);

            return dt;
        }


        /// <summary>
        /// Uses the same structure for registration codes; only the code column is read.
        /// </summary>
        public static DataTable ImportRegCode(int addUserId, HttpPostedFile upFile, ref string errMsg)
        {
            if (string.IsNullOrEmpty(upFile.FileName))
            {
                errMsg = "请先选择一个文件";
                return null;
            }
            //上传文件
            string uploadDir = HttpContext.Current.Server.MapPath("~/Template/");
            string[] fileTypes = { ".xls", ".xlsx" };
            string saveFile = string.Empty;
            if (!FileOperation.UploadFile(upFile, fileTypes, 4000000, uploadDir, ref saveFile))
            {
                errMsg = "上传文件失败：" + saveFile;
                return null;
            }
            string fileName = saveFile;
            string fileType = System.IO.Path.GetExtension(upFile.FileName);
            string filePath = uploadDir + fileName;
            saveFile = string.Empty;

            DataTable dt = FileOperation.GetDataListFromExcel(filePath, "*", fileType, ref saveFile);
            if (!string.IsNullOrEmpty(saveFile))
            {
                errMsg = saveFile;
                FileOperation.DeleteFile(filePath);
                return null;
            }
            if (dt == null || dt.Rows.Count == 0)
            {
                errMsg = "未能从Excel中读到数据";
                FileOperation.DeleteFile(filePath);
                return null;
            }
            //上传结果
            if (!dt.Columns.Contains("上传结果"))
            {
                dt.Columns.Add("上传结果");
                dt.Columns["上传结果"].SetOrdinal(0);
            }
            //循环判断并上传数据
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow row = dt.Rows[i];
                //验证错误提示语
                StringBuilder sbErrMsg = new StringBuilder();

                //验证：注册码

                string cardNo = string.Concat(row["注册码"]).Trim();
                // The code is trimmed but, unlike the card and word imports, it is not passed
                // through Tools.SqlNoHtml and not truncated.
                if (string.IsNullOrEmpty(cardNo))
                {
                    sbErrMsg.Append("注册码不能为空；<br />");
                }
                IList<RegCodeInfo> list = new List<RegCodeInfo>();
                // An existing active code with the same value rejects the row; an empty code also
                // runs this lookup.
                list = BaseDalControl.GetTopListByCondition(new RegCodeInfo(), int.MaxValue, string.Format(" Flag=0 and CardNo = '{0}'  ", EscapeSql(cardNo)), "");
                if (list.Count > 0)
                {
                    sbErrMsg.Append("此注册码已存在；<br />");
                }


                //获取了错误信息，则无需上传到数据库，直接返回报错信息
                if (!string.IsNullOrEmpty(sbErrMsg.ToString()))
                {
                    row["上传结果"] = string.Format("上传失败：{0}！", sbErrMsg.ToString().TrimEnd('；'));
                    continue;
                }
                // Saved codes start with Status 0 and Flag 0 and record addUserId as their
                // creator.
                RegCodeInfo info = new RegCodeInfo();
                info.CardNo = cardNo;
                info.CreateUserID = addUserId;
                info.Status = 0;
                info.CreateTime = DateTime.Now;
                info.Flag = 0;
                int n = BaseDalControl.Insert(info);

                if (n == 0)
                {
                    row["上传结果"] = "上传失败：插入数据库失败！";
                    continue;
                }
                else row["上传结果"] = "上传成功！";
            }

            FileOperation.DeleteFile(filePath);

            return dt;
        }

        /// <summary>
        /// Passes everything through to the DAL; unlike GetQueryUserScore, it also takes userName
        /// as a filter.
        /// </summary>
        public static IList<UserScoreInfo> GetQueryUserScoreAwards(string userName, int userid, int type, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DAL.DB_Users.GetQueryUserScoreAwards(userName, userid, type, flag, start, end, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 查询用户
        /// </summary>
        /// <param name="roleId"></param>
        /// <param name="userName"></param>
        /// <param name="regStartDate"></param>
        /// <param name="regEndDate"></param>
        /// <param name="exceptUserId"></param>
        public static IList<UsersInfo> GetQueryUsers(string roleId, string userName, string name, string regStartDate, string regEndDate, int exceptUserId)
        {
            // Applies the same roleId and date handling as the paged overload: a failed parse
            // gives rId 0, a start date D becomes 23:59:59 on the day before, and an end date D
            // becomes midnight after D.
            int rId = -1;
            int.TryParse(roleId, out rId);

            if (!string.IsNullOrEmpty(regStartDate))
            {
                DateTime start = DateTime.MaxValue;
                DateTime.TryParse(regStartDate, out start);
                regStartDate = start > DateTime.MinValue ? start.AddDays(-1).ToString("yyyy-MM-dd 23:59:59") : null;
            }

            if (!string.IsNullOrEmpty(regEndDate))
            {
                DateTime end = DateTime.MinValue;
                DateTime.TryParse(regEndDate, out end);
                regEndDate = end.AddDays(+1).ToString("yyyy-MM-dd 00:00:00");
            }

            // An unpaged query with the flag argument fixed at 0; exceptUserId is applied
            // afterwards in memory, not in the query.
            IList<UsersInfo> users = DAL.DB_Users.GetQueryUsers(rId, userName, name, null, null, regStartDate, regEndDate, 0);

            // Province or City values equal to "-1" are replaced with empty strings in the
            // returned objects.
            for (int a = 0; a < users.Count; a++)
            {
                if (users[a].Province == "-1")
                {
                    users[a].Province = "";
                }
                if (users[a].City == "-1")
                {
                    users[a].City = "";
                }
                // Removing an item shifts later items down one index, so a-- makes the loop look
                // at the same index again, and every entry whose ID equals exceptUserId is
                // removed, not just the first. For example, with IDs [5, 7, 7] and exceptUserId 7,
                // the 7 at a=1 is removed, a returns to 1, and the second 7, now at index 1, is
                // removed too.
                if (users[a].ID == exceptUserId)
                {
                    users.Remove(users[a]);
                    a--;
                }
            }

            return users;
        }

        public static Dictionary<string, int> GetUserDic()
        {
            return DAL.DB_Users.GetUserDic();
        }

        /// <summary>
        /// 用户注册
        /// </summary>
        /// <returns></returns>
        public static LogicLayer.Model.UsersInfo ClientReg_third(string openid, string name, string pwd, string gender, string mobile, string email, string sinaId, string sinaToken, string sinaTokenSecret, string company, string title, string phone, string address, string picurl, bool isEmailValidate, int fromType)
        {
            // Registers an account keyed by an external openid. The returned object is the
            // in-memory UsersInfo: its ID is 0 when the openid already exists or the row cannot be
            // read back, and otherwise it is the new user's ID.
            LogicLayer.Model.UsersInfo users = new UsersInfo();
            users.RoleID = 1;//普通用户
            users.Name = name;
            users.Password = Hosts.GetMD5_New(pwd);
            users.Gender = gender;
            users.Mobile = mobile;
            users.Email = email;
            users.UserName = name;
            users.Company = company;
            users.Title = title;
            users.Phone = phone;
            users.Address = address;
            // New registrations start at level 1, with LoginCount 1 and the current time and IP as
            // the last login, so the account is recorded as having logged in once.
            users.UsersLevelID = 1;//默认级别（普通用户）
            users.UsersLevelBeginDate = DateTime.Now;
            users.LoginCount = 1;//默认登录次数1
            users.LastLoginTime = DateTime.Now;//默认登录时间
            string ip = Common.Web.IP.GetIPAddress();
            users.LastLoginIP = ip;//默认登录IP
            users.FromType = fromType;//0为网站 1为SIP 2 为weibo
            users.Regdate = DateTime.Now;
            users.openid = openid;
            // A null picurl is not equal to string.Empty, so it is assigned as is. The Flag = 0
            // line runs on every call, because only the PicUrl assignment belongs to this if.
            if (picurl != string.Empty)
                users.PicUrl = picurl;
                users.Flag = 0;
     
            // This check runs before inserting: an existing openid returns at once with ID 0 and
            // nothing is written.
            bool b = IsExistopenid(openid);
            if (b)
            {
                users.ID = 0;
                return users;
            }

            BaseDalControl.Insert(users);

            int uid = 0;

            // Uses the same read-back as AddNewUser. On failure it returns early with ID 0, after
            // the insert call but before any folder is created.
            IList<UsersInfo> users1 = BaseDalControl.GetTopListByCondition(new UsersInfo(), "Users", 1, "openid = '" + EscapeSql(openid) + "' and (flag=0 or flag=-1) ", "");
            if (users1.Count == 1)
            {
                users.ID = users1[0].ID;
            }
            else
            {
                users.ID = 0;//失败
                return users;
            }
            uid = users.ID;

            // The default folder and public share folder are created exactly as in AddNewUser, and
            // their inserts are not checked.
            BookFolderInfo bookFolderInfo = new BookFolderInfo();
            bookFolderInfo.UserID = uid;
            bookFolderInfo.Name = "默认文件夹";
            bookFolderInfo.CreateTime = DateTime.Now;
            bookFolderInfo.Flag = 0;
            bookFolderInfo.IsDefault = 0;
            BaseDalControl.Insert(bookFolderInfo);

            //增加分享文件夹标签
            BookShareFolderInfo bsfInfo = new BookShareFolderInfo();
            bsfInfo.UserID = uid;
            bsfInfo.Name = "公开分享目录";
            bsfInfo.CreateTime = DateTime.Now;
            bsfInfo.Description = "系统默认公开分享目录，该文件夹中的文件是所有用户都能看见的";
            bsfInfo.Flag = 0;
            bsfInfo.IsDefault = 0;
            bsfInfo.OpenType = 0;
            BaseDalControl.Insert(bsfInfo);

            users.ID = uid;
            return users;
        }

        /// <summary>
        /// Follows the same flow as ClientReg_third with username as the openid, except that Flag
        /// depends on isEmailValidate.
        /// </summary>
        public static LogicLayer.Model.UsersInfo ClientReg(string username, string name, string pwd, string gender, string mobile, string email, string sinaId, string sinaToken, string sinaTokenSecret, string company, string title, string phone, string address, string picurl, bool isEmailValidate, int fromType)
        {
            LogicLayer.Model.UsersInfo users = new UsersInfo();
            users.RoleID = 1;//普通用户
            users.Name = name;
            users.Password = Hosts.GetMD5_New(pwd);
            users.Gender = gender;
            users.Mobile = mobile;
            users.Email = email;
            users.UserName = name;
            users.Company = company;
            users.Title = title;
            users.Phone = phone;
            users.Address = address;
            users.UsersLevelID = 1;//默认级别（普通用户）
            users.UsersLevelBeginDate = DateTime.Now;
            users.LoginCount = 1;//默认登录次数1
            users.LastLoginTime = DateTime.Now;//默认登录时间
            string ip = Common.Web.IP.GetIPAddress();
            users.LastLoginIP = ip;//默认登录IP
            users.FromType = fromType;//0为网站 1为SIP 2 为weibo
            users.Regdate = DateTime.Now;
            users.openid = username;
            if (picurl != string.Empty)
                users.PicUrl = picurl;

            // With email validation the account is created at Flag -1. The read-back filter
            // accepts flag -1, so such accounts still get their ID and folders, and UserLogin
            // returns them but skips its login bookkeeping.
            if (isEmailValidate)
            {
                users.Flag = -1;
            }
            else
                users.Flag = 0;


            bool b = IsExistopenid(username);
            if (b)
            {
                users.ID = 0;
                return users;
            }

            BaseDalControl.Insert(users);

            int uid = 0;
            IList<UsersInfo> users1 = BaseDalControl.GetTopListByCondition(new UsersInfo(), "Users", 1, "openid = '" + EscapeSql(username) + "' and (flag=0 or flag=-1) ", "");
            if (users1.Count == 1)
            {
                users.ID = users1[0].ID;
            }
            else
            {
                users.ID = 0;//失败
                return users;
            }
            uid = users.ID;

            BookFolderInfo bookFolderInfo = new BookFolderInfo();
            bookFolderInfo.UserID = uid;
            bookFolderInfo.Name = "默认文件夹";
            bookFolderInfo.CreateTime = DateTime.Now;
            bookFolderInfo.Flag = 0;
            bookFolderInfo.IsDefault = 0;
            BaseDalControl.Insert(bookFolderInfo);

            //增加分享文件夹标签
            BookShareFolderInfo bsfInfo = new BookShareFolderInfo();
            bsfInfo.UserID = uid;
            bsfInfo.Name = "公开分享目录";
            bsfInfo.CreateTime = DateTime.Now;
            bsfInfo.Description = "系统默认公开分享目录，该文件夹中的文件是所有用户都能看见的";
            bsfInfo.Flag = 0;
            bsfInfo.IsDefault = 0;
            bsfInfo.OpenType = 0;
            BaseDalControl.Insert(bsfInfo);

            // The ID from the read-back is already on users, so the same object is returned; on
            // the early-return paths its ID is 0.
            return users;
        }


           /// <summary>
           /// Follows ClientReg but also stores the institution flag, mark, identity and company
           /// ID, and creates two share folders instead of one.
           /// </summary>
           public static LogicLayer.Model.UsersInfo ClientReg2(string username,string name, string pwd, string gender, string mobile, string email, string sinaId, string sinaToken, string sinaTokenSecret, string company, string title, string phone, string address, string picurl, bool isEmailValidate, int fromType,int IsInstitutions,string mark,int UserIdentityID,int companyID)
        {
               LogicLayer.Model.UsersInfo users = new UsersInfo();
            users.RoleID = 1;//普通用户
            users.Name = name;
               users.Password = Hosts.GetMD5_New(pwd);
            users.Gender = gender;
            users.Mobile = mobile;
            users.Email = email;
            users.UserName = name;
            users.Company = company;
            users.Title = title;
            users.Phone = phone;
            users.Address = address;
            users.UsersLevelID = 1;//默认级别（普通用户）
            users.UsersLevelBeginDate = DateTime.Now;
            users.LoginCount = 1;//默认登录次数1
            users.LastLoginTime = DateTime.Now;//默认登录时间
            string ip = Common.Web.IP.GetIPAddress();
            users.LastLoginIP = ip;//默认登录IP
            users.FromType = fromType;//0为网站 1为SIP 2 为weibo
            users.Regdate = DateTime.Now;
            users.openid = username;
            users.IsInstitutions = IsInstitutions;
            users.Mark = mark;
            // companyID and UserIdentityID use -1 to mean "leave unassigned", while IsInstitutions
            // and mark are always assigned.
            if (companyID != -1)
                users.CompanyID = companyID;
            if (UserIdentityID != -1)
                users.UserIdentityID = UserIdentityID;
            if (picurl != string.Empty)
                users.PicUrl = picurl;
            if (isEmailValidate)
            {
                users.Flag = -1;
            }
            else
                users.Flag = 0;

            bool b = IsExistopenid(username);
            if (b)
            {
                users.ID = 0;
                return users;
            }

            BaseDalControl.Insert(users);

            int uid = 0;
            IList<UsersInfo> users1 = BaseDalControl.GetTopListByCondition(new UsersInfo(), "Users", 1, "openid = '" + EscapeSql(username) + "' and (flag=0 or flag=-1) ", "");
            if (users1.Count == 1)
            {
                users.ID = users1[0].ID;
            }
            else
            {
                users.ID = 0;//失败
                return users;
            }
            uid = users.ID;
            BookFolderInfo bookFolderInfo = new BookFolderInfo();
            bookFolderInfo.UserID = uid;
            bookFolderInfo.Name = "默认文件夹";
            bookFolderInfo.CreateTime = DateTime.Now;
            bookFolderInfo.Flag = 0;
            bookFolderInfo.IsDefault = 0;
            BaseDalControl.Insert(bookFolderInfo);

            //增加分享文件夹标签
            BookShareFolderInfo bsfInfo = new BookShareFolderInfo();
            bsfInfo.UserID = uid;
            // The first share folder has OpenType 0 and a different name from the public folder
            // the other registration methods create.
            bsfInfo.Name = "公开默认目录";
            bsfInfo.CreateTime = DateTime.Now;
            bsfInfo.Description = "系统默认公开分享目录，该文件夹中的文件是所有用户都能看见的";
            bsfInfo.Flag = 0;
            bsfInfo.IsDefault = 0;
            bsfInfo.OpenType = 0;
            BaseDalControl.Insert(bsfInfo);
            // A new object is created for the second share folder, which differs from the first
            // only in name, description and OpenType 1, and whose description says only the
            // matching reader group can see its files.
            bsfInfo = new BookShareFolderInfo();
            bsfInfo.UserID = uid;
            bsfInfo.Name = "私有默认目录";
            bsfInfo.CreateTime = DateTime.Now;
            bsfInfo.Description = "系统默认私有目录，该文件夹中的文件只有对应读者群才能查看";
            bsfInfo.Flag = 0;
            bsfInfo.IsDefault = 0;
            bsfInfo.OpenType = 1;
            BaseDalControl.Insert(bsfInfo);
            return users;
        }

        public static bool IsExistEmail(int userId, string email, int roleID)
        {
            return DAL.DB_Users.IsExistEmail(userId, email, roleID);
        }

        public static IList<UsersInfo> GetUsersByEmailAndRoleID(string username, string email, int roleID)
        {
            return DAL.DB_Users.GetUsersByEmailAndRoleID(username, email, roleID);
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value can sit inside a single-quoted SQL literal;
            // for example, a'b becomes a''b. A null input returns null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
