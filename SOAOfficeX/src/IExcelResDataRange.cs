/*
 * A range identified by name whose submission flag can be read and set.
 */
namespace SOAOfficeX
{
	public interface IExcelResDataRange
	{
		string RangeName
		{
			get;
		}
		bool NeedSubmit
		{
			set;
			get;
		}
	}
}
