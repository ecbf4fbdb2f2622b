/*
 * Event data carrying a page number and page size, set once in the constructor and exposed through
 * read-only properties; no range checks are made, so zero or negative values pass through
 * unchanged.
 */
using System;

namespace Dalrizo.WebControls
{
    public class PageChangedArgs : EventArgs
    {
        #region Fields
        private int _pageNumber;

        private int _pageSize;

        #endregion

        #region Constructor

        public PageChangedArgs(int pageNumber, int pageSize)
        {
            this._pageNumber = pageNumber;
            this._pageSize = pageSize;
        }

        #endregion

        #region Properties

        public int PageNumber
        {
            get
            {
                return _pageNumber;
            }
        }

        public int PageSize
        {
            get
            {
                return this._pageSize;
            }
        }

        #endregion
    }
}
