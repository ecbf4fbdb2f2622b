/*
 * Caches the paged and count SQL built by a derived class and runs them through a database helper.
 * RefreshStatement rebuilds both statements and clears the cached row count, so it must run again
 * whenever the derived class's inputs change. GetRowCount counts once and caches the result,
 * GetPageCount builds on that count, and GetPage fills the page template with the page size and an
 * index. The helper is created from the factory on first use when none was given.
 */
using Framework.Core.DAO;
using Framework.Core.Log;
using System;
using System.Data;

namespace Framework.Core.Data
{
    public abstract class PageSplit :IPageSplit
    {
        private string _PageSplitableSelectStatement = null;
        private string _SelectCountStatement = null;
        private int _PageSize;
        /// <summary>
        /// -1 means the rows are not yet counted, and any other value is the cached count.
        /// </summary>
        private int _RowCount=-1;
        public PageSplit() { }

        public PageSplit(IDBHelper dbHelper)
        {
            this._DB = dbHelper;
        }

        public PageSplit(int pageSize, IDBHelper dbHelper)
        {
            this._PageSize = pageSize;
            _DB = dbHelper;
        }

        public PageSplit(int pageSize, string[] iParams)
        {
            // The derived class's statement builders run here, before this constructor sets the
            // size and before the derived constructor body runs.
            RefreshStatement();
            _PageSize = pageSize;
            if (iParams != null && iParams.Length > 0)
            {
                // Slots 0 and 1 hold "{0}" and "{1}" so the caller's values fill {2} onward while
                // the page placeholders survive for GetPage; with iParams ["x"], "{2}" becomes x
                // and "{0}" stays "{0}".
                string[] strs = new string[iParams.Length + 2];
                Array.Copy(iParams, 0, strs, 2, iParams.Length);
                strs[0] = "{0}";
                strs[1] = "{1}";
                this._PageSplitableSelectStatement = string.Format(this._PageSplitableSelectStatement, strs);
                // The count statement has no page placeholders, so caller values fill it from {0}.
                this._SelectCountStatement = string.Format(this._SelectCountStatement, iParams);
            }
        }

        public PageSplit(int pageSize, string[] iParams, IDBHelper dbHelper)
        {
            RefreshStatement();
            _PageSize = pageSize;
            _DB = dbHelper;
            if (iParams != null && iParams.Length > 0)
            {
                string[] strs = new string[iParams.Length + 2];
                Array.Copy(iParams, 0, strs, 2, iParams.Length);
                strs[0] = "{0}";
                strs[1] = "{1}";
                this._PageSplitableSelectStatement = string.Format(this._PageSplitableSelectStatement, strs);
                this._SelectCountStatement = string.Format(this._SelectCountStatement, iParams);
            }
        }

        public int PageSize
        {
            get { return _PageSize; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentException(value + " is a error value");
                }
                else
                {
                    _PageSize = value;
                }
            }
        }

        public int GetRowCount()
        {
            if (_RowCount == -1)
            {
                // Queries only while the sentinel is set; later calls return the cached count
                // until RefreshStatement resets it.
                _RowCount = Convert.ToInt32(Db.ExecuteScalar(this._SelectCountStatement));
            }
            return _RowCount;
        }

        public int GetPageCount()
        {
            // Rounds up so a partial last page counts: 25 rows at size 10 gives 2.5, which becomes
            // 3.
            return (int)Math.Ceiling(1.0 * GetRowCount() / this._PageSize);
        }

        public DataSet GetPage(int pageIndex)
        {
            // The page size fills {0} and the page index fills {1} in the built template.
            string sql = string.Format(_PageSplitableSelectStatement, _PageSize, pageIndex);
            return Db.ExecuteDataSet(sql);
        }

        public void RefreshStatement()
        {
            this._PageSplitableSelectStatement = ConstructPageSplitableSelectStatement();
            this._SelectCountStatement = ConstructSelectCountStatement();
            // Clears the cached count because the count statement may have changed.
            this._RowCount = -1;
        }

        public abstract string ConstructPageSplitableSelectStatement();
        public abstract string ConstructSelectCountStatement();

               #region IPageSplit 成员

        private IDBHelper _DB = null;
        public IDBHelper Db
        {
            get
            {
                if (_DB == null)
                {
                    // Builds a helper from the factory on first use when none was supplied or set.
                    _DB = DBHelperFactory.CreateInstance();
                }
                return _DB;
            }
            set
            {
                _DB = value;
            }
        }

        #endregion
    }
}
