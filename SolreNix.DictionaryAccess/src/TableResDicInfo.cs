/*
 * Holds a table's description in one culture, keyed by table code. All three strings start as "",
 * and the empty constructor leaves them that way.
 */
namespace SolreNix.DictionaryAccess
{
    public class TableResDicInfo
    {
        private string tableCode = "";
        private string tableDesc = "";
        private string culture = "";
        public TableResDicInfo()
        {
        }

        public string TableCode
        {
            get { return tableCode; }
            set { tableCode = value; }
        }
        public string TableDesc
        {
            get { return tableDesc; }
            set { tableDesc = value; }
        }
        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }
    }
}
