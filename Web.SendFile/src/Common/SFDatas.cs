/*
 * Holds one record as a flat set of text, date, whole-number and yes/no values, each kept in its
 * own private field and exposed through a get/set property that reads or writes only that field.
 * No property checks, converts or trims what it receives, and none touches another field, so
 * values can be set in any order and there is no call sequence to follow. There is no constructor,
 * so any value a caller never sets keeps its type's default: null for strings, DateTime.MinValue
 * for dates, 0 for integers and false for booleans.
 */
using System;
namespace Web.SendFile.Common
{
	/// <summary>
	/// Only the implicit parameterless constructor exists, so instances are filled by setting
	/// properties one by one, and each instance keeps its own values with nothing static or shared.
	/// </summary>
	public class SFDatas
	{
		#region 内部变量

		/// <summary>
		/// String fields start as null, and the setters accept null or empty text unchanged, so
		/// readers must handle both.
		/// </summary>
		private System.String _SFID;
		private System.String _Title;
		private System.String _Description;
		private System.String _KeyWords;
		private System.String _AuthorId;
		private System.String _Author;
		/// <summary>
		/// DateTime is a value type, so an unset date reads as DateTime.MinValue rather than null,
		/// and a caller can only tell "never set" by comparing with that value.
		/// </summary>
		private System.DateTime _CreateTime;
		private System.String _PublishMode;
		private System.String _Status;
		private System.String _Comment;
		private System.String _DraftorID;
		private System.String _DraftorName;
		private System.String _DraftOrgID;
		private System.String _DraftOrgName;
		/// <summary>
		/// The draft, test and check dates follow the same default rule as the creation time: each
		/// stays at DateTime.MinValue until it is assigned.
		/// </summary>
		private System.DateTime _DraftDate;
		private System.String _TestorID;
		private System.String _TestorName;
		private System.String _TestSuggestion;
		private System.DateTime _TestDate;
		private System.String _CheckorID;
		private System.String _CheckorName;
		private System.String _CheckSuggestion;
		private System.DateTime _CheckDate;
		private System.String _DocFileId;
		private System.String _OrgID;
		private System.String _OrgName;
		private System.String _SFTempID;
		/// <summary>
		/// An unset integer reads as 0, the same as an explicit 0, so the two cases cannot be told
		/// apart from this object alone.
		/// </summary>
		private System.Int32 _ArchivesClassId;
		private System.String _FolderId;
		/// <summary>
		/// The boolean flags all start false, so a flag that is never assigned reads the same as
		/// one turned off.
		/// </summary>
		private System.Boolean _EmailRequired;
		private System.Boolean _AttachmentRequired;
		private System.Boolean _ImpRequired;
		private System.Boolean _SmsRequired;
		private System.Boolean _OCSRequired;
		private System.Boolean _BackRequired;
		/// <summary>
		/// Declared Boolean, this holds only two states, not a graded level.
		/// </summary>
		private System.Boolean _PriorLevel;
		private System.String _SF_WenHao;
		/// <summary>
		/// Like the other Int32 fields, this reads 0 until set.
		/// </summary>
		private System.Int32 _SF_Niandu;
		private System.String _SF_WenHaoGuiLei;
		private System.Int32 _SF_XuHao;
		private System.String _SF_ZhuSong;
		private System.String _SF_ChaoSong;
		private System.String _SF_ChaoBao;
		private System.String _SF_DaZi;
		private System.String _SF_JiaoDui;
		private System.Int32 _SF_YinShu;
		private System.String _PrevHandlerID;
		private System.String _HandlerID;
		private System.String _PrevHandlerName;
		private System.String _HandlerName;
		private System.String _RRID;
		private System.String _SFOrRR;
		private System.String _PreAction;
		/// <summary>
		/// Kept as a string rather than a Boolean, so any text is accepted and callers must agree
		/// on what values mean yes or no.
		/// </summary>
		private System.String _IsRechecked;
		private System.String _IssueScope;
		/// <summary>
		/// The spelling Reamrk is used consistently in both the field and its property, so renaming
		/// one requires renaming the other.
		/// </summary>
		private System.String _Reamrk;
		/// <summary>
		/// 最后修改人
		/// </summary>
		private System.String _LAST_UPDATE_USER;

		#endregion

		public System.String SFID
		{
			// Each setter stores the given reference as is, with no validation, so any string,
			// including null, is accepted.
			set{ _SFID=value;}
			get{return _SFID;}
		}
		public System.String Title
		{
			set{ _Title=value;}
			get{return _Title;}
		}
		public System.String Description
		{
			set{ _Description=value;}
			get{return _Description;}
		}
		public System.String KeyWords
		{
			set{ _KeyWords=value;}
			get{return _KeyWords;}
		}
		/// <summary>
		/// The property is spelled AuthorID while its field is _AuthorId, so a text search for one
		/// casing will not find the other.
		/// </summary>
		public System.String AuthorID
		{
			set{ _AuthorId=value;}
			get{return _AuthorId;}
		}
		public System.String Author
		{
			set{ _Author=value;}
			get{return _Author;}
		}
		public System.DateTime CreateTime
		{
			set{ _CreateTime=value;}
			get{return _CreateTime;}
		}
		public System.String PublishMode
		{
			set{ _PublishMode=value;}
			get{return _PublishMode;}
		}
		public System.String Status
		{
			set{ _Status=value;}
			get{return _Status;}
		}
		public System.String Comment
		{
			set{ _Comment=value;}
			get{return _Comment;}
		}
		public System.String DraftorID
		{
			set{ _DraftorID=value;}
			get{return _DraftorID;}
		}
		public System.String DraftorName
		{
			set{ _DraftorName=value;}
			get{return _DraftorName;}
		}
		public System.String DraftOrgID
		{
			set{ _DraftOrgID=value;}
			get{return _DraftOrgID;}
		}
		public System.String DraftOrgName
		{
			set{ _DraftOrgName=value;}
			get{return _DraftOrgName;}
		}
		public System.DateTime DraftDate
		{
			set{ _DraftDate=value;}
			get{return _DraftDate;}
		}
		public System.String TestorID
		{
			set{ _TestorID=value;}
			get{return _TestorID;}
		}
		public System.String TestorName
		{
			set{ _TestorName=value;}
			get{return _TestorName;}
		}
		public System.String TestSuggestion
		{
			set{ _TestSuggestion=value;}
			get{return _TestSuggestion;}
		}
		public System.DateTime TestDate
		{
			set{ _TestDate=value;}
			get{return _TestDate;}
		}
		public System.String CheckorID
		{
			set{ _CheckorID=value;}
			get{return _CheckorID;}
		}
		public System.String CheckorName
		{
			set{ _CheckorName=value;}
			get{return _CheckorName;}
		}
		public System.String CheckSuggestion
		{
			set{ _CheckSuggestion=value;}
			get{return _CheckSuggestion;}
		}
		public System.DateTime CheckDate
		{
			set{ _CheckDate=value;}
			get{return _CheckDate;}
		}
		public System.String DocFileId
		{
			set{ _DocFileId=value;}
			get{return _DocFileId;}
		}
		public System.String OrgID
		{
			set{ _OrgID=value;}
			get{return _OrgID;}
		}
		public System.String OrgName
		{
			set{ _OrgName=value;}
			get{return _OrgName;}
		}
		public System.String SFTempID
		{
			set{ _SFTempID=value;}
			get{return _SFTempID;}
		}
		/// <summary>
		/// The property ArchivesClassID maps to _ArchivesClassId, with the casing differing as it
		/// does for AuthorID.
		/// </summary>
		public System.Int32 ArchivesClassID
		{
			set{ _ArchivesClassId=value;}
			get{return _ArchivesClassId;}
		}
		/// <summary>
		/// FolderID maps to _FolderId, with the same casing difference.
		/// </summary>
		public System.String FolderID
		{
			set{ _FolderId=value;}
			get{return _FolderId;}
		}
		public System.Boolean EmailRequired
		{
			set{ _EmailRequired=value;}
			get{return _EmailRequired;}
		}
		public System.Boolean AttachmentRequired
		{
			set{ _AttachmentRequired=value;}
			get{return _AttachmentRequired;}
		}
		public System.Boolean ImpRequired
		{
			set{ _ImpRequired=value;}
			get{return _ImpRequired;}
		}
		public System.Boolean SmsRequired
		{
			set{ _SmsRequired=value;}
			get{return _SmsRequired;}
		}
		public System.Boolean OCSRequired
		{
			set{ _OCSRequired=value;}
			get{return _OCSRequired;}
		}
		public System.Boolean BackRequired
		{
			set{ _BackRequired=value;}
			get{return _BackRequired;}
		}
		public System.Boolean PriorLevel
		{
			set{ _PriorLevel=value;}
			get{return _PriorLevel;}
		}
		public System.String SF_WenHao
		{
			set{ _SF_WenHao=value;}
			get{return _SF_WenHao;}
		}
		public System.Int32 SF_Niandu
		{
			set{ _SF_Niandu=value;}
			get{return _SF_Niandu;}
		}
		public System.String SF_WenHaoGuiLei
		{
			set{ _SF_WenHaoGuiLei=value;}
			get{return _SF_WenHaoGuiLei;}
		}
		public System.Int32 SF_XuHao
		{
			set{ _SF_XuHao=value;}
			get{return _SF_XuHao;}
		}
		public System.String SF_ZhuSong
		{
			set{ _SF_ZhuSong=value;}
			get{return _SF_ZhuSong;}
		}
		public System.String SF_ChaoSong
		{
			set{ _SF_ChaoSong=value;}
			get{return _SF_ChaoSong;}
		}
		public System.String SF_ChaoBao
		{
			set{ _SF_ChaoBao=value;}
			get{return _SF_ChaoBao;}
		}
		public System.String SF_DaZi
		{
			set{ _SF_DaZi=value;}
			get{return _SF_DaZi;}
		}
		public System.String SF_JiaoDui
		{
			set{ _SF_JiaoDui=value;}
			get{return _SF_JiaoDui;}
		}
		public System.Int32 SF_YinShu
		{
			set{ _SF_YinShu=value;}
			get{return _SF_YinShu;}
		}
		public System.String PrevHandlerID
		{
			set{ _PrevHandlerID=value;}
			get{return _PrevHandlerID;}
		}
		public System.String HandlerID
		{
			set{ _HandlerID=value;}
			get{return _HandlerID;}
		}
		public System.String PrevHandlerName
		{
			set{ _PrevHandlerName=value;}
			get{return _PrevHandlerName;}
		}
		public System.String HandlerName
		{
			set{ _HandlerName=value;}
			get{return _HandlerName;}
		}
		public System.String RRID
		{
			set{ _RRID=value;}
			get{return _RRID;}
		}
		public System.String SFOrRR
		{
			set{ _SFOrRR=value;}
			get{return _SFOrRR;}
		}
		public System.String PreAction
		{
			set{ _PreAction=value;}
			get{return _PreAction;}
		}
		public System.String IsRechecked
		{
			set{ _IsRechecked=value;}
			get{return _IsRechecked;}
		}
		public System.String IssueScope
		{
			set{ _IssueScope=value;}
			get{return _IssueScope;}
		}
		public System.String Reamrk
		{
			set{ _Reamrk=value;}
			get{return _Reamrk;}
		}
		/// <summary>
		/// 最后修改人
		/// </summary>
		public System.String LAST_UPDATE_USER
		{
			// Nothing in the class sets this when other properties change, so it holds whatever
			// the caller last assigned, or null if never assigned.
			set{ _LAST_UPDATE_USER=value;}
			get{return _LAST_UPDATE_USER;}
		}
	}
}
