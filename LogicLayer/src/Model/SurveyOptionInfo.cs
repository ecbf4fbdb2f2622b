/*
 * Represents one row of the SurveyOption table: an option's id, Flag, letter, text, display order
 * and the SurveyID it belongs to. Each value setter stores the value and sets its status flag to
 * true; each _View_Status property reads or overwrites that flag alone and leaves the value
 * untouched. The flags start false, so right after construction every value reads as unset even
 * though the ints hold 0 and the strings hold null.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class SurveyOptionInfo
    {
        private int _OptionID = 0;
        private bool _OptionID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        /// <summary>
        /// OptionLetter is a string, not a char, so it can hold more than one character or be
        /// empty; no length check is made here.
        /// </summary>
        private string _OptionLetter;
        private bool _OptionLetter_Status = false;
        private string _OptionName;
        private bool _OptionName_Status = false;
        /// <summary>
        /// OptionOrder starts at 0 with its flag false; only the flag distinguishes an unset order
        /// from an explicit order of 0.
        /// </summary>
        private int _OptionOrder = 0;
        private bool _OptionOrder_Status = false;
        private int _SurveyID = 0;
        private bool _SurveyID_Status = false;

        public string TableName
        {
            get
            {
                return "SurveyOption";
            }
        }

        public string PrimaryKey
        {
            get
            {
                // Names OptionID as the key, so SurveyID in this class is an ordinary value with
                // its own flag.
                return "OptionID";
            }
        }

        public int OptionID
        {
            set
            {
                this._OptionID = value;
                this._OptionID_Status = true;
            }
            get
            {
                return this._OptionID;
            }
        }

        public bool OptionID_View_Status
        {
            set
            {
                this._OptionID_Status = value;
            }
            get
            {
                return this._OptionID_Status;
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
                this._Flag_Status = value;
            }
            get
            {
                return this._Flag_Status;
            }
        }

        public string OptionLetter
        {
            set
            {
                this._OptionLetter = value;
                this._OptionLetter_Status = true;
            }
            get
            {
                return this._OptionLetter;
            }
        }

        public bool OptionLetter_View_Status
        {
            set
            {
                this._OptionLetter_Status = value;
            }
            get
            {
                return this._OptionLetter_Status;
            }
        }

        public string OptionName
        {
            set
            {
                this._OptionName = value;
                // Assigning an empty string or null still sets _OptionName_Status to true.
                this._OptionName_Status = true;
            }
            get
            {
                return this._OptionName;
            }
        }

        public bool OptionName_View_Status
        {
            set
            {
                this._OptionName_Status = value;
            }
            get
            {
                return this._OptionName_Status;
            }
        }

        public int OptionOrder
        {
            set
            {
                this._OptionOrder = value;
                // Runs for every write, so OptionOrder = 0 is recorded as set.
                this._OptionOrder_Status = true;
            }
            get
            {
                return this._OptionOrder;
            }
        }

        public bool OptionOrder_View_Status
        {
            set
            {
                this._OptionOrder_Status = value;
            }
            get
            {
                return this._OptionOrder_Status;
            }
        }

        public int SurveyID
        {
            set
            {
                this._SurveyID = value;
                this._SurveyID_Status = true;
            }
            get
            {
                return this._SurveyID;
            }
        }

        public bool SurveyID_View_Status
        {
            set
            {
                // Turning this flag off leaves _SurveyID unchanged; turning it on without
                // assigning marks the default 0 as set.
                this._SurveyID_Status = value;
            }
            get
            {
                return this._SurveyID_Status;
            }
        }
    }

}
