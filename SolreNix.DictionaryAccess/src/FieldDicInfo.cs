/*
 * Holds one field's dictionary definition as plain get/set properties over private fields, with no
 * validation and no link between properties. String fields start as empty strings, numbers as
 * zero, flags as false and FieldType as the FIELDTYPE value 0. A fresh instance therefore returns
 * no null until a caller assigns one.
 */
namespace SolreNix.DictionaryAccess
{
    /// <summary>
    ///字典表中的字段信息类 
    /// </summary>
    public class FieldDicInfo
    {
        /// <summary>
        /// 表编号，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private string tableCode = "";
        /// <summary>
        /// 字段编号，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private string fieldCode = "";
        /// <summary>
        /// 字段名，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private string fieldName = "";
        /// <summary>
        /// 字段的数据类型，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private FIELDTYPE fieldType;
        /// <summary>
        /// 字段的长度，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private long fieldLength;

        /// <summary>
        /// 字段的小数点长度，在数据库中，该字段被定义为非空(not null)
        /// </summary>
        private int decimalLength = 0;
        /// <summary>
        /// 字段外表编号，NULL表示没有引用哪个表，否则表示外表。
        /// </summary>
        private string referenceObj = "";
        /// <summary>
       /// 系统字段标志，没有viewsys and updatesys权限的用户无法更改或显示系统字段，对于SQL server数据库还受CheckActive参数控制。
      /// </summary>
        private bool bSysFlag;
        /// <summary>
        /// 可空字段标志，对非空的字段用户必须给出字段的描述系负责无法插入数据，如果字段存在默认值则会采用该默认值插入，对于SQL server数据库还受CheckActive参数控制。
        /// </summary>
        private bool bNullFlag;
        /// <summary>
        /// 默认值，NULL表示无默认值，非NULL表示字段的默认值且该字段与可空标志无关
        /// </summary>
        private string defaultValue = "";
        /// <summary>
        /// 显示顺序
        /// </summary>
        private int showOrder;
        /// <summary>
        /// 用于参照控件显示的标志
        /// </summary>
        private bool bRefDisplayFlag;
        /// <summary>
        /// 用于查询控件显示的标记
        /// </summary>
        private bool bSchDisplayFlag;

        #region Public Properties
        /// <summary>
        /// Setters store the value as given; nothing in this class trims it or checks it against
        /// the not-null rules noted on the fields.
        /// </summary>
        public string TableCode
        {
            get
            {
                return tableCode;
            }
            set
            {
                tableCode = value;
            }
        }

        /// <summary>
        /// FieldCode and TableCode are separate values, and nothing here combines them into a key.
        /// </summary>
        public string FieldCode
        {
            get
            {
                return fieldCode;
            }
            set
            {
                fieldCode = value;
            }
        }

        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
            }
        }

        /// <summary>
        /// Defaults to the FIELDTYPE value 0; any int cast to FIELDTYPE is accepted, whether or not
        /// the enum names it.
        /// </summary>
        public FIELDTYPE FieldType
        {
            get
            {
                return fieldType;
            }
            set
            {
                fieldType = value;
            }
        }

        /// <summary>
        /// A long here, while DecimalLength is an int.
        /// </summary>
        public long FieldLength
        {
            get
            {
                return fieldLength;
            }
            set
            {
                fieldLength = value;
            }
        }
        
        /// <summary>
        /// Starts as an empty string, so a field with no reference reads as "" unless something
        /// assigns null.
        /// </summary>
        public string ReferenceObj
        {
            get
            {
                return referenceObj;
            }
            set
            {
                referenceObj = value;
            }
        }

        /// <summary>
        /// SysFlag and NullFlag only carry values; the permission and insert rules described on
        /// their fields are not enforced in this class.
        /// </summary>
        public bool SysFlag
        {
            get
            {
                return bSysFlag;
            }
            set
            {
                bSysFlag = value;
            }
        }

        public bool NullFlag
        {
            get
            {
                return bNullFlag;
            }
            set
            {
                bNullFlag = value;
            }
        }

        /// <summary>
        /// Starts as an empty string and is unrelated to NullFlag in this class, so setting one
        /// does not change the other.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return defaultValue;
            }
            set
            {
                defaultValue = value;
            }
        }

        /// <summary>
        /// A plain int with no uniqueness rule, so two fields may share the same ShowOrder.
        /// </summary>
        public int ShowOrder
        {
            get
            {
                return showOrder;
            }
            set
            {
                showOrder = value;
            }
        }

        /// <summary>
        /// RefDisplayFlag and SchDisplayFlag are independent flags that both start false.
        /// </summary>
        public bool RefDisplayFlag
        {
            get
            {
                return bRefDisplayFlag;
            }
            set
            {
                bRefDisplayFlag = value;
            }
        }

        public bool SchDisplayFlag
        {
            get
            {
                return bSchDisplayFlag;
            }
            set
            {
                bSchDisplayFlag = value;
            }
        }

        /// <summary>
        /// Starts at 0 and is never compared with FieldLength, so a value of 4 on a field of length
        /// 2 is stored as it is.
        /// </summary>
        public int DecimalLength
        {
            get
            {
                return decimalLength;
            }
            set
            {
                decimalLength = value;
            }
        }
        #endregion
    }
}
