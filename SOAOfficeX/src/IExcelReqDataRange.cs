/*
 * A block of cells that is read-only, giving its size and values by sheet row and column.
 */
namespace SOAOfficeX
{
	public interface IExcelReqDataRange
	{
		int RowCount
		{
			get;
		}
		int ColCount
		{
			get;
		}
		string GetCellValueXY(int Row,int Col);
	}
}
