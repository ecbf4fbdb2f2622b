/*
 * Holds one row of the EmailError table, keyed by EmailErrorID, and tracks for each column whether
 * a value was assigned to it.
 */
using System;

namespace LogicLayer.Model
{
    [Serializable]
    public class EmailErrorInfo
    {
        #region Model

        private int _EmailErrorID;

        private string _Email;

        private DateTime _CreateDate;

        private int _Flag;

        /// <summary>
        /// Each _X_Status flag becomes true when the matching property is set, and can be read or
        /// overwritten through its X_View_Status property.
        /// </summary>
        private bool _EmailErrorID_Status;

        private bool _Email_Status;

        private bool _CreateDate_Status;

        private bool _Flag_Status;

        /// <summary>
        /// TableName and PrimaryKey are fixed strings naming this row's table and key column.
        /// </summary>
        public string TableName { get { return "EmailError"; } }
        public string PrimaryKey { get { return "EmailErrorID"; } }

        public int EmailErrorID
        {
            set { _EmailErrorID = value; _EmailErrorID_Status = true; }
            get { return _EmailErrorID; }
        }
        public string Email
        {
            set { _Email = value; _Email_Status = true; }
            get { return _Email; }
        }
        public DateTime CreateDate
        {
            set { _CreateDate = value; _CreateDate_Status = true; }
            get { return _CreateDate; }
        }
        public int Flag
        {
            set { _Flag = value; _Flag_Status = true; }
            get { return _Flag; }
        }
        #endregion Model

        #region Views
        /// <summary>
        /// Setting a View_Status property changes only the flag, never the stored value; the insert
        /// in SendEmail sets only Email and Flag, so only their flags start true.
        /// </summary>
        public bool EmailErrorID_View_Status
        {
            set { _EmailErrorID_Status = value; }
            get { return _EmailErrorID_Status; }
        }
        public bool Email_View_Status
        {
            set { _Email_Status = value; }
            get { return _Email_Status; }
        }
        public bool CreateDate_View_Status
        {
            set { _CreateDate_Status = value; }
            get { return _CreateDate_Status; }
        }
        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }
        #endregion Views


    }
}
