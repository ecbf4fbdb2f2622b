using System;

namespace SOAOfficeX
{
	/// <summary>
	/// Index picks the table in the document. FormatRange only gives the column count for each row.
	/// </summary>
	public interface IWordResFastTable
	{
		int Index
		{
			get;
		}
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
