/*
 * Business operations on surveys: create, edit, look up, query and delete survey records, handing
 * storage to BaseDalControl or DB_Survey. AddSurvey and EditSurvey first write the survey row and
 * then parse a packed option string. They create or update option rows through SurveyOption, using
 * the survey ID from that first step. DeleteSurvey has SurveyOption handle the survey's answers
 * and options before it touches the survey row.
 */
using System;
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
    /// <summary>
    /// Stateless holder of static survey operations; every method works only on its arguments and
    /// the data layer.
    /// </summary>
    public class Survey
    {
        /// <summary>
        /// Returns the value from BaseDalControl.Insert, which AddSurvey treats as the new survey
        /// ID, with 0 meaning failure.
        /// </summary>
        public static int InsertSurvey(SurveyInfo info)
        {
            return BaseDalControl.Insert<SurveyInfo>(info);
        }

        /// <summary>
        /// isClear chooses between removing rows outright and setting Flag to 1 through an update;
        /// the same choice is passed down to the options.
        /// </summary>
        public static bool DeleteSurvey(int surveyID, bool isClear)
        {
            SurveyInfo si = new SurveyInfo();
            si.SurveyID = surveyID;

            // Answers and options go first, so no option or answer row is left pointing at a
            // survey that has just been deleted.
            SurveyOption.DeleteAllSurveyOption(si.SurveyID, isClear);

            if (isClear)
            {
                return BaseDalControl.Delete<SurveyInfo>(si);
            }
            // The update object carries only SurveyID and Flag, since no other field was loaded.
            si.Flag = 1;
            return UpdateSurvey(si);
        }

        public static bool UpdateSurvey(SurveyInfo info)
        {
            return BaseDalControl.Update<SurveyInfo>(info);
        }

        public static SurveyInfo GetSurveyById(int surveyId)
        {
            return BaseDalControl.GetObjectByPK<SurveyInfo>(surveyId);
        }
        /// <summary>
        /// 调查问题查询
        /// </summary>
        /// <param name="surveyName">调查项目名称</param>
        /// <param name="isRadio">单选/多选标识，无法解析时不作筛选</param>
        /// <param name="pageSize">每次读取的数据项数量，如果需要读取全部查询结果为-1</param>
        /// <param name="recordNum">查询所得的总记录数</param>
        public static IList<SurveyInfo> GetQuerySurvey(string surveyName, string isRadio, int pageStartIndex, int pageSize, out int recordNum)
        {
            // int.TryParse sets radio to 0 when it fails, so it is reset to -1, the "no filter"
            // value. For example, "abc" becomes -1, while "0" stays 0.
            int radio = -1;
            if (!int.TryParse(isRadio, out radio))
                radio = -1;
            // Only the name, radio type and paging come from the caller; the other filter
            // arguments are always passed as fixed values.
            return DB_Survey.GetQuerySurvey(surveyName, radio, -1, null, null, null, 0, pageStartIndex, pageSize, out recordNum);
        }
        /// <summary>
        /// 添加问题
        /// </summary>
        /// <param name="sOption">选项以｜分割；选项中的 @ 为选项名称的间隔 $为编号和字母的间隔；
        /// 编号$选项字母@选项值的名称</param>
        public static bool AddSurvey(int createUserId, string title, int isRadio, string sOption,ref string errMsg)
        {
            SurveyInfo info = new SurveyInfo();
            info.SurveyName = title;
            info.IsRadio = isRadio;
            info.CreateUserID = createUserId;

            // The survey row must exist before its options, because each option stores the
            // returned survey ID.
            int surveyId = InsertSurvey(info);

            if (surveyId == 0)
            {
                errMsg = "添加调查问卷失败";
                return false;
            }

            // Each non-empty entry is "order$letter@name". For example, "1$A@Yes|2$B@No|" gives
            // options (1, A, Yes) and (2, B, No), and the empty segment left by the trailing '|'
            // is skipped.
            string[] a = sOption.Split('|');
            for (int i = 0; i < a.Length; i++)
            {
                if (string.IsNullOrEmpty(a[i]))
                    continue;
                // The name is the last '@' segment, so in "1$A@x@y" the name is "y".
                string[] b = a[i].Split('@');
                string[] c = b[0].Split('$');
                string optionOrder = c[0];
                string optionLetter = c[1];
                string optionName = b[b.Length - 1];
                SurveyOptionInfo soInfo = new SurveyOptionInfo();
                soInfo.OptionLetter = optionLetter;
                soInfo.OptionName = optionName;
                // A non-numeric order or an entry without '$' throws. The survey and any options
                // inserted before that entry remain.
                soInfo.OptionOrder = int.Parse(optionOrder);
                soInfo.SurveyID = surveyId;
                SurveyOption.InsertSurveyOption(soInfo);
            }
            return true;
        }
        /// <summary>
        /// 编辑问题
        /// </summary>
        /// <param name="sOption">选项以｜分割；选项中的 @ 为选项名称的间隔 $为编号和字母的间隔；
        /// 选项值的ID%编号$选项字母@选项值的名称</param>
        public static bool EditSurvey(int surveyId, string title, int isRadio, string sOption, ref string errMsg)
        {
            SurveyInfo info = new SurveyInfo();
            info.SurveyID = surveyId;
            info.SurveyName = title;
            info.IsRadio = isRadio;

            // The update object leaves CreateUserID unset, and no options are touched if the
            // update reports failure.
            bool result = UpdateSurvey(info);

            if (!result)
            {
                errMsg = "编辑失败";
                return false;
            }

            // Each entry is "id%order$letter@name". For example, "12%1$A@Yes" updates option 12,
            // while "%2$B@No" has an empty ID and inserts a new option.
            string[] a = sOption.Split('|');
            for (int i = 0; i < a.Length; i++)
            {
                if (string.IsNullOrEmpty(a[i]))
                    continue;
                string[] b = a[i].Split('@');
                string[] c = b[0].Split('$');
                string[] d = c[0].Split('%');
                string optionID = d[0];
                string optionOrder = d[1];
                string optionLetter = c[1];
                string optionName = b[b.Length - 1];

                // An entry whose name is empty is skipped entirely. Options that are not listed in
                // sOption are left unchanged.
                if (!string.IsNullOrEmpty(optionName))
                {
                    SurveyOptionInfo soInfo = new SurveyOptionInfo();
                    soInfo.OptionLetter = optionLetter;
                    soInfo.OptionName = optionName;
                    soInfo.OptionOrder = int.Parse(optionOrder);
                    soInfo.SurveyID = surveyId;
                    if (string.IsNullOrEmpty(optionID))
                    {
                        SurveyOption.InsertSurveyOption(soInfo);
                    }
                    else
                    {
                        soInfo.OptionID = int.Parse(optionID);
                        SurveyOption.UpdateSurveyOption(soInfo);
                    }
                }
            }
            return true;
        }
    }
}
