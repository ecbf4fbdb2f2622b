/*
 * A Word table addressed by Index, with cell access by row and column.
 */
using System;

namespace SOAOfficeX
{
	public interface IWordResTable
	{
		int Index
		{
			get;
		}
		void AutoIncFromRow(int Row);
		IWordResCell OpenCell(int Row,int Col);
	}
}
