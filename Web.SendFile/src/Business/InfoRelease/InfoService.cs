/*
 * Empty placeholder class with only a parameterless constructor and no members.
 */
using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.Services;
using Web.SendFile.DataAccess;
namespace Web.SendFile.Business.InfoRelease
{
    public class InfoService
    {
        public InfoService()
        {
        }
    }
}
