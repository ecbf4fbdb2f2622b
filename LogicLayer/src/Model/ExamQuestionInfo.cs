/*
 * Holds one row of the ExamQuestion table: four int fields and one string, each paired with a
 * private flag that records whether it was assigned. Each setter stores its value and turns its
 * flag on. The matching X_View_Status property reads or overwrites that flag, so a caller can
 * unmark a field after setting it. TableName and PrimaryKey are fixed strings.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class ExamQuestionInfo
    {
        /// <summary>
        /// Every int field starts at 0 and every flag at false. A field that holds 0 therefore
        /// counts as assigned only when its flag is true.
        /// </summary>
        private int _QuestionID = 0;
        private bool _QuestionID_Status = false;
        private int _ExamBankID = 0;
        private bool _ExamBankID_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private int _QuestionType = 0;
        private bool _QuestionType_Status = false;
        /// <summary>
        /// RepeatColumn is the only string field; it starts as null.
        /// </summary>
        private string _RepeatColumn;
        private bool _RepeatColumn_Status = false;

        /// <summary>
        /// Always returns "ExamQuestion"; it has no setter and no flag.
        /// </summary>
        public string TableName
        {
            get
            {
                return "ExamQuestion";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "QuestionID";
            }
        }

        /// <summary>
        /// The name "QuestionID" returned by PrimaryKey matches this property. Assigning it marks
        /// it even when the value is 0.
        /// </summary>
        public int QuestionID
        {
            set
            {
                this._QuestionID = value;
                this._QuestionID_Status = true;
            }
            get
            {
                return this._QuestionID;
            }
        }

        public bool QuestionID_View_Status
        {
            set
            {
                this._QuestionID_Status = value;
            }
            get
            {
                return this._QuestionID_Status;
            }
        }

        public int ExamBankID
        {
            set
            {
                this._ExamBankID = value;
                this._ExamBankID_Status = true;
            }
            get
            {
                return this._ExamBankID;
            }
        }

        public bool ExamBankID_View_Status
        {
            set
            {
                this._ExamBankID_Status = value;
            }
            get
            {
                return this._ExamBankID_Status;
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

        /// <summary>
        /// QuestionType stores any int unchecked; no enum in this class gives names to its values.
        /// </summary>
        public int QuestionType
        {
            set
            {
                this._QuestionType = value;
                this._QuestionType_Status = true;
            }
            get
            {
                return this._QuestionType;
            }
        }

        public bool QuestionType_View_Status
        {
            set
            {
                this._QuestionType_Status = value;
            }
            get
            {
                return this._QuestionType_Status;
            }
        }

        public string RepeatColumn
        {
            set
            {
                this._RepeatColumn = value;
                this._RepeatColumn_Status = true;
            }
            get
            {
                return this._RepeatColumn;
            }
        }

        /// <summary>
        /// Setting this false unmarks RepeatColumn while its string stays as it was. Setting it
        /// true marks the current value, even null, as assigned.
        /// </summary>
        public bool RepeatColumn_View_Status
        {
            set
            {
                this._RepeatColumn_Status = value;
            }
            get
            {
                return this._RepeatColumn_Status;
            }
        }
    }

}
