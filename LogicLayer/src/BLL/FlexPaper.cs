/*
 * Static entry point for documents, keyword lists, recommendations, comments, categories, groups,
 * users and recharge cards, so callers never touch the data layer directly. Nearly every method
 * forwards its arguments unchanged to a same-named DB_FlexPaper method, or to the generic
 * BaseDalControl insert, update and primary-key lookup, and returns that result as is. Several
 * overloads differ only by pinning some filter arguments to fixed values such as -1, 0 or
 * string.Empty before forwarding. The two site-wide totals are kept in the ASP.NET session after
 * the first lookup, so those two need a live HttpContext with session state.
 */
using System.Data;
using System.Collections.Generic;
using LogicLayer.Model;
using System.Data.SqlClient;
using LogicLayer.DAL;
using HostControler;
using System.Collections;
using System.Web;
using Common;
using System.Data.Common;

namespace LogicLayer.BLL
{
    /// <summary>
    /// Every member is static, so callers use FlexPaper.Method(...) directly and never create an
    /// instance.
    /// </summary>
    public class FlexPaper:BaseDal
    {
        
        /// <summary>
        /// 添加FlexPaper
        /// </summary>
        public static int AddFlexPaper(FlexPaperInfo newFlexPaper)
        {
            // Only AddFlexPaper makes this call in this class, so the other writes here, including
            // UpdateFlexPaper and the deletes, reach the data layer without it. Any result of the
            // call is not used.
            Hosts.CheckLoginHost2();
            // The int from BaseDalControl.Insert is returned unchanged. No null or field check is
            // made here, so newFlexPaper reaches the insert exactly as given.
            return BaseDalControl.Insert<FlexPaperInfo>(newFlexPaper);
        }

        /// <summary>
        /// Two PassBookKeyWords overloads exist. This one also forwards a type code, and the
        /// single-argument overload below forwards only the id.
        /// </summary>
        public static bool PassBookKeyWords(string id, int type)
        {
            return DB_FlexPaper.PassBookKeyWords(id, type);
        }

        /// <summary>
        /// tablename, where and order are handed to DB_FlexPaper as plain strings without any
        /// checks here. recordNum is passed straight through as an out argument, so its value is
        /// whatever that call assigns.
        /// </summary>
        public static DataTable GetDataTable(string tablename, string where, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetDataTable(tablename, where, order, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 删除FlexPaper
        /// </summary>
        public static bool DelFlexPaper(int id)
        {
            // Deletes by integer key, while the recommendation and keyword deletes below take
            // string ids. Each returns the data layer's bool unchanged.
            return DB_FlexPaper.DelFlexPaper(id);
        }

        public static bool DelBookRecommend(string id)
        {
            return DB_FlexPaper.DelBookRecommend(id);
        }

        /// <summary>
        /// Differs from DelBookRecommend only in which DB_FlexPaper method receives the id.
        /// </summary>
        public static bool DelBookRecommendByDocID(string id)
        {
            return DB_FlexPaper.DelBookRecommendByDocID(id);
        }

        public static bool DelBookKeyWords(string id)
        {
            return DB_FlexPaper.DelBookKeyWords(id);
        }

        public static bool PassBookKeyWords(string id)
        {
            return DB_FlexPaper.PassBookKeyWords(id);
        }

        /// <summary>
        /// idlist is forwarded as a single string with no parsing or validation, so its format is
        /// set entirely by DB_FlexPaper.DealFlexPaper. The same holds for the category and comment
        /// variants below.
        /// </summary>
        public static bool DealFlexPaper(string idlist, int type)
        {
            return DB_FlexPaper.DealFlexPaper(idlist, type);
        }

        public static bool DealFlexPaperCategory(string idlist, int cid)
        {
            return DB_FlexPaper.DealFlexPaperCategory(idlist, cid);
        }

        public static bool DealBookComment(string idlist, int type)
        {
            return DB_FlexPaper.DealBookComment(idlist, type);
        }

        public static bool ReadFlexPaper(int id)
        {
            return DB_FlexPaper.ReadFlexPaper(id);
        }

        /// <summary>
        /// 更新FlexPaper
        /// </summary>
        public static bool UpdateFlexPaper(FlexPaperInfo tmpFlexPaper)
        {
            // Goes through the generic BaseDalControl.Update rather than DB_FlexPaper, unlike the
            // string-array UpdateFlexPaper overload further down.
            return BaseDalControl.Update<FlexPaperInfo>(tmpFlexPaper);
        }

        public static bool UpdateFlexPaper_temp(FlexPaperInfo_Temp tmpFlexPaper)
        {
            // The generic argument is FlexPaperInfo_Temp, so the update is driven by that model
            // type instead of FlexPaperInfo.
            return BaseDalControl.Update<FlexPaperInfo_Temp>(tmpFlexPaper);
        }

        /// <summary>
        /// 获取FlexPaper By 主键
        /// </summary>
        public static FlexPaperInfo GetFlexPaperById(int id)
        {
            // Primary-key lookup through the generic BaseDalControl. GetFlexPaperViewById below
            // returns the same type but reads through DB_FlexPaper.GetFlexPaperById, so the two
            // are separate data paths.
            return BaseDalControl.GetObjectByPK<FlexPaperInfo>(id);            
        }

        public static FlexPaperInfo GetFlexPaperViewById(int id)
        {
            return DB_FlexPaper.GetFlexPaperById(id);
        }

        /// <summary>
        /// scoreCount and score are passed on by ref, so the caller must assign both before
        /// calling. Any values DB_FlexPaper assigns to them are seen in the caller's variables,
        /// since nothing is returned.
        /// </summary>
        public static void GetBookScore(int docid, ref int scoreCount, ref double score)
        {
            DB_FlexPaper.GetBookScore(docid, ref scoreCount, ref score);
        }

        public static int GetDayBookDownLoadCount(int userid)
        {
            return DB_FlexPaper.GetDayBookDownLoadCount(userid);
        }

        public static int GetBookDownLoadCount(int docid)
        {
            return DB_FlexPaper.GetBookDownLoadCount(docid);
        }

        /// <summary>
        /// Overload that also takes userid and forwards both values to the two-argument
        /// DB_FlexPaper.GetFlexPaperById.
        /// </summary>
        public static FlexPaperInfo GetFlexPaperViewById(int id, int userid)
        {
            return DB_FlexPaper.GetFlexPaperById(id,userid);
        }

        /// <summary>
        /// 获取FlexPaper By 类型
        /// </summary>
        public static IList<FlexPaperInfo> GetFlexPapers(string where,int folderID,string title,string username,string nodecode,string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Forwards every filter and adds -1 as the extra argument before pageStartIndex, which
            // callers of this layer cannot set. The three-filter overload further down pins that
            // argument to 0 instead.
            return DB_FlexPaper.GetFlexPapers(where, folderID, title, username, nodecode, start, end, status, cid, uid, flag, -1, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper Limit
        /// </summary>
        public static IList<FlexPaperInfo> GetFlexPapers(string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Shorter form of the overload above: where and username become string.Empty, folderID
            // becomes -1, and the rest pass through. For example, GetFlexPapers("a", "001", s, e,
            // 1, 3, 7, 0, 0, 20, out n) reaches DB_FlexPaper as ("", -1, "a", "", "001", s, e, 1,
            // 3, 7, 0, -1, 0, 20).
            return DB_FlexPaper.GetFlexPapers(string.Empty, -1, title, string.Empty, nodecode, start, end, status, cid, uid, flag, -1, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取Keywords By 类型
        /// </summary>
        public static IList<BookKeyWordsInfo> GetBookKeywords(string title, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            // start and end stay strings here, and no date parsing or range check is done in this
            // layer.
            return DB_FlexPaper.GetBookKeywords(title, flag, start, end, pageStartIndex, pageSize, out recordNum);
        }


        /// <summary>
        /// 获取BookRecommend By 类型
        /// </summary>
        public static IList<BookRecommendViewInfo> GetBookRecommend(int type, string nodecode, string title, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBookRecommend(type, nodecode, title, start, end, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<BlackWordsInfo> GetBlackWords(string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBlackWords(title,pageStartIndex,pageSize, out recordNum);
        }

        /// <summary>
        /// where is a filter string handed to the data layer unchanged, unlike the title-based
        /// lookups around it.
        /// </summary>
        public static IList<UsersInfo> GetUsersInfo(string where, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetUsersInfo(where, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<IPBarredInfo> GetIPBarred(string title,  int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetIPBarred(title, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<BookShareFolderUserGroupInfo> GetBookShareFolderUserGroupInfo(int BookShareFolderID, string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBookShareFolderUserGroupInfo(BookShareFolderID, title, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<BookUserGroupUserInfo> GetBookUserGroupUserInfo(int userGroupID, string title, string where, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBookUserGroupUserInfo(userGroupID, title, where, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<FlexPaperInfo> GetBookGroupMuluBookInfo(int groupid, int muluid, string title, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBookGroupMuluBookInfo(groupid, muluid, title, order, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<BookGroupInfo> GetBookGroupInfo(int cid, int userid, int flag, string nodecode, string title, string tag, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetBookGroupInfo(cid, userid, flag, nodecode, title, tag, order, pageStartIndex, pageSize, out recordNum);
        }


        public static IList<BookGroupInfo> GetSearchBookGroupInfo(int cid, int userid, int flag, string nodecode, string tag, string order,  int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetSearchBookGroupInfo(cid, userid, flag, nodecode, tag, order, pageStartIndex, pageSize, out recordNum);
        }



        public static IList<UsersLevelInfo> GetUserLevelInfo(string title, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetUserLevelInfo(title, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By 类型
        /// </summary>
        public static IList<FlexPaperInfo> GetYueduFlexPapers(string where,string order,string title,string nodecode,string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Pins the same -1 argument as the main GetFlexPapers overload, here for the
            // GetYueduFlexPapers query, which also takes an order string.
            return DB_FlexPaper.GetYueduFlexPapers(where, order, title, nodecode, start, end, status, cid, uid, flag, -1, pageStartIndex, pageSize, out recordNum);
        }

        //获取非DOC
        public static IList<FlexPaperInfo> GetYueduFlexPapers_List(string where, string order, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Differs from GetYueduFlexPapers only in the DB_FlexPaper method it calls, so any
            // difference in which rows come back lives there.
            return DB_FlexPaper.GetYueduFlexPapers_List(where, order, title, nodecode, start, end, status, cid, uid, flag, -1, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By 用户评论
        /// </summary>
        public static IList<BookCommentInfo> GetUserComment(int userid, int flag, string start, string end, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetUserComment(userid, flag, start, end, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By 收藏
        /// </summary>
        public static IList<FlexPaperInfo> GetFavorites(string where,string title,string nodecode,string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // The favorites, mark and download lookups pin no extra argument. Every parameter is
            // forwarded in the same order.
            return DB_FlexPaper.GetFavorites(where,title,nodecode,start, end,status, cid, uid, flag, pageStartIndex, pageSize,out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By 推荐阅读
        /// </summary>
        public static IList<FlexPaperInfo> GetMark(string where,string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetMark(where,title,nodecode, start, end, status, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By 下载
        /// </summary>
        public static IList<FlexPaperInfo> GetDownLoad(string where, string title, string nodecode, string start, string end, int status, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetDownLoad(where, title, nodecode, start, end, status, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By Search
        /// </summary>
        public static IList<FlexPaperInfo> GetSearchFlexPapers(int _private,int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // The search family, including the variants numbered 2 to 5 and _FullS, shares this
            // parameter list. Each forwards to the DB_FlexPaper method of the same name, and the 2
            // and _FullS variants return a DataTable instead of a list of FlexPaperInfo.
            return DB_FlexPaper.GetSearchFlexPapers(_private,searchUserID, order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<FlexPaperInfo> GetSearchFlexPapers4(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetSearchFlexPapers4(_private, searchUserID, order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        public static DataTable GetSearchFlexPapers_FullS(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetSearchFlexPapers_FullS(_private, searchUserID, order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<FlexPaperInfo> GetSearchFlexPapers3(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetSearchFlexPapers3(_private,searchUserID, order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }


        public static IList<FlexPaperInfo> GetSearchFlexPapers5(string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Variant 5 takes no _private or searchUserID, and it supplies neither to the data
            // layer; order is its first forwarded argument.
            return DB_FlexPaper.GetSearchFlexPapers5( order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }


        public static DataTable GetSearchFlexPapers2(int _private, int searchUserID, string order, string where, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetSearchFlexPapers2(_private, searchUserID, order, where, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 获取FlexPaper By Search
        /// </summary>
        public static IList<FlexPaperInfo> GetSearchFlexPapers(int _private, int searchUserID, int orderType, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Sorts by an integer orderType instead of an order string and takes no where filter.
            return DB_FlexPaper.GetSearchFlexPapers(_private, searchUserID, orderType, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<FlexPaperInfo> GetSearchFlexPapers(int searchUserID, int orderType, string id, string title, string keywords, string start, string end, int status, int fileType, int cid, int uid, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Same search with _private fixed to 0. For example, GetSearchFlexPapers(5, 1, ...)
            // becomes DB_FlexPaper.GetSearchFlexPapers(0, 5, 1, ...).
            return DB_FlexPaper.GetSearchFlexPapers(0, searchUserID, orderType, id, title, keywords, start, end, status, fileType, cid, uid, flag, pageStartIndex, pageSize, out recordNum);
        }
        /// <summary>
        /// 获取FlexPaper By 推荐
        /// </summary>
        public static IList<FlexPaperInfo> GetRecommond(string where, string order, int pageStartIndex, int pageSize, out int recordNum)
        {
            return DB_FlexPaper.GetRecommond(where, order, pageStartIndex, pageSize, out recordNum);
        }

        /// <summary>
        /// 修改
        /// </summary>
        public static bool UpdateFlexPaper(string[] arr)
        {
            // The array is forwarded unchecked, so its length and element order must be whatever
            // DB_FlexPaper.UpdateFlexPaper expects.
            return DB_FlexPaper.UpdateFlexPaper(arr);
        }


        public static IList<FlexPaperInfo> GetFlexPapers(string title, string start, string end, int status, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Keeps only title, dates, status, flag and paging. where, username and nodecode
            // become string.Empty, while folderID, cid and uid become -1. The argument before
            // pageStartIndex is 0 here, rather than the -1 used by the other GetFlexPapers
            // overloads.
            return DB_FlexPaper.GetFlexPapers(string.Empty, -1, title, string.Empty, string.Empty, start, end, status, -1, -1, flag, 0, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<FlexPaperInfo> GetFlexPapers_Convert2(string title, string start, string end, int status, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            // Calls GetFlexPapers_Convert, not GetFlexPapers. It passes string.Empty as the second
            // argument, -1 for the two ints after status, and 0 before pageStartIndex.
            return DB_FlexPaper.GetFlexPapers_Convert(title, string.Empty, start, end, status, -1, -1, flag, 0, pageStartIndex, pageSize, out recordNum);
        }
        

        /// <summary>
        /// 获取作品总数
        /// </summary>
        public static int GetUserUpLoadBookCount(int userid)
        {
            return DB_FlexPaper.GetUserUpLoadBookCount(userid);
        }

        /// <summary>
        /// Returns a double, unlike the int count above, and is not cached.
        /// </summary>
        public static double GetUserUpLoadBookSize(int userid)
        {
            return DB_FlexPaper.GetUserUpLoadBookSize(userid);
        }

        /// <summary>
        /// 获取文档总数
        /// </summary>
        public static int GetBookCount()
        {
            // Starts at 0, but one of the two branches below always overwrites it.
            int count = 0;

            // The count is cached per session, not per application. Each visitor's first call
            // queries the database and later calls reuse that value, so documents added during the
            // session are not counted until a new session begins. HttpContext.Current and its
            // Session must be non-null, or this line throws a NullReferenceException, for example
            // when called outside a request thread.
            if (HttpContext.Current.Session["GetBookCount"] != null)
            {
                // The session holds the int stored below, so ToString followed by int.Parse
                // round-trips it; a stored 1520 becomes "1520" and parses back to 1520. A
                // non-numeric value stored under the same key elsewhere would make int.Parse throw
                // a FormatException.
                count = int.Parse(HttpContext.Current.Session["GetBookCount"].ToString());
            }
            else
            {
                count = DB_FlexPaper.GetBookCount();
                // The key must match the one checked above exactly, or every call would go to the
                // database.
                HttpContext.Current.Session["GetBookCount"] = count;
            }

            return count;
        }

        /// <summary>
        /// 获取会员总数
        /// </summary>
        public static int GetUserCount()
        {
            int count = 0;

            // Same session caching as GetBookCount, under its own key, so the two totals are
            // stored separately. It has the same per-session staleness and the same HttpContext
            // requirement.
            if (HttpContext.Current.Session["GetUserCount"] != null)
            {
                count = int.Parse(HttpContext.Current.Session["GetUserCount"].ToString());
            }
            else
            {
                count = DB_FlexPaper.GetUserCount();
                HttpContext.Current.Session["GetUserCount"] = count;
            }

            return count;
        }

        public static IList<BookCategoryInfo> GetBookCategory()
        {
            // Parameterless overload. The (pid, isCount) form below passes both values on to
            // DB_FlexPaper.
            return DB_FlexPaper.GetBookCategory();

        }

        public static IList<BookCategoryInfo> GetBookCategory(int pid, bool isCount)
        {
            return DB_FlexPaper.GetBookCategory(pid,isCount);
        }

        public static IList<BookGroupCategoryInfo> GetBookGroupCategory(int pid, bool isCount)
        {
            return DB_FlexPaper.GetBookGroupCategory(pid, isCount);
        }

        /// <summary>
        /// The 2 suffix only separates this string-keyed call from the (pid, isCount) overload. It
        /// reaches the nodecode overload of DB_FlexPaper.GetBookGroupCategory.
        /// </summary>
        public static IList<BookGroupCategoryInfo> GetBookGroupCategory2(string nodecode)
        {
            return DB_FlexPaper.GetBookGroupCategory(nodecode);
        }

        /// <summary>
        /// Category deletes and updates by nodecode return nothing, so failures are not reported
        /// through a return value, unlike the bool-returning deletes above.
        /// </summary>
        public static void DeleteBookGroupCategory(string nodecode)
        {
            DB_FlexPaper.DeleteBookGroupCategory(nodecode);
        }

        public static void UpdateBookGroupCategory(string nodecode, string newCode)
        {
            DB_FlexPaper.UpdateBookGroupCategory(nodecode, newCode);
        }

        public static IList<BookCategoryInfo> GetFirstBookCategoryInfo()
        {
            return DB_FlexPaper.GetFirstBookCategoryInfo();
        }

        public static IList<BookCategoryInfo> GetBookCategory2(string nodecode)
        {
            return DB_FlexPaper.GetBookCategory(nodecode);
        }
  
        public static void DeleteBookCategory(string nodecode)
        {
            DB_FlexPaper.DeleteBookCategory(nodecode);
        }

        /// <summary>
        /// The directory variants also take docid, which is forwarded alongside the nodecode.
        /// </summary>
        public static void DeleteBookDirectory(string nodecode, int docid)
        {
            DB_FlexPaper.DeleteBookDirectory(nodecode,docid);
        }

        public static void UpdateBookCategory(string nodecode, string newCode)
        {
            DB_FlexPaper.UpdateBookCategory(nodecode, newCode);
        }

        public static void UpdateBookDirectory(string nodecode, string newCode, int docid)
        {
            DB_FlexPaper.UpdateBookDirectory(nodecode, newCode, docid);
        }

        /// <summary>
        /// The 2 suffix exists only in this layer. Both overloads call
        /// DB_FlexPaper.UpdateBookScore, with or without tradeno.
        /// </summary>
        public static void UpdateBookScore2(string transaction_id)
        {
            DB_FlexPaper.UpdateBookScore(transaction_id);
        }

        public static void UpdateBookScore2(string transaction_id, string tradeno)
        {
            DB_FlexPaper.UpdateBookScore(transaction_id,tradeno);
        }

        /// <summary>
        /// Mirrors UpdateBookScore2: transaction_id alone or with tradeno, forwarded unchanged with
        /// no return value.
        /// </summary>
        public static void UpdateMeetingUser(string transaction_id)
        {
            DB_FlexPaper.UpdateMeetingUser(transaction_id);
        }

        public static void UpdateMeetingUser(string transaction_id,string tradeno)
        {
            DB_FlexPaper.UpdateMeetingUser(transaction_id,tradeno);
        }

        public static IList<BookCommentInfo> GetBookComment(int docid, int bookUserID, int isread ,int flag,int pageStartIndex, int pageSize, out int recordNum)
        {
            // bookUserID, isread and flag are forwarded as given, and no defaults are filled in
            // here.
            return DB_FlexPaper.GetBookComment(docid, bookUserID, isread, flag, pageStartIndex, pageSize, out recordNum);
        }

        public static IList<RechargeCardInfo> GetRechargeCard(string where, int pageStartIndex, int pageSize, out int recordNum)
        {
            // where is passed through as a filter string, as in GetUsersInfo.
            return DB_FlexPaper.GetRechargeCard(where, pageStartIndex, pageSize, out recordNum);
        }

    }
}
