namespace SOAOfficeX
{
	/// <summary>
	/// Rows are built with PushCellText and NextRow, then written once with Render.
	/// </summary>
	public interface IExcelResFastTable
	{
		string FormatRange
		{
			get;
		}

		//Send a cell with the specified text to the content.
		void PushCellText(string value) ;

		//End a row  and go to the next row.
        void NextRow();

		//Output the Fast Table.
        void Render();
	}
}
