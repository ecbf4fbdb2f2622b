/*
 * Business-layer access to document templates, passing reads straight to a DALDocTemplate that
 * each instance creates for itself. SaveData first runs the inherited Save on the whole DataSet.
 * If that fails, it returns that ResultInfo at once; otherwise it returns the same object after
 * its try block.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SolreNix.Common;
using SolreNix.Core.Message;
using Web.SendFile.DataAccess;
using Web.SendFile.Services;

namespace Web.SendFile.Business
{
    /// <summary>
    /// 文件模板
    /// </summary>
    public class BUSDocTemplate : BusinessBase, IDocTemplate
    {
        /// <summary>
        /// Set once in the constructor; IsParentID and GetDocTempInfo both delegate to this
        /// instance.
        /// </summary>
        private DALDocTemplate dal;

        public BUSDocTemplate()
        {
            dal = new DALDocTemplate();
        }
        /// <summary>
        /// 父节点是否存在
        /// </summary>
        /// <returns></returns>
        public int IsParentID()
        {
            // Returns the count that DALDocTemplate.IsParentID reports, with no further check.
            int count = dal.IsParentID();
            return count;
        }


        /// <summary>
        /// 通过模板ID获取模板数据
        /// </summary>
        /// <param name="TemplateID"></param>
        /// <returns></returns>
        public DataTable GetDocTempInfo(string TemplateID)
        {
            return dal.GetDocTempInfo(TemplateID);
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="dsInfo"></param>
        /// <returns></returns>
        public ResultInfo SaveData(DataSet dsInfo, string OrgID, string fileID, string Author, DateTime CreateTime)
        {
         

            // The ResultInfo from base.Save is the object returned on every path of this method.
            ResultInfo myResult = base.Save(dsInfo); //父类方法
            if (!myResult.bSuccess)
            {
                return myResult;//如果保存数据失败，直接返回
            }

            try
            {
            }
            catch (SqlException ex)
            {
                // A SqlException puts its numeric error code in ErrorID, while any other exception
                // puts its message in ErrorDesc. Both clear bSuccess on the same ResultInfo.
                myResult.bSuccess = false;
                myResult.ErrorID = ex.Number.ToString();
            }
            catch (Exception ex)
            {
                myResult.bSuccess = false;
                myResult.ErrorDesc = ex.Message;
            }

            return myResult;
        }
               
    }
}
