/*
 * Holds one row of the NewsCategory table as typed values, each paired with a bool flag that its
 * value setter sets to true. The _View_Status properties read or overwrite a flag without touching
 * its value, so a caller can mark or unmark a field on its own. TableName and PrimaryKey return
 * fixed strings for the table and its key column. A new instance has every flag false.
 */
namespace LogicLayer.Model
{
    using System;
    
    /// <summary>
    /// Runtime serialization writes the flag fields along with the values, so a restored object
    /// keeps which fields were assigned.
    /// </summary>
    [Serializable]
    public class NewsCategoryInfo
    {
        private int _ID = 0;
        private bool _ID_Status = false;
        private System.DateTime _CreateTime;
        private bool _CreateTime_Status = false;
        private int _Flag = 0;
        private bool _Flag_Status = false;
        private string _Name;
        private bool _Name_Status = false;
        /// <summary>
        /// Sequence and Type start at 0 with their flags false, so a 0 read back counts as assigned
        /// only when the flag is true.
        /// </summary>
        private int _Sequence = 0;
        private bool _Sequence_Status = false;
        private int _Type = 0;
        private bool _Type_Status = false;

        public string TableName
        {
            get
            {
                return "NewsCategory";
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
        /// CreateTime reads DateTime.MinValue until assigned. The setter accepts any DateTime,
        /// including that default, and still sets the flag.
        /// </summary>
        public System.DateTime CreateTime
        {
            set
            {
                this._CreateTime = value;
                this._CreateTime_Status = true;
            }
            get
            {
                return this._CreateTime;
            }
        }

        public bool CreateTime_View_Status
        {
            set
            {
                this._CreateTime_Status = value;
            }
            get
            {
                return this._CreateTime_Status;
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

        public string Name
        {
            set
            {
                this._Name = value;
                this._Name_Status = true;
            }
            get
            {
                return this._Name;
            }
        }

        /// <summary>
        /// Clearing Name_View_Status after assigning Name keeps the string but makes the field read
        /// as unassigned. A later Name assignment sets the flag again.
        /// </summary>
        public bool Name_View_Status
        {
            set
            {
                this._Name_Status = value;
            }
            get
            {
                return this._Name_Status;
            }
        }

        public int Sequence
        {
            set
            {
                this._Sequence = value;
                this._Sequence_Status = true;
            }
            get
            {
                return this._Sequence;
            }
        }

        public bool Sequence_View_Status
        {
            set
            {
                this._Sequence_Status = value;
            }
            get
            {
                return this._Sequence_Status;
            }
        }

        /// <summary>
        /// Example: Type = 3 gives Type 3 with the flag true. Type_View_Status = false then leaves
        /// Type at 3 with the flag false.
        /// </summary>
        public int Type
        {
            set
            {
                this._Type = value;
                this._Type_Status = true;
            }
            get
            {
                return this._Type;
            }
        }

        /// <summary>
        /// This is the last flag property, and like the others it has no link to any other field's
        /// flag.
        /// </summary>
        public bool Type_View_Status
        {
            set
            {
                this._Type_Status = value;
            }
            get
            {
                return this._Type_Status;
            }
        }
    }

}
