// InfoReleaseMainService and BUSFolderManage name these namespaces in using directives but use
// no type from them, so they are declared here empty.
namespace Web.SendFile.Tools.JsonData
{
}

namespace Web.SendFile.Entities
{
}

namespace Web.SendFile.DataAccess.HandleData
{
}

namespace Web.SendFile.Services.InfoRelease
{
}
