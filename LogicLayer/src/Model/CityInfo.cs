/*
 * Models a row of the P_City table keyed by CityID, with a city name and a ProvinceID. Each of the
 * three values carries a private assigned flag that its setter raises and that its _View_Status
 * property exposes for direct reads and writes, independent of the value.
 */
namespace LogicLayer.Model
{
    using System;
    
    [Serializable]
    public class CityInfo
    {
        private int _CityID = 0;
        private bool _CityID_Status = false;
        private string _CityName;
        private bool _CityName_Status = false;
        /// <summary>
        /// ProvinceID is a plain int; this class does not check it against any province record.
        /// </summary>
        private int _ProvinceID = 0;
        private bool _ProvinceID_Status = false;

        public string TableName
        {
            get
            {
                return "P_City";
            }
        }

        public string PrimaryKey
        {
            get
            {
                return "CityID";
            }
        }

        public int CityID
        {
            set
            {
                this._CityID = value;
                this._CityID_Status = true;
            }
            get
            {
                return this._CityID;
            }
        }

        public bool CityID_View_Status
        {
            set
            {
                this._CityID_Status = value;
            }
            get
            {
                return this._CityID_Status;
            }
        }

        public string CityName
        {
            set
            {
                // A null or empty CityName still sets the flag to true, since no check is made on
                // the value.
                this._CityName = value;
                this._CityName_Status = true;
            }
            get
            {
                return this._CityName;
            }
        }

        public bool CityName_View_Status
        {
            set
            {
                this._CityName_Status = value;
            }
            get
            {
                return this._CityName_Status;
            }
        }

        public int ProvinceID
        {
            set
            {
                this._ProvinceID = value;
                this._ProvinceID_Status = true;
            }
            get
            {
                return this._ProvinceID;
            }
        }

        public bool ProvinceID_View_Status
        {
            set
            {
                // Setting false here hides an assigned ProvinceID by flag only; the stored number
                // stays.
                this._ProvinceID_Status = value;
            }
            get
            {
                return this._ProvinceID_Status;
            }
        }
    }

}
