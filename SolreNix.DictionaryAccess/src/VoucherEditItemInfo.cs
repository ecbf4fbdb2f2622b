/*
 * Holds the settings of one editable item on a voucher: the table and field it binds to, its
 * display order, size and visibility, a validation pattern, editing flags, a starting value and a
 * SQL text for its reference range. It has no logic, and each property simply reads or writes its
 * own backing field.
 */
using System;
using System.Data.SqlClient;

namespace SolreNix.DictionaryAccess
{
	public class VoucherEditItemInfo
	{
		/// <summary>
		/// String fields start as empty strings, so their getters return "" rather than null until
		/// a setter stores another value. The setters store null unchanged.
		/// </summary>
		private string voucherID = "";
		private string itemCode = "";
		private string tableCode = "";
		private string fieldCode = "";
		private string itemDesc = "";
		/// <summary>
		/// When left unset, numbers start at 0, flags start at false and itemType starts at its
		/// type's default.
		/// </summary>
		private int showOrder;
		private EDITITEMTYPE itemType;
		private bool bShow;
		private int rows;
		private int cols;
		private string regularExpress = "";
		private bool bReadOnly;
		private bool bNullable;
		private bool bAutoPostBack;
		private string initValue = "";
		private string refRangeSql = "";
		public VoucherEditItemInfo()
		{
		}
		public string VoucherID
		{
			get{ return voucherID;}
			set{voucherID=value;}
		}
		public string ItemCode
		{
			get{ return itemCode;}
			set{itemCode=value;}
		}
		public string TableCode
		{
			get{ return tableCode;}
			set{tableCode=value;}
		}
		public string FieldCode
		{
			get{ return fieldCode;}
			set{fieldCode=value;}
		}
		private string ItemDesc
		{
			get{ return itemDesc;}
			set{itemDesc=value;}
		}
		public int ShowOrder
		{
			get{ return showOrder;}
			set{showOrder=value;}
		}
		public EDITITEMTYPE ItemType
		{
			get{ return itemType;}
			set{itemType=value;}
		}
		public bool Show
		{
			get{ return bShow;}
			set{bShow=value;}
		}
		public int Rows
		{
			get{ return rows;}
			set{rows=value;}
		}
		public int Cols
		{
			get{ return cols;}
			set{cols=value;}
		}
		public string RegularExpress
		{
			get{ return regularExpress;}
			set{regularExpress=value;}
		}
		public bool ReadOnly
		{
			get{ return bReadOnly;}
			set{bReadOnly=value;}
		}
		public bool AutoPostBack
		{
			get{ return bAutoPostBack;}
			set{bAutoPostBack=value;}
		}
		public bool Nullable
		{
			get{ return bNullable;}
			set{bNullable=value;}
		}
		public string InitValue
		{
			get{ return initValue;}
			set{initValue=value;}
		}
		public string RefRangeSql
		{
			get{ return refRangeSql;}
			set{refRangeSql=value;}
		}
	}
}
