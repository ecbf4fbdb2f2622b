/*
 * Read access to a sheet: its name, cells by name or position, existence checks and data ranges.
 */
namespace SOAOfficeX
{
	public interface IExcelReqSheet
	{
		string Name
		{
			get;
		}
		IExcelReqCell OpenCell(string CellName);
		IExcelReqCell OpenCellXY(int Row,int Col);
		bool CellExists(int Row,int Col);
		IExcelReqDataRange OpenDataRange(string RangeName);
	}
}
