/*
 * Fills a list control from a typed list, binding one named property as the shown text and another
 * as the value, and can add a leading prompt item.
 */
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace Common.ControlOperation
{
    /// <summary>
    /// 控件绑定
    /// </summary>
    public class BindControl
    {
        /// <summary>
        /// 用列表填充列表控件（下拉框、列表框等）
        /// </summary>
        /// <param name="control">列表控件</param>
        /// <param name="list">数据</param>
        /// <param name="textField">显示文字的属性名</param>
        /// <param name="valueField">值的属性名</param>
        /// <param name="haveSelect">是否在最前面加“请选择”项，其值为 -1</param>
        public static void BindList<T>(ListControl control, IList<T> list, string textField, string valueField, bool haveSelect)
        {
            control.Items.Clear();
            control.DataSource = list;
            control.DataTextField = textField;
            control.DataValueField = valueField;
            control.DataBind();
            // The prompt is inserted after DataBind so binding does not drop it; its value -1
            // keeps it apart from real items.
            if (haveSelect)
                control.Items.Insert(0, new ListItem("--请选择--", "-1"));
        }
    }
}
