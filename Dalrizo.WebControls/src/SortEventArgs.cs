/*
 * Immutable sort event data holding the field to sort on and whether the order is descending, both
 * fixed by the constructor.
 */
using System;

namespace Dalrizo.WebControls
{
	/// <summary>
	/// 排序事件参数。
	/// </summary>
	public class SortEventArgs:EventArgs
	{
		private string _fieldName;
		private bool _isSortDesc;

		public SortEventArgs(string fieldName,bool isSortDesc)
		{
			_fieldName=fieldName;
            _isSortDesc=isSortDesc;
		}

		public string FieldName
		{
			get{return _fieldName;}
		}

		public bool IsSortDesc
		{
			get{return _isSortDesc;}
		}
	}
}
