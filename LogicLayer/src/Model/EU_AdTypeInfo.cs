/*
 * Holds one row of the EU_AdType table: AdTypeID, AdTypeName and Flag, each paired with a private
 * flag. Each setter stores its value and marks it; the matching X_View_Status property reads or
 * overwrites that mark. TableName and PrimaryKey return fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class EU_AdTypeInfo
    {
        /// <summary>
        /// Fields start at 0, null and false, so a new instance reports nothing as assigned.
        /// </summary>
        private int _AdTypeID = 0;
        private bool _AdTypeID_Status = false;
        private string _AdTypeName;
        private bool _AdTypeName_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;

        public string TableName
        {
            get
            {
                return "EU_AdType";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "AdTypeID";
            }
        }

        public int AdTypeID
        {
            set
            {
                this._AdTypeID = value;
                this._AdTypeID_Status = true;
            }
            get
            {
                return this._AdTypeID;
            }
        }

        public bool AdTypeID_View_Status
        {
            set
            {
                this._AdTypeID_Status = value;
            }
            get
            {
                return this._AdTypeID_Status;
            }
        }

        public string AdTypeName
        {
            set
            {
                this._AdTypeName = value;
                this._AdTypeName_Status = true;
            }
            get
            {
                return this._AdTypeName;
            }
        }

        public bool AdTypeName_View_Status
        {
            set
            {
                this._AdTypeName_Status = value;
            }
            get
            {
                return this._AdTypeName_Status;
            }
        }

        /// <summary>
        /// Flag is a plain int with no enum attached here. Assigning 0 still turns Flag_View_Status
        /// true, so the flag, not the value, shows whether Flag was set.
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
    }

}
