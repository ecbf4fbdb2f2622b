/*
 * Business-layer implementation of IOnlineOffice whose four methods forward their arguments
 * unchanged to a DALOnlineOffice created in the constructor and return its results. This class
 * adds no checks, so numeric strings such as attachmentSize and procession are converted, and can
 * fail, only in the data layer.
 */
using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.Common;
using Web.SendFile.Services;
using Web.SendFile.DataAccess;

namespace Web.SendFile.Business
{
    public class BUSOnlineOffice:BusinessBase,IOnlineOffice
    {
        DALOnlineOffice dal = null;
        public BUSOnlineOffice()
        {
            dal = new DALOnlineOffice();
        }

        #region IOnlineOffice 成员

        public string GetFileName(string SFID)
        {
            return dal.GetFileName(SFID);
        }

        public bool IsCreateNewFile(string userID, string SFID, string procession)
        {
            return dal.IsCreateNewFile(userID, SFID, procession);
        }

        public bool InsertNewFileInfo(string attachmentID, string attachmentName, string attachmentSize,
            string documentType, string fileUrl, string SFID, string userID, string procession)
        {
            return dal.InsertNewFileInfo(attachmentID, attachmentName, attachmentSize, documentType,
                fileUrl, SFID, userID, procession);
        }

        public bool UpdateFileInfo(string SFID, string attachmentName, string attachmentSize, string fileUrl)
        {
            return dal.UpdateFileInfo(SFID,attachmentName,attachmentSize,fileUrl);
        }

        #endregion
    }
}
