using System;

namespace LogicLayer.Model
{
    #region DataModel:CompanyInfo - Data Model class for the table 'Company'

    /// <summary>
    /// Data Model class for the table 'Company'.
    /// </summary>
    [Serializable]
    public class CompanyInfo
    {
        #region Variable Declaration

        private int _ID;

        private string _CompanyName;

        private int _CityID;

        private string _Address;

        private string _Phone;

        private string _Fax;

        private string _ZipCode;

        private string _BusinessNO;

        private string _BusinessTerm;

        private string _BusinessCapital;

        private string _OrganizationCode;

        private string _Headcount;

        private string _BusinessScope;

        private string _BusinessDuplicate;

        private string _OwnerName;

        private string _OwnerIntity;

        private string _OwnerPic;

        private string _Duty;

        private string _AOB;

        private DateTime _UpdateDate;

        private string _CreateDate;

        private int _Flag;

        // This data member is just used to judge whether the corresponding field of this instance object should be verified or not, 
        // it will be false when this object is select from database, otherwise it is true and set by host app layer.
        private bool _ID_Status;

        private bool _CompanyName_Status;

        private bool _CityID_Status;

        private bool _Address_Status;

        private bool _Phone_Status;

        private bool _Fax_Status;

        private bool _ZipCode_Status;

        private bool _BusinessNO_Status;

        private bool _BusinessTerm_Status;

        private bool _BusinessCapital_Status;

        private bool _OrganizationCode_Status;

        private bool _Headcount_Status;

        private bool _BusinessScope_Status;

        private bool _BusinessDuplicate_Status;

        private bool _OwnerName_Status;

        private bool _OwnerIntity_Status;

        private bool _OwnerPic_Status;

        private bool _Duty_Status;

        private bool _AOB_Status;

        private bool _UpdateDate_Status;

        private bool _CreateDate_Status;

        private bool _Flag_Status;

        private string _CityName;
        private bool _CityName_Status;
        private string _ProvinceName;
        private bool _ProvinceName_Status;
        #endregion

        #region Public Property

        //************************************************************************
        /// <summary>
        ///   Table name.
        /// </summary>
        public String TableName
        {
            // A fixed string, so the same name applies to every instance. Code that builds table
            // access from this value breaks if it is changed here without changing the table.
            get { return "Company"; }
        }

        /// <summary>
        ///  Primary Key.
        /// </summary>
        public String PrimaryKey
        {
            // Names the key column. ID is an int, so an instance that was never assigned one reads
            // 0; use ID_View_Status to tell "unset" apart from a real 0.
            get { return "ID"; }
        }

        /// <summary>
        ///   Gets and sets the ID.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            // Every setter in this class follows the same rule: storing a value also marks the
            // field as set. Assigning the current value again, or null, still marks it set.
            set
            {
                _ID = value;
                // The flag stays true until it is cleared through ID_View_Status. Nothing in this
                // class ever resets it.
                _ID_Status = true;
            }
        }


        /// <summary>
        ///   Gets and sets the CompanyName.
        /// </summary>
        public string CompanyName
        {
            get { return _CompanyName; }
            set
            {
                _CompanyName = value;
                _CompanyName_Status = true;
            }
        }

        /// <summary>
        /// Same set-marks-status rule as the other fields. Because the field is an int, an unset
        /// CityID reads 0, the same as an assigned 0.
        /// </summary>
        public int CityID
        {
            get { return _CityID; }
            set
            {
                _CityID = value;
                _CityID_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Address.
        /// </summary>
        public string Address
        {
            get { return _Address; }
            set
            {
                _Address = value;
                _Address_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Phone.
        /// </summary>
        public string Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                _Phone_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Fax.
        /// </summary>
        public string Fax
        {
            get { return _Fax; }
            set
            {
                _Fax = value;
                _Fax_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the ZipCode.
        /// </summary>
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                _ZipCode = value;
                _ZipCode_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the BusinessNO.
        /// </summary>
        public string BusinessNO
        {
            get { return _BusinessNO; }
            set
            {
                _BusinessNO = value;
                _BusinessNO_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the BusinessTerm.
        /// </summary>
        public string BusinessTerm
        {
            get { return _BusinessTerm; }
            set
            {
                _BusinessTerm = value;
                _BusinessTerm_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the BusinessCapital.
        /// </summary>
        public string BusinessCapital
        {
            get { return _BusinessCapital; }
            set
            {
                _BusinessCapital = value;
                _BusinessCapital_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the OrganizationCode.
        /// </summary>
        public string OrganizationCode
        {
            get { return _OrganizationCode; }
            set
            {
                _OrganizationCode = value;
                _OrganizationCode_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Headcount.
        /// </summary>
        public string Headcount
        {
            get { return _Headcount; }
            set
            {
                _Headcount = value;
                _Headcount_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the BusinessScope.
        /// </summary>
        public string BusinessScope
        {
            get { return _BusinessScope; }
            set
            {
                _BusinessScope = value;
                _BusinessScope_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the BusinessDuplicate.
        /// </summary>
        public string BusinessDuplicate
        {
            get { return _BusinessDuplicate; }
            set
            {
                _BusinessDuplicate = value;
                _BusinessDuplicate_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the OwnerName.
        /// </summary>
        public string OwnerName
        {
            get { return _OwnerName; }
            set
            {
                _OwnerName = value;
                _OwnerName_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the OwnerIntity.
        /// </summary>
        public string OwnerIntity
        {
            get { return _OwnerIntity; }
            set
            {
                _OwnerIntity = value;
                _OwnerIntity_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the OwnerPic.
        /// </summary>
        public string OwnerPic
        {
            get { return _OwnerPic; }
            set
            {
                _OwnerPic = value;
                _OwnerPic_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Duty.
        /// </summary>
        public string Duty
        {
            get { return _Duty; }
            set
            {
                _Duty = value;
                _Duty_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the AOB.
        /// </summary>
        public string AOB
        {
            get { return _AOB; }
            set
            {
                _AOB = value;
                _AOB_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the UpdateDate.
        /// </summary>
        public DateTime UpdateDate
        {
            // DateTime is a value type, so an unset UpdateDate reads DateTime.MinValue rather than
            // null. Check UpdateDate_View_Status before treating it as a real date.
            get { return _UpdateDate; }
            set
            {
                _UpdateDate = value;
                _UpdateDate_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the CreateDate.
        /// </summary>
        public string CreateDate
        {
            // Unlike UpdateDate, this date is held as a string. It is not parsed or checked here,
            // so any text, empty or null, is accepted and marks the field set.
            get { return _CreateDate; }
            set
            {
                _CreateDate = value;
                _CreateDate_Status = true;
            }
        }

        /// <summary>
        ///   Gets and sets the Flag.
        /// </summary>
        public int Flag
        {
            // An int with no range check. An unset Flag reads 0, which can only be told apart from
            // an assigned 0 by Flag_View_Status.
            get { return _Flag; }
            set
            {
                _Flag = value;
                _Flag_Status = true;
            }
        }


        /// <summary>
        ///   Gets and sets the status of ID .
        /// </summary>
        public bool ID_View_Status
        {
            // Setting this does not touch _ID. The value and its marker can disagree until the ID
            // setter runs again.
            set { _ID_Status = value; }
            get { return _ID_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of CompanyName .
        /// </summary>
        public bool CompanyName_View_Status
        {
            set { _CompanyName_Status = value; }
            get { return _CompanyName_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of CityID .
        /// </summary>
        public bool CityID_View_Status
        {
            set { _CityID_Status = value; }
            get { return _CityID_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Address .
        /// </summary>
        public bool Address_View_Status
        {
            set { _Address_Status = value; }
            get { return _Address_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Phone .
        /// </summary>
        public bool Phone_View_Status
        {
            set { _Phone_Status = value; }
            get { return _Phone_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Fax .
        /// </summary>
        public bool Fax_View_Status
        {
            set { _Fax_Status = value; }
            get { return _Fax_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of ZipCode .
        /// </summary>
        public bool ZipCode_View_Status
        {
            set { _ZipCode_Status = value; }
            get { return _ZipCode_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of BusinessNO .
        /// </summary>
        public bool BusinessNO_View_Status
        {
            set { _BusinessNO_Status = value; }
            get { return _BusinessNO_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of BusinessTerm .
        /// </summary>
        public bool BusinessTerm_View_Status
        {
            set { _BusinessTerm_Status = value; }
            get { return _BusinessTerm_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of BusinessCapital .
        /// </summary>
        public bool BusinessCapital_View_Status
        {
            set { _BusinessCapital_Status = value; }
            get { return _BusinessCapital_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of OrganizationCode .
        /// </summary>
        public bool OrganizationCode_View_Status
        {
            set { _OrganizationCode_Status = value; }
            get { return _OrganizationCode_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Headcount .
        /// </summary>
        public bool Headcount_View_Status
        {
            set { _Headcount_Status = value; }
            get { return _Headcount_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of BusinessScope .
        /// </summary>
        public bool BusinessScope_View_Status
        {
            set { _BusinessScope_Status = value; }
            get { return _BusinessScope_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of BusinessDuplicate .
        /// </summary>
        public bool BusinessDuplicate_View_Status
        {
            set { _BusinessDuplicate_Status = value; }
            get { return _BusinessDuplicate_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of OwnerName .
        /// </summary>
        public bool OwnerName_View_Status
        {
            set { _OwnerName_Status = value; }
            get { return _OwnerName_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of OwnerIntity .
        /// </summary>
        public bool OwnerIntity_View_Status
        {
            set { _OwnerIntity_Status = value; }
            get { return _OwnerIntity_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of OwnerPic .
        /// </summary>
        public bool OwnerPic_View_Status
        {
            set { _OwnerPic_Status = value; }
            get { return _OwnerPic_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Duty .
        /// </summary>
        public bool Duty_View_Status
        {
            set { _Duty_Status = value; }
            get { return _Duty_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of AOB .
        /// </summary>
        public bool AOB_View_Status
        {
            set { _AOB_Status = value; }
            get { return _AOB_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of UpdateDate .
        /// </summary>
        public bool UpdateDate_View_Status
        {
            // Clearing this leaves _UpdateDate holding its last value. The marker, not the value,
            // tells whether the date was supplied.
            set { _UpdateDate_Status = value; }
            get { return _UpdateDate_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of CreateDate .
        /// </summary>
        public bool CreateDate_View_Status
        {
            set { _CreateDate_Status = value; }
            get { return _CreateDate_Status; }
        }

        /// <summary>
        ///   Gets and sets the status of Flag .
        /// </summary>
        public bool Flag_View_Status
        {
            set { _Flag_Status = value; }
            get { return _Flag_Status; }
        }
        #endregion

        /// <summary>
        /// CityName and ProvinceName sit outside the region that mirrors the Company columns. They
        /// follow the same set-marks-status rule as the table fields.
        /// </summary>
        public string CityName
        {
            get { return _CityName; }
            set
            {
                _CityName = value;
                _CityName_Status = true;
            }
        }

        /// <summary>
        /// Paired with CityName in the same way as the other View_Status members. Clearing it does
        /// not clear _CityName.
        /// </summary>
        public bool CityName_View_Status
        {
            get { return _CityName_Status; }
            set { _CityName_Status = value; }
        }

        public string ProvinceName
        {
            get { return _ProvinceName; }
            set
            {
                _ProvinceName = value;
                _ProvinceName_Status = true;
            }
        }

        /// <summary>
        /// Paired with ProvinceName. Writing true marks it set even when _ProvinceName is still
        /// null.
        /// </summary>
        public bool ProvinceName_View_Status
        {
            get { return _ProvinceName_Status; }
            set { _ProvinceName_Status = value; }
        }
    }

    #endregion
}
