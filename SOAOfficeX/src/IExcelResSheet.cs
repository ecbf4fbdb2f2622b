/*
 * Contract for building one worksheet's response: sheet-level flags, cells opened by name or
 * position, and data ranges and fast tables opened by range. In ExcelResSheet, UseRangeFormat and
 * EndRangeFormat each append an element in call order, so their relative order is kept in the XML.
 */
namespace SOAOfficeX
{
	public interface IExcelResSheet
	{
		string Name
		{
			get;
		}
		bool FormMode
		{
			get;
			set;
		}
		bool AllUsedRangeNeedSubmit
		{
			set;
			get;
		}
		/// <summary>
		/// 用于打开指定名称的单元格，用于交互。
		/// </summary>
		/// <param name="CellName">单元格名称，如 "A1"。</param>
		/// <returns>返回被打开的IExcelResCell类型的接口。</returns>
		IExcelResCell OpenCell(string CellName);
		IExcelResCell OpenCellXY(int Row,int Col);
		/// <summary>
		/// 设定交互单元格所在区域。
		/// </summary>
		/// <param name="RangeName">一个合法的单元格区域，如"A5:C20"等等。</param>
		void UseRangeFormat(string RangeName);
		void EndRangeFormat();
		IExcelResFastTable OpenFastTable(string FormatRange);
		IExcelResDataRange OpenDataRange(string RangeName);
	}
}
