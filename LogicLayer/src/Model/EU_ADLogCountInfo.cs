/*
 * Describes one EU_ADLogCount row keyed by ID, with ADLogCount, AdName, IPCount and RegTime
 * values. Each value has a private flag raised by its setter and exposed through a _View_Status
 * property that reads or overwrites the flag alone. Counts and the ad name are stored as given,
 * with no arithmetic or cross-check between them.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class EU_ADLogCountInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        /// <summary>
        /// ADLogCount and IPCount are plain ints; nothing here requires IPCount to be at most
        /// ADLogCount or either to be non-negative.
        /// </summary>
        private int _ADLogCount = 0;
        private bool _ADLogCount_Status = false;
        private string _AdName;
        private bool _AdName_Status = false;
        private int _IPCount = 0;
        private bool _IPCount_Status = false;
        /// <summary>
        /// RegTime is a string here, unlike the DateTime RegTime in EU_ADLogInfo and EU_ADInfo, so
        /// no date parsing or validation happens in this class.
        /// </summary>
        private string _RegTime;
        private bool _RegTime_Status = false;

        public string TableName
        {
            get
            {
                return "EU_ADLogCount";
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

        public int ADLogCount
        {
            set
            {
                // Any int is stored and flagged; setting 0 still marks the count as assigned.
                this._ADLogCount = value;
                this._ADLogCount_Status = true;
            }
            get
            {
                return this._ADLogCount;
            }
        }

        public bool ADLogCount_View_Status
        {
            set
            {
                this._ADLogCount_Status = value;
            }
            get
            {
                return this._ADLogCount_Status;
            }
        }

        public string AdName
        {
            set
            {
                this._AdName = value;
                this._AdName_Status = true;
            }
            get
            {
                return this._AdName;
            }
        }

        public bool AdName_View_Status
        {
            set
            {
                this._AdName_Status = value;
            }
            get
            {
                return this._AdName_Status;
            }
        }

        public int IPCount
        {
            set
            {
                // IPCount follows the same rule: the flag rises on every assignment.
                this._IPCount = value;
                this._IPCount_Status = true;
            }
            get
            {
                return this._IPCount;
            }
        }

        public bool IPCount_View_Status
        {
            set
            {
                this._IPCount_Status = value;
            }
            get
            {
                return this._IPCount_Status;
            }
        }

        public string RegTime
        {
            set
            {
                // The text is kept as given, null included, and marked assigned.
                this._RegTime = value;
                this._RegTime_Status = true;
            }
            get
            {
                return this._RegTime;
            }
        }

        public bool RegTime_View_Status
        {
            set
            {
                // Clearing here leaves the _RegTime text in place.
                this._RegTime_Status = value;
            }
            get
            {
                return this._RegTime_Status;
            }
        }
    }

}
