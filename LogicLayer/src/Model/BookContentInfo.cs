/*
 * Holds one BookContent record: an ID, a Content string and a DocID. Each value has a private
 * status flag that its setter raises and that the _View_Status accessor can read or overwrite.
 * TableName and PrimaryKey return fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookContentInfo
    {
        /// <summary>
        /// All three flags start false, so a new object reports no value as assigned.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private string _Content;
        private bool _Content_Status = false;
        private int _DocID = 0;
        private bool _DocID_Status = false;

        public string TableName
        {
            get
            {
                return "BookContent";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "ID";
            }
        }

        public int ID
        {
            set
            {
                this._ID = value;
                this._ID_Status = true;
            }
            get
            {
                return this._ID;
            }
        }

        public bool ID_View_Status
        {
            set
            {
                this._ID_Status = value;
            }
            get
            {
                return this._ID_Status;
            }
        }

        /// <summary>
        /// Content is null until set. Assigning null or any string, however long, raises
        /// Content_View_Status.
        /// </summary>
        public string Content
        {
            set
            {
                this._Content = value;
                this._Content_Status = true;
            }
            get
            {
                return this._Content;
            }
        }

        public bool Content_View_Status
        {
            set
            {
                this._Content_Status = value;
            }
            get
            {
                return this._Content_Status;
            }
        }

        /// <summary>
        /// DocID = 0 stores 0 and sets its flag, unlike the untouched default 0.
        /// </summary>
        public int DocID
        {
            set
            {
                this._DocID = value;
                this._DocID_Status = true;
            }
            get
            {
                return this._DocID;
            }
        }

        /// <summary>
        /// Clearing this flag keeps the DocID value. It changes only whether the value is reported
        /// as set.
        /// </summary>
        public bool DocID_View_Status
        {
            set
            {
                this._DocID_Status = value;
            }
            get
            {
                return this._DocID_Status;
            }
        }
    }

}
