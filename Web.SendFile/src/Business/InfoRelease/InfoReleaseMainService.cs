/*
 * Declares an internal class whose only member is an empty parameterless constructor, so it holds
 * no state.
 */
using System.Data.SqlClient;

using SolreNix.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Web.SendFile.DataAccess;
namespace Web.SendFile.Business.InfoRelease
{
    class InfoReleaseMainService
    {
        public InfoReleaseMainService()
        {
        }
    }
}
