/*
 * Loads the ClientFunction table once and keeps the list in application state. Later calls from
 * any session reuse it without a query for as long as the entry stays set.
 */
using System.Collections.Generic;
using System.Text;
using System.Web;
using HostControler;
using LogicLayer.Model;

namespace LogicLayer.BLL
{
    /// <summary>
    /// 前台功能（导航条）
    /// </summary>
    public class ClientFunction
    {
        /// <summary>
        /// 所有前台功能，缓存在 Application 中
        /// </summary>
        public static IList<ClientFunctionInfo> GetAllFuncs()
        {
            HttpApplicationState app = HttpContext.Current.Application;
            if (app["ClientFunctionInfo"] == null)
            {
                app["ClientFunctionInfo"] = ExpandDalControl.GetList<ClientFunctionInfo>(new StringBuilder("select * from ClientFunction"), null);
            }
            // The cast matches the list type stored above.
            return (IList<ClientFunctionInfo>)app["ClientFunctionInfo"];
        }
    }
}
