using System.Data.SqlClient;

using SolreNix.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

using Web.SendFile.DataAccess;
using Web.SendFile.DataAccess.HandleData;
using Web.SendFile.Entities;
using Web.SendFile.Services.InfoRelease;
using Web.SendFile.Tools;
using Web.SendFile.Tools.JsonData;
namespace Web.SendFile.Business.InfoRelease
{
    /// <summary>
    /// Internal placeholder for information publishing; it has no members besides the empty
    /// constructor.
    /// </summary>
    class InfoReleaseMainService
    {
        public InfoReleaseMainService()
        {
        }
    }
}
