namespace LogicLayer.Model
{
    /// <summary>
    /// Adds RowNum for paged lists on top of every CompanyInfo field and marker.
    /// </summary>
    public class CompanyExtendInfo : CompanyInfo
    {
        private int _RowNum;

        public int RowNum
        {
            get { return _RowNum; }
            set
            {
                _RowNum = value;
                // Same rule as the base class: any assignment marks RowNum as set, and only
                // RowNum_View_Status clears it.
                _RowNum_Status = true;
            }
        }

        // This data member is just used to judge whether the corresponding field of this instance object should be verified or not, 
        // it will be false when this object is select from database, otherwise it is true and set by host app layer.
        private bool _RowNum_Status;

        /// <summary>
        ///   Gets and sets the status of RowNum .
        /// </summary>
        public bool RowNum_View_Status
        {
            set { _RowNum_Status = value; }
            get { return _RowNum_Status; }
        }

        /// <summary>
        /// These fields and the properties below hide the base class's CityName and ProvinceName.
        /// They keep their own storage and markers, apart from the base fields. Code holding this
        /// object as a CompanyInfo reads and writes the base copies, while code holding it as a
        /// CompanyExtendInfo uses these. A value set through one view is not seen through the
        /// other.
        /// </summary>
        private string _CityName;
        private string _ProvinceName;
        private bool _CityName_Status;
        private bool _ProvinceName_Status;
        /// <summary>
        /// This is reached only through a CompanyExtendInfo-typed reference. Through a CompanyInfo
        /// reference, the base CityName is used instead.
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
        ///   Gets and sets the status of CityName .
        /// </summary>
        public bool CityName_View_Status
        {
            // Clears or sets only this class's marker. The base class's _CityName_Status is a
            // separate field and is not changed.
            set { _CityName_Status = value; }
            get { return _CityName_Status; }
        }

        /// <summary>
        /// Hides the base ProvinceName in the same way as CityName. Setting it does not update the
        /// base field or its marker.
        /// </summary>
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
        ///   Gets and sets the status of ProvinceName .
        /// </summary>
        public bool ProvinceName_View_Status
        {
            set { _ProvinceName_Status = value; }
            get { return _ProvinceName_Status; }
        }
    }
}
