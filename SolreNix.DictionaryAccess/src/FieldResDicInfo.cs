/*
 * Holds one field caption entry: table code, field code, culture and the description text. Each
 * field is a string that starts empty rather than null.
 */
namespace SolreNix.DictionaryAccess
{
	public class FieldResDicInfo
	{

		private string tableCode = "";

		private string fieldCode = "";

		private string fieldDesc = "";

		private string culture = "";

		public FieldResDicInfo()
		{

		}

		public string TableCode
		{
			get{return tableCode;}
			set{tableCode = value;}
		}
		
		public string FieldCode
		{
			get{return fieldCode;}
			set{fieldCode = value;}
		}
		
		public string FieldDesc
		{
			get{return fieldDesc;}
			set{fieldDesc = value;}
		}

		public string Culture
		{
			get{return culture;}
			set{culture = value;}
		}
	}
}
