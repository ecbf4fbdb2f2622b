/*
 * Searches surveys page by page using the condition and paging helpers of DB_Users. Null, empty or
 * -1 turns a filter off, string values are HTML-encoded before binding, and an optional raw where
 * fragment is ANDed with the rest.
 */
using HostControler;
using LogicLayer.Model;
using System.Collections;
using System.Collections.Generic;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 调查问卷数据访问
    /// </summary>
    public class DB_Survey : BaseDal
    {
        /// <summary>
        /// 分页查询问卷（参数为null或-1时不作条件）
        /// </summary>
        internal static IList<SurveyInfo> GetQuerySurvey(string surveyName, int isRadio, int createUserID, string createStart, string createEnd, string where, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList conditions = new ArrayList();
            ArrayList prms = new ArrayList();
            // For example, surveyName "poll" binds @surveyName to "poll" and matches any name
            // containing it.
            DB_Users.AddCondition(conditions, prms, "SurveyName like '%'+@surveyName+'%'", "@surveyName", surveyName);
            DB_Users.AddCondition(conditions, prms, "IsRadio=@isRadio", "@isRadio", isRadio == -1 ? null : (object)isRadio);
            DB_Users.AddCondition(conditions, prms, "CreateUserID=@createUserID", "@createUserID", createUserID == -1 ? null : (object)createUserID);
            DB_Users.AddCondition(conditions, prms, "CreateTime>=@createStart", "@createStart", createStart);
            DB_Users.AddCondition(conditions, prms, "CreateTime<=@createEnd", "@createEnd", createEnd);
            DB_Users.AddCondition(conditions, prms, "Flag=@flag", "@flag", flag == -1 ? null : (object)flag);
            // The raw text carries no parameters and is joined with " and ", so it must be a bare
            // condition without the where keyword.
            if (!string.IsNullOrEmpty(where))
            {
                conditions.Add(where);
            }
            // Highest SurveyID first; pageStartIndex is 1-based as in DB_Users.Page.
            return DB_Users.Page<SurveyInfo>("Survey", "SurveyID desc", conditions, prms, pageStartIndex, pageSize, out recordNum);
        }
    }
}
