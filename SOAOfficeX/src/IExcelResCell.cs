using System.Drawing;

namespace SOAOfficeX
{
	/// <summary>
	/// A cell to be filled in the reply. NeedSubmit asks the control to send the cell back.
	/// </summary>
	public interface IExcelResCell
	{

		/// <summary>
		/// 获取或设置单元格的值。
		/// </summary>
		string Value
		{ 
			get;
			set;
		}
		/// <summary>
		/// 用于获取或设置单元格是否需要再次提交。
		/// </summary>
		bool  NeedSubmit
		{
			set;
			get;
		}
		/// <summary>
		/// 用于获取或设置单元格的背景颜色。
		/// </summary>
		Color BackColor
		{
			set;
			get;
		}
		/// <summary>
		/// 用于获取或设置单元格的前景颜色。
		/// </summary>
		Color ForeColor
		{
			set;get;
		}
	}
}
