using System;
using System.Data;

namespace Web.SendFile.Services
{
    /// <summary>
    /// Contract for reading and saving document templates.
    /// </summary>
    public interface IDocTemplate : SolreNix.Common.IBusiness
    {
        /// <summary>
        /// 根据模板ID查出模板所有信息
        /// </summary>
        /// <param name="TemplateID"></param>
        /// <returns></returns>
        DataTable GetDocTempInfo(string TemplateID);

        /// <summary>
        /// 保存数据
        /// </summary>
        /// <param name="dsInfo"></param>
        /// <param name="OrgID"></param>
        /// <param name="fileID"></param>
        /// <param name="Author"></param>
        /// <param name="CreateTime"></param>
        /// <returns></returns>
        [SolreNix.Core.AOP.Attribute.Transaction]
        SolreNix.Core.Message.ResultInfo SaveData(DataSet dsInfo, string OrgID, string fileID, string Author, DateTime CreateTime);
    }
}
