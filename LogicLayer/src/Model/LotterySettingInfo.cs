/*
 * Carries one LotterySetting row of three ints (ID, EventID and Flag), each with a private bool
 * that its value setter raises and its _View_Status property reads or replaces. TableName and
 * PrimaryKey return fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class LotterySettingInfo
    {
        /// <summary>
        /// All three values default to 0 and all flags to false, so after EventID = 0 only the flag
        /// shows the value was set.
        /// </summary>
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _EventID = 0;
        private bool _EventID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;

        public string TableName
        {
            get
            {
                return "LotterySetting";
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

        public int EventID
        {
            set
            {
                // EventID is a plain int; nothing here checks that it matches any other row's ID
                // or that it is positive.
                this._EventID = value;
                this._EventID_Status = true;
            }
            get
            {
                return this._EventID;
            }
        }

        public bool EventID_View_Status
        {
            set
            {
                this._EventID_Status = value;
            }
            get
            {
                return this._EventID_Status;
            }
        }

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
                // Setting false hides an assigned Flag value without changing it.
                this._Flag_Status = value;
            }
            get
            {
                return this._Flag_Status;
            }
        }

    }

}
