/// <summary>
/// 前台母版页（Master_Index、Master_List、Master_Index2、View_Default）的基类
/// </summary>
public class PageBase : System.Web.UI.MasterPage
{
}
