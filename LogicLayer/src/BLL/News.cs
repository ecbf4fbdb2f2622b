/*
 * Business layer for News rows. It loads one row by ID and runs the paged search through DB_News,
 * with fixed values for the filters it does not expose. It also updates a row, moves a row into or
 * out of the recycle bin through NewsFlag, and deletes a row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 新闻、公告、任务和站点文字（服务条款、邮件模板等）
    /// </summary>
    public class News
    {
        /// <summary>
        /// 按ID取新闻，不存在时返回 null
        /// </summary>
        public static NewsInfo GetNewsInfo(int newsId)
        {
            SqlParameter[] prms = { new SqlParameter("@newsId", newsId) };
            IList<NewsInfo> list = ExpandDalControl.GetList<NewsInfo>(new StringBuilder("select * from News where NewsID=@newsId"), prms);
            // Takes the first match, or returns null when none matches.
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// 分页查询新闻：type 为 "-1" 时取公告，cid 为 "-1"、ctype 为 -1、start 为空时不限，flag 为 NewsFlag
        /// </summary>
        public static IList<NewsInfo> GetQueryNews(string title, string type, string order, string cid, int ctype, string start, string flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            int newsFlag;
            // A flag that does not parse, such as an empty string, is passed on as -1.
            if (!int.TryParse(flag, out newsFlag))
            {
                newsFlag = -1;
            }
            // Filters not offered here are passed to DB_News as empty strings, or -1 for the
            // integer one.
            return DAL.DB_News.GetQueryNews(title, string.Empty, string.Empty, string.Empty, type, order, cid, ctype, start, string.Empty, -1, newsFlag, pageStartIndex, pageSize, out recordNum);
        }

        public static bool Update(NewsInfo news)
        {
            return BaseDalControl.Update(news);
        }

        /// <summary>
        /// 改删除标志（1 删除到回收站，0 还原）
        /// </summary>
        public static bool ChangeFlag(int newsId, int flag)
        {
            // A fresh object with only NewsID and NewsFlag set is used for the update.
            NewsInfo news = new NewsInfo();
            news.NewsID = newsId;
            news.NewsFlag = flag;
            return BaseDalControl.Update(news);
        }

        /// <summary>
        /// 彻底删除
        /// </summary>
        public static bool Delete(int newsId)
        {
            NewsInfo news = new NewsInfo();
            news.NewsID = newsId;
            // Unlike ChangeFlag, this removes the row itself.
            return BaseDalControl.Delete(news);
        }
    }
}
