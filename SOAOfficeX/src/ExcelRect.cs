/*
 * Parses spreadsheet-style cell references into numbers: the constructor splits a "start:end"
 * range and turns each half into a 1-based column (from one or two leading capital letters) and a
 * row (from the rest), IsValid then checks those four bounds, and CellNameIsValid runs the same
 * parsing on a single cell name.
 */
using System;

namespace SOAOfficeX
{
	public class ExcelRect
	{
		public int left;
		public int top;
		public int right;
		public int bottom;


		/// <summary>
		/// Any text that Convert.ToInt32 rejects becomes 0, so "A2X" yields row 0, which IsValid
		/// and CellNameIsValid later treat as invalid.
		/// </summary>
		private static int ConvertToNum(string oText)
		{
			try
			{
				int i = Convert.ToInt32(oText);
				return i;
			}
			catch
			{
				return 0;
			}
		}

		private void  GetLeftTop(string src)
		{
			int l=0;

			// Only capital letters count, so "a2" leaves the fields at their default 0.
			if(src.Length >= 2
				&& src[0]>='A' && src[0]<='Z')
			{
				// Two leading letters are read as a base-26 pair, so "AB12" gives column 1*26+2 =
				// 28 and row 12; with one letter, "E3" gives column 5 and row 3.
				if(src[1]>='A' && src[1]<='Z')
				{
					//双字母列
					left = ((src[0]-'A'+1) * 26 ) + (src[1]-'A'+1);
					l = 2;
				}
				else
				{
					//单字母列
					left = src[0]-'A'+1;
					l = 1;
				}


				string t = src.Substring(l, src.Length-l);
				if(t.Length>0)
					top = ConvertToNum(t);
			}
		}

		private void GetRightBottom(string src)
		{
			int l=0;

			if(src.Length >= 2
				&& src[0]>='A' && src[0]<='Z')
			{
				if(src[1]>='A' && src[1]<='Z')
				{
					//双字母列
					right = ((src[0]-'A'+1) * 26 ) + (src[1]-'A'+1);
					l = 2;
				}
				else
				{
					//单字母列
					right = src[0]-'A'+1;
					l = 1;
				}


				string t = src.Substring(l, src.Length-l);
				if(t.Length>0)
					bottom = ConvertToNum(t);
			}
		}

		/// <summary>
		/// Any text without exactly one colon leaves all four bounds at 0; "A2:E3" gives left 1,
		/// top 2, right 5, bottom 3.
		/// </summary>
		public ExcelRect(string RangeName)
		{

			string [] names;

			string sRangeName = RangeName;
			names = sRangeName.Split(':');
			if(names.Length==2)
			{
				GetLeftTop(names[0]);
				GetRightBottom(names[1]);
			}
		}

		public bool IsValid()
		{
			// A zero bound means that half of the range failed to parse; after that check, the
			// start must not lie below or to the right of the end.
			if(left==0 || top==0 || right==0 || bottom==0)
				return false;
			if(bottom>=top && right>=left)
				return true;

			return false;
		}

		public static bool CellNameIsValid(string CellName)
		{
			int c = 0;
			int r = 0;
			int l=0;

			if(CellName.Length >= 2
				&& CellName[0]>='A' && CellName[0]<='Z')
			{
				if(CellName[1]>='A' && CellName[1]<='Z')
				{
					//双字母列
					c = ((CellName[0]-'A'+1) * 26 ) + (CellName[1]-'A'+1);
					l = 2;
				}
				else
				{
					//单字母列
					c = CellName[0]-'A'+1;
					l = 1;
				}


				string t = CellName.Substring(l, CellName.Length-l);
				if(t.Length>0)
					r = ConvertToNum(t);
			}

			if(c>0 && r>0)
				return true;

			return false;
		}
	}
}
