/*
 * Declares an empty class with only a public parameterless constructor.
 */
namespace Framework.Core.Web.PageContentControl
{
    /// <summary>
    /// 页面控件链接参数(不建议使用以下定义,这些变量名需要自动配置,动态使用)
    /// </summary>
    public class Consts
    {
        public Consts()
        { }
       
    }
}
