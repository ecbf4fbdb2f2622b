/*
 * Holds one localized string: the page URL and key that identify it, its culture, and the text in
 * Desc. Every field starts as an empty string.
 */
namespace SolreNix.DictionaryAccess.Models{
	/// <summary>
	/// 多语言化实体
	/// </summary>
	public class SystemResInfo
	{
		private string pageUrl = "";

		private string stringKey = "";

		private string culture = "";

		private string desc = "";

		public SystemResInfo()
		{

		}

		public string PageUrl
		{
			get{return pageUrl;}
			set{pageUrl = value;}
		}

		public string StringKey
		{
			get{return stringKey;}
			set{stringKey = value;}
		}

		public string Desc
		{
			get{return desc;}
			set{desc = value;}
		}

		public string Culture
		{
			get{return culture;}
			set{culture = value;}
		}
	}

}
