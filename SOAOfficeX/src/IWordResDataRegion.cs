/*
 * A Word data region with a name, a settable value and a submission flag. WordResponse matches its
 * Name against an encoded key.
 */
namespace SOAOfficeX
{
	public interface IWordResDataRegion
	{
		string Name
		{
			get;

		}
		string Value
		{
			get;
			set;
		}
		bool NeedSubmit
		{
			set;
			get;
		}
	}
}
