/*
 * Represents one row of the SurveyAnswer table, holding SurveyID, ID and OptionID, each with a
 * status flag that starts false and becomes true once that value's setter runs. The _View_Status
 * properties read or overwrite a flag without touching its value. Because the class is
 * [Serializable], the private flags travel with the values when an instance is serialized by a
 * formatter that copies fields.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class SurveyAnswerInfo
    {
        private int _SurveyID = 0;
        private bool _SurveyID_Status = false;
        private int _ID = 0;
        private bool _ID_Status = false;
        private int _OptionID = 0;
        private bool _OptionID_Status = false;

        public string TableName
        {
            get
            {
                return "SurveyAnswer";
            }
        }

        public string PrimaryKey
        {
            get
            {
                // The key reported is SurveyID; ID is kept as an ordinary value with its own flag.
                return "SurveyID";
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
                // Writing false clears only the flag: SurveyID keeps returning the last stored
                // number.
                this._SurveyID_Status = value;
            }
            get
            {
                return this._SurveyID_Status;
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
    }

}
