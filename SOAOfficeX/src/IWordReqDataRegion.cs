/*
 * Exposes a Word data region's value for reading only.
 */
namespace SOAOfficeX
{
	public interface IWordReqDataRegion
	{
		string Value
		{
			get;

		}
	}
}
