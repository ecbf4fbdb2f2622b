/*
 * Holds one BookDirectory record of six values: ID, DocID, Flag, NodeCode, PageNo and Title. Each
 * value lives in a private field next to a private boolean recording whether it was assigned.
 * Value setters store the value and raise the boolean. _View_Status accessors read or replace only
 * the boolean. TableName and PrimaryKey return fixed literals, so each object carries its data,
 * the per-field set state and constant names.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class BookDirectoryInfo
    {
        /// <summary>
        /// Flags start false. Ints start at 0 and NodeCode and Title start at null.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _DocID = 0;
        private bool _DocID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _NodeCode;
        private bool _NodeCode_Status = false;
        private int _PageNo = 0;
        private bool _PageNo_Status = false;
        private string _Title;
        private bool _Title_Status = false;

        public string TableName
        {
            get
            {
                return "BookDirectory";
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

        /// <summary>
        /// Flag accepts any int. Nothing here limits it to particular values.
        /// </summary>
        public int Flag
        {
            set
            {
                this._Flag = value;
                this._Flag_Status = true;
            }
            get
            {
                return this._Flag;
            }
        }

        public bool Flag_View_Status
        {
            set
            {
                this._Flag_Status = value;
            }
            get
            {
                return this._Flag_Status;
            }
        }

        /// <summary>
        /// NodeCode is stored exactly as given. No parsing or length check happens here.
        /// </summary>
        public string NodeCode
        {
            set
            {
                this._NodeCode = value;
                this._NodeCode_Status = true;
            }
            get
            {
                return this._NodeCode;
            }
        }

        public bool NodeCode_View_Status
        {
            set
            {
                this._NodeCode_Status = value;
            }
            get
            {
                return this._NodeCode_Status;
            }
        }

        /// <summary>
        /// Example: PageNo = 0 leaves the value at 0 but turns PageNo_View_Status from false to
        /// true.
        /// </summary>
        public int PageNo
        {
            set
            {
                this._PageNo = value;
                this._PageNo_Status = true;
            }
            get
            {
                return this._PageNo;
            }
        }

        public bool PageNo_View_Status
        {
            set
            {
                this._PageNo_Status = value;
            }
            get
            {
                return this._PageNo_Status;
            }
        }

        /// <summary>
        /// Assigning "" to Title counts as setting it, just as a non-empty title does.
        /// </summary>
        public string Title
        {
            set
            {
                this._Title = value;
                this._Title_Status = true;
            }
            get
            {
                return this._Title;
            }
        }

        /// <summary>
        /// Setting this to false after Title is assigned leaves the title readable but reports it
        /// as not set.
        /// </summary>
        public bool Title_View_Status
        {
            set
            {
                this._Title_Status = value;
            }
            get
            {
                return this._Title_Status;
            }
        }
    }

}
