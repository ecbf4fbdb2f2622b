namespace SOAOfficeX
{
	/// <summary>
	/// A single cell in a Word table within the reply.
	/// </summary>
	public interface IWordResCell
	{

		/// <summary>
		/// 获取或设置单元格的值。
		/// </summary>
		string Value
		{ 
			get;
			set;
		}
	}
}
