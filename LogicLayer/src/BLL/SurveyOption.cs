/*
 * Business operations on survey options: insert, update, list, and delete either one option or all
 * options of a survey. Both delete paths remove the related answers first and then either delete
 * the option rows or set Flag to 1 through an update, depending on isClear. Survey.DeleteSurvey
 * calls DeleteAllSurveyOption, and Survey.EditSurvey calls the insert and update methods.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using LogicLayer.DAL;
using LogicLayer.Model;
using HostControler;


namespace LogicLayer.BLL
{
    public class SurveyOption
    {
        public static int InsertSurveyOption(SurveyOptionInfo info)
        {
            return BaseDalControl.Insert<SurveyOptionInfo>(info);
        }

        public static bool DeleteOneSurveyOption(int optionID, bool isClear)
        {
            SurveyOptionInfo optionInfo = new SurveyOptionInfo();
            optionInfo.OptionID = optionID;

            // Answers are removed whatever isClear is, so even a flagged option keeps no answers.
            SurveyAnswer.DeleteSurveyAnswer(optionID);

            if (isClear)
            {
                return BaseDalControl.Delete<SurveyOptionInfo>(optionInfo);
            }
            optionInfo.Flag = 1;
            return UpdateSurveyOption(optionInfo);
        }

        /// <summary>
        /// Matches options and answers by SurveyID, not by option ID, so a single call covers every
        /// option of the survey.
        /// </summary>
        public static bool DeleteAllSurveyOption(int surveyID, bool isClear)
        {
            SurveyOptionInfo optionInfo = new SurveyOptionInfo();
            optionInfo.SurveyID = surveyID;

            SurveyAnswerInfo sansinfo = new SurveyAnswerInfo();
            sansinfo.SurveyID = surveyID;
            // The result of this answer delete is ignored; only the option step decides the return
            // value.
            BaseDalControl.Delete<SurveyAnswerInfo>(sansinfo);

            if (isClear)
            {
                return BaseDalControl.Delete<SurveyOptionInfo>(optionInfo);
            }
            optionInfo.Flag = 1;
            return UpdateSurveyOption(optionInfo);
        }

        public static bool UpdateSurveyOption(SurveyOptionInfo info)
        {
            return BaseDalControl.Update<SurveyOptionInfo>(info);
        }

        public static IList<SurveyOptionInfo> GetOptionList(int surveyID)
        {
            return DB_SurveyOption.GetOptionList(surveyID);
        }
    }
}
