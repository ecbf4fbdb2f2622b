/*
 * Supplies the designer's placeholder markup for a control of type T: GetDesignTimeHtml shows a
 * div with the type name and the control's ID, and falls back to GetEmptyDesignTimeHtml, which
 * names only the type, when the ID is null or empty. Both render a Literal into a StringWriter and
 * return the captured text.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;

namespace Dalrizo.WebControls
{
    /// <summary>
    /// webcontrol 的设计面板（体现网页上控件时的表象）
    /// </summary>
    public class BmDefaultDesigner<T> : ControlDesigner where T : Control
    {
        protected string GetControlName()
        {
            // Uses the generic argument, so a control derived from T still shows T's name.
            return typeof(T).Name;
        }

        /// <summary>
        /// 获取Control在Designer里的表象
        /// </summary>
        /// <returns></returns>
        public override string GetDesignTimeHtml()
        {
            T ctl = (T)this.Component;

            if (!String.IsNullOrEmpty(ctl.ID))
            {
                System.IO.StringWriter sw = new System.IO.StringWriter();
                HtmlTextWriter writer = new HtmlTextWriter(sw);

                Literal literal = new Literal();

                // For example, T = BmImageVerifier with ID "Verifier1" gives
                // <div>BmImageVerifier:Verifier1</div>.
                literal.Text = string.Format("<div>{0}:{1}</div>", GetControlName(), ctl.ID);


                literal.RenderControl(writer);

                return sw.ToString();
            }
            else
            {
                return GetEmptyDesignTimeHtml();
            }
        }

        protected override string GetEmptyDesignTimeHtml()
        {
            System.IO.StringWriter sw = new System.IO.StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(sw);

            Literal literal = new Literal();
            literal.Text = string.Format("<div>A {0} without ID</div>", GetControlName());

            literal.RenderControl(writer);

            return sw.ToString();
        }
    }
}
