/*
 * Wraps a caller-supplied SELECT in paged and counting SQL for the PageSplit base to run. Each
 * constructor fills the SELECT's placeholders from iParams, then stores the key and sort fields,
 * and only then calls RefreshStatement, so the templates see the final values. The page template
 * keeps {0} as the page size and {1} as the zero-based page index, which GetPage fills in later.
 */
using Framework.Core.DAO;

namespace Framework.Core.Data
{
    public class CommonPageSplit : PageSplit
    {
        private string _keyID = null;
        private string _sortFields = null;
        private string _selectStatement = null;
        public CommonPageSplit(string sql, int pageSize, string[] iParams, IDBHelper dbHelper)
            : base(pageSize, dbHelper)
        {
            this._selectStatement = sql;
            if (iParams != null && iParams.Length > 0)
            {
                // Caller values replace {0}, {1} and so on in the SELECT; with null or empty
                // iParams the text is kept as given.
                this._selectStatement = string.Format(sql, iParams);
            }
            RefreshStatement();
        }
        public CommonPageSplit(string sql, int pageSize, string[] iParams, IDBHelper dbHelper, string keyField, string sortFields)
            : base(pageSize, dbHelper)
        {
            this._selectStatement = sql;
            if (iParams != null && iParams.Length > 0)
            {
                this._selectStatement = string.Format(sql, iParams);
            }
            this._keyID = keyField;
            this._sortFields = sortFields;
            RefreshStatement();
        }
        /// <summary>
        /// With this constructor PageSize stays 0 until it is set through the property, and no key
        /// field is stored.
        /// </summary>
        public CommonPageSplit(string sql, string[] iParams, IDBHelper dbHelper)
            : base(dbHelper)
        {
            this._selectStatement = sql;
            if (iParams != null && iParams.Length > 0)
            {
                this._selectStatement = string.Format(sql, iParams);
            }
            RefreshStatement();
        }
        /// <summary>
        /// 排序字段的处理
        /// </summary>
        public string SortFields
        {
            get
            {
                // Falls back to the key field when no sort fields were given.
                return this._sortFields == null ? this._keyID : this._sortFields;
            }
        }
        public override string ConstructPageSplitableSelectStatement()
        {
            string SQL = string.Empty;
            // For Oracle with page size 10 and index 2, ROWNUM caps the inner rows at 30 and RN
            // keeps 21 onward, so rows 21 to 30 are returned.
            if (DB.IsOracle(this.Db))
            {
                SQL = @"SELECT * FROM (SELECT A.*, ROWNUM RN FROM (" + this._selectStatement + ") A WHERE ROWNUM <= {0}*({1}+1)) WHERE RN >= {1} * {0} + 1";
            }
            else if (DB.IsSqlServer(this.Db) && this._keyID == null)
            {
                // Without a key field the rows are numbered in the order the statement gives them.
                SQL = "SELECT * FROM (SELECT a.*, ROW_NUMBER() OVER (ORDER BY (SELECT 0)) RN FROM (" + this._selectStatement + ") a) b WHERE RN > {0}*{1} AND RN <= {0}*({1}+1)";
            }
            else if (DB.IsSqlServer(this.Db))
            {
                // Skips the first size-times-index keys in SortFields order, then takes the next
                // size rows; for size 10 and index 2 that skips 20 keys and returns the next 10.
                SQL = "SELECT TOP {0} * FROM ("
                + this._selectStatement
                + ") a WHERE " + this._keyID
                + " NOT IN (SELECT TOP ({0}*{1}) "
                + this._keyID
                + " FROM (" + this._selectStatement + ") a ORDER BY " + this.SortFields + ") ORDER BY "
                + this.SortFields
                + "";
            }
            // For a database that is neither Oracle nor SQL Server, this returns an empty string.
            return SQL;
        }

        public override string ConstructSelectCountStatement()
        {
            string SQL = "select count(*) from (" + this._selectStatement + ") a";
            return SQL;
        }
    }
}
