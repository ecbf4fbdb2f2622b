/*
 * Reads a survey's live options in display order and hard-deletes the answers tied to one option.
 */
using HostControler;
using LogicLayer.Model;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

namespace LogicLayer.DAL
{
    /// <summary>
    /// 调查选项数据访问
    /// </summary>
    public class DB_SurveyOption : BaseDal
    {
        /// <summary>
        /// 问卷的有效选项，按OptionOrder排序
        /// </summary>
        internal static IList<SurveyOptionInfo> GetOptionList(int surveyID)
        {
            // Flag=0 keeps active options only; OptionID breaks ties when options share an
            // OptionOrder, so the order is stable.
            StringBuilder strSql = new StringBuilder("select * from SurveyOption where SurveyID=@surveyID and Flag=0 order by OptionOrder, OptionID");
            return ExpandDalControl.GetList<SurveyOptionInfo>(strSql, new SqlParameter[] { new SqlParameter("@surveyID", surveyID) });
        }

        /// <summary>
        /// 删除选项的全部回答
        /// </summary>
        internal static int DeleteAnswers(int optionID)
        {
            StringBuilder strSql = new StringBuilder("delete from SurveyAnswer where OptionID=@optionID");
            // Rows are removed, not flagged, and the int from SQLPlus.ExecuteNonQuery goes back to
            // SurveyAnswer.DeleteSurveyAnswer unchanged.
            return SQLPlus.ExecuteNonQuery(System.Data.CommandType.Text, strSql, new SqlParameter("@optionID", optionID));
        }
    }
}
