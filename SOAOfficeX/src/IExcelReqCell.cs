namespace SOAOfficeX
{
	/// <summary>
	/// A cell value sent back from the browser, already decoded.
	/// </summary>
	public interface IExcelReqCell
	{
		/// <summary>
		/// 获取单元格的值。
		/// </summary>
		string Value
		{ 
			get;
		}
	}
}
