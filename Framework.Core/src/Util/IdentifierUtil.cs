/*
 * Declares an empty class with only a parameterless constructor.
 */
namespace Framework.Core.Util
{
    public  class IdentifierUtil
    {
        public IdentifierUtil()
        {
        }
    }
}
