/*
 * A plain data holder for one list column of a voucher: the table and field it maps to, its item
 * type, navigation target, width, visibility and order. Every string field starts empty so an
 * unset one never reads as null, while the ints, bools and enums start at their defaults.
 */
namespace SolreNix.DictionaryAccess
{
    public class CVoucherListItemInfo
    {
        private string voucherID = "";
        private string itemCode = "";
        private string tableCode = "";
        private string fieldCode = "";
        private bool bField;
        /// <summary>
        /// Defaults to the LISTITEMTYPE zero value until a loader sets it.
        /// </summary>
        private LISTITEMTYPE m_nItemType;


        /// <summary>
        /// This text is reachable only through the private ItemDesc property, so code outside this
        /// class can neither read nor set it.
        /// </summary>
        private string m_sItemDesc = "";
        private string m_sNavigateURL = "";
        private string m_sNavigateFields = "";

        private int m_nWidth;
        private bool bShow;
        private bool bSchDisplayFlag;
        private int showOrder;
        /// <summary>
        /// Defaults to the ARRANGETYPE zero value.
        /// </summary>
        private ARRANGETYPE m_nArrangeType;

        /// <summary>
        /// Does nothing; the field initializers above already give the strings their empty values.
        /// </summary>
        public CVoucherListItemInfo()
        {

        }



        public string VoucherID
        {
            get { return voucherID; }
            set { voucherID = value; }
        }
        public string ItemCode
        {
            get { return itemCode; }
            set { itemCode = value; }
        }
        public string TableCode
        {
            get { return tableCode; }
            set { tableCode = value; }
        }
        public string FieldCode
        {
            get { return fieldCode; }
            set { fieldCode = value; }
        }

        public bool Field
        {
            get { return bField; }
            set { bField = value; }
        }

        public LISTITEMTYPE ItemType
        {
            get { return m_nItemType; }
            set { m_nItemType = value; }
        }

        /// <summary>
        /// This property is private, so callers see no item description.
        /// </summary>
        private string ItemDesc
        {
            get { return m_sItemDesc; }
            set { m_sItemDesc = value; }
        }

        public string NavigateURL
        {
            get { return m_sNavigateURL; }
            set { m_sNavigateURL = value; }
        }

        public string NavigateFields
        {
            get { return m_sNavigateFields; }
            set { m_sNavigateFields = value; }
        }

        public int Width
        {
            get { return m_nWidth; }
            set { m_nWidth = value; }
        }

        public bool Show
        {
            get { return bShow; }
            set { bShow = value; }
        }

        public bool SchDisplayFlag
        {
            get { return bSchDisplayFlag; }
            set { bSchDisplayFlag = value; }
        }

        public int ShowOrder
        {
            get { return showOrder; }
            set { showOrder = value; }
        }

        public ARRANGETYPE ArrangeType
        {
            get { return m_nArrangeType; }
            set { m_nArrangeType = value; }
        }
    }
}
