/*
 * Two serializable model classes describe rows of the WorkStep and UserPoint tables, and three
 * data-access classes build parameterised SQL text and pass it to the SQLPlus or ExpandDalControl
 * helpers. In each model, every public setter stores its value and raises a matching private
 * status flag, so the flags record which columns were assigned since construction. The
 * *_View_Status properties read and overwrite those same flags, which lets callers mark a column
 * as wanted or unwanted without changing its value. DB_WorkStepEmail reads and deletes step e-mail
 * settings. DB_ExamQuestion pages, filters, samples, counts, sums and soft-deletes exam questions,
 * and most of its queries only see rows with Flag = 0.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.Model
{
    /// <summary>
    /// 日本语名文：WorkStep ／ 日本语表名文：审批过程 主键：WorkStepID
    /// </summary>
    [Serializable]
    public class WorkStepInfo
    {
        #region Private Field Members

        #region Private Field Members
        /// <summary>
        /// 審査ステップ日本語名文：审批步骤 类型:int
        /// </summary>
        private int _WorkStepID;

        /// <summary>
        /// 審査ID日本語名文：审批ID 类型:int
        /// </summary>
        private int _WorkID;

        /// <summary>
        /// 審査ステップ名日本語名文：审批步骤名 类型:string
        /// </summary>
        private string _StepName;

        /// <summary>
        /// 審査許可ロール日本語名文：审批许可角色 类型:int
        /// </summary>
        private int _ApproveRoleID;

        /// <summary>
        /// 審査許可ユーティリザー日本語名文：审批许可使用者 类型:int
        /// </summary>
        private int _ApproveUserID;

        /// <summary>
        /// 審査ステップ順（次）日本語名文：审批的顺序（下一锖下个） 类型:int
        /// </summary>
        private int _StepOrder;

        /// <summary>
        /// 審査ステップ順（許否）日本語名文：审批步骤顺（允许否） 类型:int
        /// </summary>
        private int _BackStepOrder;

        /// <summary>
        /// 最後審査日本語名文：最後审批 类型:int
        /// </summary>
        private int _IsLastStep;
        #endregion

        #region Private Field Status Members
        /// <summary>
        /// 審査ステップ日本語名文：审批步骤 描述：{0}
        /// </summary>
        private bool _WorkStepID_Status = false;

        /// <summary>
        /// 審査ID日本語名文：审批ID 描述：{0}
        /// </summary>
        private bool _WorkID_Status = false;

        /// <summary>
        /// 審査ステップ名日本語名文：审批步骤名 描述：{0}
        /// </summary>
        private bool _StepName_Status = false;

        /// <summary>
        /// 審査許可ロール日本語名文：审批许可角色 描述：{0}
        /// </summary>
        private bool _ApproveRoleID_Status = false;

        /// <summary>
        /// 審査許可ユーティリザー日本語名文：审批许可使用者 描述：{0}
        /// </summary>
        private bool _ApproveUserID_Status = false;

        /// <summary>
        /// 審査ステップ順（次）日本語名文：审批的顺序（下一锖下个） 描述：{0}
        /// </summary>
        private bool _StepOrder_Status = false;

        /// <summary>
        /// 審査ステップ順（許否）日本語名文：审批步骤顺（允许否） 描述：{0}
        /// </summary>
        private bool _BackStepOrder_Status = false;

        /// <summary>
        /// 最後審査日本語名文：最後审批 描述：{0}
        /// </summary>
        private bool _IsLastStep_Status = false;
        #endregion
        #endregion
        #region Public Properties
        /// <summary>
        /// 获取 操作的表名
        /// </summary>
        public string TableName
        {
            // The table name is a fixed literal, so every WorkStepInfo instance reports the same
            // table whatever its field values are.
            get { return "WorkStep"; }
        }

        /// <summary>
        /// 获取 表的主键列名
        /// </summary>
        public string PrimaryKey
        {
            // The key column name is a fixed literal that matches the WorkStepID property below.
            get { return "WorkStepID"; }
        }

        #region Public Properties
        /// <summary>
        /// 審査ステップ日本語名文：审批步骤 描述：{0}
        /// </summary>
        public int WorkStepID
        {
            // Any assignment, even of 0 or the current value, sets _WorkStepID_Status to true, so
            // the flag records that the property was written, not that its value changed.
            set { _WorkStepID = value; _WorkStepID_Status = true; }
            get { return _WorkStepID; }
        }

        /// <summary>
        /// 審査ID日本語名文：审批ID 描述：{0}
        /// </summary>
        public int WorkID
        {
            // Writing WorkID raises _WorkID_Status in the same way, and the flag stays true until
            // WorkID_View_Status is set back to false.
            set { _WorkID = value; _WorkID_Status = true; }
            get { return _WorkID; }
        }

        /// <summary>
        /// 審査ステップ名日本語名文：审批步骤名 描述：{0}
        /// </summary>
        public string StepName
        {
            // A null or empty StepName still counts as assigned, because the flag is raised
            // without checking the value.
            set { _StepName = value; _StepName_Status = true; }
            get { return _StepName; }
        }

        /// <summary>
        /// 審査許可ロール日本語名文：审批许可角色 描述：{0}
        /// </summary>
        public int ApproveRoleID
        {
            // ApproveRoleID and ApproveUserID each keep their own flag, so setting one does not
            // mark the other as assigned.
            set { _ApproveRoleID = value; _ApproveRoleID_Status = true; }
            get { return _ApproveRoleID; }
        }

        /// <summary>
        /// 審査許可ユーティリザー日本語名文：审批许可使用者 描述：{0}
        /// </summary>
        public int ApproveUserID
        {
            set { _ApproveUserID = value; _ApproveUserID_Status = true; }
            get { return _ApproveUserID; }
        }

        /// <summary>
        /// 審査ステップ順（次）日本語名文：审批的顺序（下一锖下个） 描述：{0}
        /// </summary>
        public int StepOrder
        {
            // StepOrder and BackStepOrder are plain ints with no range check here, so negative or
            // duplicate orders are stored exactly as given.
            set { _StepOrder = value; _StepOrder_Status = true; }
            get { return _StepOrder; }
        }

        /// <summary>
        /// 審査ステップ順（許否）日本語名文：审批步骤顺（允许否） 描述：{0}
        /// </summary>
        public int BackStepOrder
        {
            set { _BackStepOrder = value; _BackStepOrder_Status = true; }
            get { return _BackStepOrder; }
        }

        /// <summary>
        /// 最後審査日本語名文：最後审批 描述：{0}
        /// </summary>
        public int IsLastStep
        {
            // IsLastStep is an int rather than a bool, so any integer can be stored, and assigning
            // it raises _IsLastStep_Status.
            set { _IsLastStep = value; _IsLastStep_Status = true; }
            get { return _IsLastStep; }
        }

        #endregion
        #region 历史列表显示
        /// <summary>
        /// 審査ステップ日本語名文：审批步骤 描述：{0}
        /// </summary>
        public bool WorkStepID_View_Status
        {
            // This property shares its backing flag with the WorkStepID setter, so setting it to
            // false hides an assignment already made, and setting it to true marks the column
            // without giving it a value.
            set { _WorkStepID_Status = value; }
            get { return _WorkStepID_Status; }
        }

        /// <summary>
        /// 審査ID日本語名文：审批ID 描述：{0}
        /// </summary>
        public bool WorkID_View_Status
        {
            // Reading this returns true after WorkID has been set, unless a later write here
            // cleared it.
            set { _WorkID_Status = value; }
            get { return _WorkID_Status; }
        }

        /// <summary>
        /// 審査ステップ名日本語名文：审批步骤名 描述：{0}
        /// </summary>
        public bool StepName_View_Status
        {
            set { _StepName_Status = value; }
            get { return _StepName_Status; }
        }

        /// <summary>
        /// 審査許可ロール日本語名文：审批许可角色 描述：{0}
        /// </summary>
        public bool ApproveRoleID_View_Status
        {
            set { _ApproveRoleID_Status = value; }
            get { return _ApproveRoleID_Status; }
        }

        /// <summary>
        /// 審査許可ユーティリザー日本語名文：审批许可使用者 描述：{0}
        /// </summary>
        public bool ApproveUserID_View_Status
        {
            set { _ApproveUserID_Status = value; }
            get { return _ApproveUserID_Status; }
        }

        /// <summary>
        /// 審査ステップ順（次）日本語名文：审批的顺序（下一锖下个） 描述：{0}
        /// </summary>
        public bool StepOrder_View_Status
        {
            // Writes here and to the StepOrder setter touch the same flag, and the last write
            // wins: set StepOrder and then write false here, and the flag reads false.
            set { _StepOrder_Status = value; }
            get { return _StepOrder_Status; }
        }

        /// <summary>
        /// 審査ステップ順（許否）日本語名文：审批步骤顺（允许否） 描述：{0}
        /// </summary>
        public bool BackStepOrder_View_Status
        {
            set { _BackStepOrder_Status = value; }
            get { return _BackStepOrder_Status; }
        }

        /// <summary>
        /// 最後審査日本語名文：最後审批 描述：{0}
        /// </summary>
        public bool IsLastStep_View_Status
        {
            // The IsLastStep flag can be cleared or raised here independently of the IsLastStep
            // value.
            set { _IsLastStep_Status = value; }
            get { return _IsLastStep_Status; }
        }

        #endregion
        #endregion
    }
}

namespace LogicLayer.Model
{
    /// <summary>
    /// 日本语名文： ／ 日本语表名文：ユーティーポイント詳細 主键：PointID
    /// </summary>
    [Serializable]
    public class UserPointInfo
    {
        #region Private Field Members

        #region Private Field Members
        /// <summary>
        /// 日本語名文：ポイントID 类型:int
        /// </summary>
        private int _PointID;

        /// <summary>
        /// 日本語名文：ユーティリザーID 类型:int
        /// </summary>
        private int _UserID;

        /// <summary>
        /// 日本語名文：ポイント 类型:int
        /// </summary>
        private int _Point;

        /// <summary>
        /// 日本語名文：ポイント分類 类型:string
        /// </summary>
        private string _PointType;

        /// <summary>
        /// 日本語名文：備考 类型:string
        /// </summary>
        private string _PointRemark;

        /// <summary>
        /// 日本語名文：商品ID 类型:int
        /// </summary>
        private int _GiftID;

        /// <summary>
        /// 日本語名文：配布状態 类型:int
        /// </summary>
        private int _GfitStatus;

        /// <summary>
        /// 日本語名文：配布時間 类型:string
        /// </summary>
        private string _GiftSendTime;

        /// <summary>
        /// 日本語名文：登録時間 类型:DateTime
        /// </summary>
        private DateTime _CreateTime;

        /// <summary>
        /// 日本語名文：フラグ 类型:int
        /// </summary>
        private int _Flag;
        #endregion

        #region Private Field Status Members
        /// <summary>
        /// 日本語名文：ポイントID 描述：{0}
        /// </summary>
        private bool _PointID_Status = false;

        /// <summary>
        /// 日本語名文：ユーティリザーID 描述：{0}
        /// </summary>
        private bool _UserID_Status = false;

        /// <summary>
        /// 日本語名文：ポイント 描述：{0}
        /// </summary>
        private bool _Point_Status = false;

        /// <summary>
        /// 日本語名文：ポイント分類 描述：{0}
        /// </summary>
        private bool _PointType_Status = false;

        /// <summary>
        /// 日本語名文：備考 描述：{0}
        /// </summary>
        private bool _PointRemark_Status = false;

        /// <summary>
        /// 日本語名文：商品ID 描述：{0}
        /// </summary>
        private bool _GiftID_Status = false;

        /// <summary>
        /// 日本語名文：配布状態 描述：{0}
        /// </summary>
        private bool _GfitStatus_Status = false;

        /// <summary>
        /// 日本語名文：配布時間 描述：{0}
        /// </summary>
        private bool _GiftSendTime_Status = false;

        /// <summary>
        /// 日本語名文：登録時間 描述：{0}
        /// </summary>
        private bool _CreateTime_Status = false;

        /// <summary>
        /// 日本語名文：フラグ 描述：{0}
        /// </summary>
        private bool _Flag_Status = false;
        #endregion
        #endregion
        #region Public Properties
        /// <summary>
        /// 获取 操作的表名
        /// </summary>
        public string TableName
        {
            // UserPointInfo uses the same pattern as WorkStepInfo: a fixed table name, a fixed key
            // name, and one status flag per column.
            get { return "UserPoint"; }
        }

        /// <summary>
        /// 获取 表的主键列名
        /// </summary>
        public string PrimaryKey
        {
            // The key name matches the PointID property.
            get { return "PointID"; }
        }

        #region Public Properties
        /// <summary>
        /// 日本語名文：ポイントID 描述：{0}
        /// </summary>
        public int PointID
        {
            // Assigning PointID raises _PointID_Status, the same as every other setter in this
            // class.
            set { _PointID = value; _PointID_Status = true; }
            get { return _PointID; }
        }

        /// <summary>
        /// 日本語名文：ユーティリザーID 描述：{0}
        /// </summary>
        public int UserID
        {
            set { _UserID = value; _UserID_Status = true; }
            get { return _UserID; }
        }

        /// <summary>
        /// 日本語名文：ポイント 描述：{0}
        /// </summary>
        public int Point
        {
            // Point is stored as given, with no sign or range check, so negative values pass
            // through unchanged.
            set { _Point = value; _Point_Status = true; }
            get { return _Point; }
        }

        /// <summary>
        /// 日本語名文：ポイント分類 描述：{0}
        /// </summary>
        public string PointType
        {
            // PointType is a free string with no check against any list of allowed values.
            set { _PointType = value; _PointType_Status = true; }
            get { return _PointType; }
        }

        /// <summary>
        /// 日本語名文：備考 描述：{0}
        /// </summary>
        public string PointRemark
        {
            set { _PointRemark = value; _PointRemark_Status = true; }
            get { return _PointRemark; }
        }

        /// <summary>
        /// 日本語名文：商品ID 描述：{0}
        /// </summary>
        public int GiftID
        {
            set { _GiftID = value; _GiftID_Status = true; }
            get { return _GiftID; }
        }

        /// <summary>
        /// 日本語名文：配布状態 描述：{0}
        /// </summary>
        public int GiftStatus
        {
            // GiftStatus is stored in _GfitStatus and flagged through _GfitStatus_Status, and
            // GiftStatus_View_Status reads and writes that same flag.
            set { _GfitStatus = value; _GfitStatus_Status = true; }
            get { return _GfitStatus; }
        }

        /// <summary>
        /// 日本語名文：配布時間 描述：{0}
        /// </summary>
        public string GiftSendTime
        {
            // GiftSendTime is kept as a string, unlike CreateTime, so no date parsing or
            // validation happens here.
            set { _GiftSendTime = value; _GiftSendTime_Status = true; }
            get { return _GiftSendTime; }
        }

        /// <summary>
        /// 日本語名文：登録時間 描述：{0}
        /// </summary>
        public DateTime CreateTime
        {
            // CreateTime is a DateTime value type, so an unassigned instance holds
            // DateTime.MinValue while its flag is still false.
            set { _CreateTime = value; _CreateTime_Status = true; }
            get { return _CreateTime; }
        }

        /// <summary>
        /// 日本語名文：フラグ 描述：{0}
        /// </summary>
        public int Flag
        {
            // Flag is an int like the other status-style columns, and setting it raises
            // _Flag_Status.
            set { _Flag = value; _Flag_Status = true; }
            get { return _Flag; }
        }

        #endregion
        #region 历史列表显示
        /// <summary>
        /// 日本語名文：ポイントID 描述：{0}
        /// </summary>
        public bool PointID_View_Status
        {
            // Shares _PointID_Status with the PointID setter, so writing false here hides an
            // earlier assignment.
            set { _PointID_Status = value; }
            get { return _PointID_Status; }
        }

        /// <summary>
        /// 日本語名文：ユーティリザーID 描述：{0}
        /// </summary>
        public bool UserID_View_Status
        {
            set { _UserID_Status = value; }
            get { return _UserID_Status; }
        }

        /// <summary>
        /// 日本語名文：ポイント 描述：{0}
        /// </summary>
        public bool Point_View_Status
        {
            set { _Point_Status = value; }
            get { return _Point_Status; }
        }

        /// <summary>
        /// 日本語名文：ポイント分類 描述：{0}
        /// </summary>
        public bool PointType_View_Status
        {
            set { _PointType_Status = value; }
            get { return _PointType_Status; }
        }

        /// <summary>
        /// 日本語名文：備考 描述：{0}
        /// </summary>
        public bool PointRemark_View_Status
        {
            set { _PointRemark_Status = value; }
            get { return _PointRemark_Status; }
        }

        /// <summary>
        /// 日本語名文：商品ID 描述：{0}
        /// </summary>
        public bool GiftID_View_Status
        {
            set { _GiftID_Status = value; }
            get { return _GiftID_Status; }
        }

        /// <summary>
        /// 日本語名文：配布状態 描述：{0}
        /// </summary>
        public bool GiftStatus_View_Status
        {
            // This is the view flag for GiftStatus, and it uses the _GfitStatus_Status field.
            set { _GfitStatus_Status = value; }
            get { return _GfitStatus_Status; }
        }

        /// <summary>
        /// 日本語名文：配布時間 描述：{0}
        /// </summary>
        public bool GiftSendTime_View_Status
        {
            set { _GiftSendTime_Status = value; }
            get { return _GiftSendTime_Status; }
        }

        /// <summary>
        /// 日本語名文：登録時間 描述：{0}
        /// </summary>
        public bool CreateTime_View_Status
        {
            // Clearing this flag leaves the CreateTime value untouched, and only the assigned
            // marker changes.
            set { _CreateTime_Status = value; }
            get { return _CreateTime_Status; }
        }

        /// <summary>
        /// 日本語名文：フラグ 描述：{0}
        /// </summary>
        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }

        #endregion
        #endregion
    }
}
namespace LogicLayer.DAL
{
	/// <summary>
	/// BaseDal adds no members, and the data-access classes below inherit from it, so anything they
	/// inherit comes from HostControler.BaseDalControl.
	/// </summary>
	public class BaseDal:HostControler.BaseDalControl
	{
	}

	/// <summary>
	/// Each member is internal static, so callers use the class without creating an instance.
	/// </summary>
	public class DB_WorkStepEmail : BaseDal
    {
        #region 增，删，改
        /// <summary>
        /// Removes every WorkStepEmail row for the given workId, across all of its steps.
        /// </summary>
        internal static bool DelStepEmailByWorkId(int workId)
        {
            // NOCOUNT is turned OFF so that the server reports affected rows and the count can
            // reach result.
            StringBuilder strSql = new StringBuilder("SET NOCOUNT OFF;");

            strSql.Append("DELETE FROM WorkStepEmail WHERE (WorkID = @workId)");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@workId",SqlDbType.Int)
            			                      };
            parameters[0].Value = workId;
            // The SQL is passed as a StringBuilder together with the single parameter, so workId
            // never becomes part of the SQL text.
            int result = SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, parameters);

            // Returns false when no rows matched, for example a workId that has no e-mail
            // settings, so false does not by itself mean a failure.
            return (result > 0);
        }
        #endregion

        #region 邮件设置
        /// <summary>
        /// Returns only role-based settings for a step: rows where RoleID is filled and UserID is
        /// null.
        /// </summary>
        internal static IList<WorkStepEmailInfo> GetRoleEmailSetByStepId(int stepId)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append("SELECT * FROM WorkStepEmail ");
            // Because a row must match both null tests, a row that has both RoleID and UserID, or
            // neither, is returned by neither this method nor GetUserEmailSetByStepId.
            strSql.Append("WHERE (StepID = @stepId) AND (RoleID IS NOT NULL) AND (UserID IS NULL)");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@stepId",SqlDbType.Int)
            			                      };
            parameters[0].Value = stepId;
            IList<WorkStepEmailInfo> list = ExpandDalControl.GetList<WorkStepEmailInfo>(strSql, parameters);
            return list;
        }

        /// <summary>
        /// Returns user-based settings as a DataTable rather than a typed list, because the joined
        /// UserName column is not part of the WorkStepEmailInfo rows.
        /// </summary>
        internal static DataTable GetUserEmailSetByStepId(int stepId)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append("SELECT wse.*, u.UserName FROM WorkStepEmail as wse");
            // The INNER JOIN drops any setting whose UserID has no matching Users.ID row.
            strSql.Append(" INNER JOIN Users as u ON wse.UserID=u.ID");
            // This is the mirror of the role query: UserID must be set and RoleID must be null.
            strSql.Append(" WHERE (wse.StepID = @stepId) AND (wse.UserID IS NOT NULL) AND (wse.RoleID IS NULL)");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@stepId",SqlDbType.Int)
            			                      };
            parameters[0].Value = stepId;
            DataTable list = SQLPlus.ExecuteDataTable(CommandType.Text, strSql, parameters);
            return list;
        }

        #endregion

    }

}

namespace LogicLayer.DAL
{
	/// <summary>
	/// WorkFlow declares no members beyond what BaseDal provides.
	/// </summary>
	public class WorkFlow:BaseDal
	{
	}

} 

namespace LogicLayer.DAL
{
	public class DB_ExamQuestion:BaseDal
	{
        /// <summary>
        /// Builds an optional filter and returns one page of questions ordered by QuestionID, while
        /// recordNum receives the total number of matching rows.
        /// </summary>
        internal static IList<ExamQuestionInfo> GetQuestions(string qTitle, int qType, int flag, int pageStartIndex, int pageSize, out int recordNum)
        {
            ArrayList strWhere = new ArrayList();
            ArrayList arr_sp = new ArrayList();
            SqlParameter sp = new SqlParameter();
            // An empty or null qTitle skips the title filter, and -1 skips the type filter or the
            // flag filter, so passing "", -1, -1 pages over every question, deleted ones included.
            if (!string.IsNullOrEmpty(qTitle))
            {
                // Matches qTitle anywhere in QuestionName, and LIKE wildcard characters inside
                // qTitle keep their pattern meaning.
                strWhere.Add("QuestionName like '%'+@qTitle+'%'");
                sp = new SqlParameter("@qTitle", SqlDbType.NVarChar);
                sp.Value = qTitle;
                arr_sp.Add(sp);
            }
            if (qType != -1)
            {
                strWhere.Add("QuestionType=@qType");
                sp = new SqlParameter("@qType", SqlDbType.Int);
                sp.Value = qType;
                arr_sp.Add(sp);
            }
            if (flag != -1)
            {
                strWhere.Add("Flag=@flag");
                sp = new SqlParameter("@flag", SqlDbType.Int);
                sp.Value = flag;
                arr_sp.Add(sp);
            }
            // Both stay empty when no filter applies, so parameters is passed as null and the
            // queries carry no WHERE clause.
            SqlParameter[] parameters = null;
            string where = string.Empty;
            if (strWhere.Count != 0)
            {
                where = " where " + string.Join(" and ", (strWhere.ToArray(typeof(string)) as string[]));
                // This converts the collected SqlParameter objects into a typed array in the order
                // they were added, which matches the placeholders in where.
                parameters = (SqlParameter[])arr_sp.ToArray(sp.GetType());
            }
            StringBuilder pageSelect = new StringBuilder("SET NOCOUNT ON;");
            pageSelect.Append("SELECT * FROM (");
            // pageStartIndex is a 1-based row position. With pageStartIndex 11 and pageSize 10,
            // TOP 20 numbers the first 20 filtered rows.
            pageSelect.AppendFormat("SELECT top {0} ROW_NUMBER() OVER(ORDER BY QuestionID ASC) AS RowNumber,* FROM ExamQuestion ", pageStartIndex + pageSize - 1);
            // The outer filter keeps RowNumber > 10, so rows 11 to 20 are returned, and since
            // where sits inside the inner query, numbering counts only the filtered rows.
            pageSelect.AppendFormat("{0}) as tmpTable where RowNumber>{1}", where, pageStartIndex - 1);

            StringBuilder countSelect = new StringBuilder("SET NOCOUNT ON;");
            // The count query reuses the same where text and parameters, so recordNum is the total
            // over all pages, not the page size.
            countSelect.AppendFormat("SELECT COUNT(*) AS RecordNum FROM ExamQuestion {0}", where);

            // Both statements go to GetPageList together, and it is the call that fills recordNum
            // through the out parameter.
            IList<ExamQuestionInfo> list = ExpandDalControl.GetPageList<ExamQuestionInfo>(pageSelect, countSelect, parameters, out recordNum);
            return list;
        }

        /// <summary>
        /// Returns every non-deleted question in the bank identified by examId, with no paging or
        /// ordering.
        /// </summary>
        internal static IList<ExamQuestionInfo> GetQuestionsByExamId(int examId)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append(" SELECT *");
            strSql.Append(" FROM ExamQuestion WHERE (ExamBankID=@examId) AND (Flag=0)");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@examId",SqlDbType.Int)
            			                      };
            parameters[0].Value = examId;
            IList<ExamQuestionInfo> list = ExpandDalControl.GetList<ExamQuestionInfo>(strSql, parameters);
            return list;
        }

        /// <summary>
        /// questionIds is a comma-separated list that must also start and end with a comma. With
        /// ",3,7,12," each ID is found as ",3," and so on, but with "3,7" neither ID matches.
        /// </summary>
        internal static IList<ExamQuestionInfo> GetQuestionsByIds(string questionIds)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append(" SELECT QuestionID,QuestionName,QuestionType,QuestionOption,CorrectAnswer,Point");
            // The check wraps each QuestionID in commas before searching, so ID 1 does not match
            // inside ",12,".
            strSql.Append(" FROM ExamQuestion WHERE (CHARINDEX(','+CAST(QuestionID AS varchar)+',', @qids, 0) > 0)");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@qids",SqlDbType.NVarChar)
            			                      };
            parameters[0].Value = questionIds;
            IList<ExamQuestionInfo> list = ExpandDalControl.GetList<ExamQuestionInfo>(strSql, parameters);
            return list;
        }

        /// <summary>
        /// 随机抽取
        /// </summary>
        /// <param name="exambankId"></param>
        /// <param name="rndNum">抽取数量</param>
        /// <returns></returns>
        internal static IList<ExamQuestionInfo> GetRandomQuestions(int exambankId, int rndNum)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            if (rndNum > 0)
            {
                strSql.Append(" SELECT QuestionID,QuestionName,QuestionType,RepeatColumn,HasUserInput,QuestionOption,CorrectAnswer,Point FROM (");
            }
            // TOP takes the count from @rndNum rather than from the SQL text, so only the presence
            // of the TOP clause depends on rndNum.
            strSql.AppendFormat(" SELECT {0} QuestionID,QuestionName,QuestionType,RepeatColumn,HasUserInput,QuestionOption,CorrectAnswer,Point", rndNum > 0 ? " TOP (@rndNum) " : "");
            strSql.Append(" FROM ExamQuestion WHERE (ExamBankID=@examId) AND (Flag=0)");
            if (rndNum > 0)
            {
                // ORDER BY NEWID() gives each row a new random key, so the inner TOP picks a
                // random subset. The outer ORDER BY then sorts that subset by QuestionID: rndNum 5
                // returns five random questions in ascending ID order.
                strSql.Append(" ORDER BY NEWID() ) AS tmpTB ORDER BY QuestionID");
            }
            SqlParameter[] parameters = { 
                                               new SqlParameter("@examId",SqlDbType.Int), 
                                               new SqlParameter("@rndNum",SqlDbType.Int) 
            			                      };
            parameters[0].Value = exambankId;
            // @rndNum is always supplied, even though the SQL only refers to it when rndNum > 0.
            parameters[1].Value = rndNum;
            IList<ExamQuestionInfo> list = ExpandDalControl.GetList<ExamQuestionInfo>(strSql, parameters);
            return list;
        }

        /// <summary>
        /// A soft delete: each active question of the bank gets flag = 1 instead of being removed,
        /// so queries here that filter on Flag = 0 stop returning it.
        /// </summary>
        internal static int DeleteQuestionByExamID(int examid)
        {
            // NOCOUNT is turned off so that the returned value can report how many questions were
            // flagged.
            StringBuilder strSql = new StringBuilder("set nocount off;");
            strSql.Append("update ExamQuestion set flag=1 where ExamBankID=@examid and flag=0 ");

            SqlParameter[] parameters = { 
                                               new SqlParameter("@examId",SqlDbType.Int) 
                                        };
            parameters[0].Value = examid;
            // The count of affected rows is returned as is, so 0 means the bank had no active
            // questions left.
            return SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, parameters);
        }

        /// <summary>
        /// 获取总分
        /// </summary>
        /// <param name="examId">考试ID</param>
        /// <returns></returns>
        internal static int GetTotalScoreByExamId(int examId)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append("SELECT SUM(Point) AS Total FROM ExamQuestion WHERE (ExamID = @examId) AND (Flag = 0) ");
            SqlParameter[] parameters = { 
                                               new SqlParameter("@examId",SqlDbType.Int) 
                                        };
            parameters[0].Value = examId;
            object obj = SQLPlus.ExecuteScalar(CommandType.Text, strSql, parameters);
            int result = 0;
            // SUM over no rows gives NULL, string.Concat turns it into an empty string, and
            // TryParse then fails and leaves result at 0, so an empty exam totals 0.
            int.TryParse(string.Concat(obj), out result);
            return result;
        }

        /// <summary>
        /// 获取总题数
        /// </summary>
        /// <param name="ebId"></param>
        /// <returns></returns>
        internal static int GetQuestionCount(int ebId)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append(" SELECT COUNT(*) AS rNum FROM ExamQuestion WHERE (ExamBankID = @ebId) AND (Flag = 0)");
            SqlParameter[] parameters = { 
                                               new SqlParameter("@ebId",SqlDbType.Int) 
                                        };
            parameters[0].Value = ebId;
            object obj = SQLPlus.ExecuteScalar(CommandType.Text, strSql, parameters);
            // COUNT(*) always returns one non-null row, so Convert.ToInt32 receives a number, and
            // for an empty bank that number is 0.
            int result = Convert.ToInt32(obj);
            return result;
        }

        /// <summary>
        /// 设置重复题数量
        /// </summary>
        /// <param name="exambankID">题库ID</param>
        /// <param name="repetNum">重复题数量</param>
        /// <returns></returns>
        internal static int SetUpRepetNumber(int exambankID, int repetNum)
        {
            StringBuilder strSql = new StringBuilder("SET NOCOUNT ON;");
            strSql.Append(" update ExamQuestion set RepeatColumn=@RepeatColumn where flag=0 and ExamBankID=@ExamBankID");
            SqlParameter[] parameters = {   new SqlParameter("@RepeatColumn",SqlDbType.Int),
                                            new SqlParameter("@ExamBankID",SqlDbType.Int) 
                                        };
            parameters[0].Value = repetNum;
            parameters[1].Value = exambankID;
            // The return value is whatever ExecuteNonQuery yields for this batch, which starts
            // with SET NOCOUNT ON.
            return SQLPlus.ExecuteNonQuery(CommandType.Text, strSql, parameters);
        }

	}

} 
