/*
 * Sets up a DatePicker web control and its page script for the current request. SetDateAttr points
 * the control at the application's image folder and picks its display language from the thread's
 * culture. RegisterDatePickerScript adds the picker's script file to a page as a startup script
 * under the key "DatePicker".
 */
using System;
using ValvoNix.Web.UI.WebControls;
using System.Web.UI;
namespace CommonModule
{
    /// <summary>
    /// 日历控件帮助类
    /// </summary>
    public class DatePickerHelper
    {
        /// <summary>
        /// 设置日历控件属性
        /// </summary>
        public static void SetDateAttr(DatePicker DatePicker1)
        {
            // ApplicationPath is the virtual root, so the image path still resolves when the site
            // runs under a sub-directory.
            DatePicker1.ImagePath = System.Web.HttpContext.Current.Request.ApplicationPath +
                "/Images/DatePicker/"; //设置图片路径
            DatePicker1.DispalyLanguage = GetLanguage();
        }

        /// <summary>
        /// 获取日历控件语言
        /// </summary>
        static DatePicker.Language GetLanguage()
        {
            // Upper-casing lets any casing match; cultures other than the three listed, for
            // example de-DE, fall back to Russian.
            switch (System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToUpper())
            {
                case "ZH-CN":
                    return DatePicker.Language.CN;
                case "EN-US":
                    return DatePicker.Language.EN;
                case "RU-RU":
                    return DatePicker.Language.RU;
                default:
                    return DatePicker.Language.RU;
            }
        }
        /// <summary>
        /// 注册日历控件脚本
        /// </summary>
        public static void RegisterDatePickerScript(Page page)
        {
            string scriptString = "<script language=JavaScript src=\"" +
                System.Web.HttpContext.Current.Request.ApplicationPath +
                "/Javascript/DatePicker.js\" charset=\"gb2312\"></script>";
            // With a null page the method does nothing.
            if (page != null)
            {
                if (!page.ClientScript.IsClientScriptBlockRegistered("DatePicker"))
                    page.ClientScript.RegisterStartupScript(page.GetType(), "DatePicker", scriptString);
            }
        }
    }
}
