/*
 * Deletes every answer recorded for one survey option through DB_SurveyOption and returns its
 * count.
 */
using LogicLayer.DAL;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 调查回答
    /// </summary>
    public class SurveyAnswer
    {
        /// <summary>
        /// 删除选项的全部回答，返回删除的条数
        /// </summary>
        public static int DeleteSurveyAnswer(int optionID)
        {
            return DB_SurveyOption.DeleteAnswers(optionID);
        }
    }
}
