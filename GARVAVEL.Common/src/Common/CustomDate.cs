/*
 * Renders a date-entry text input as raw markup, taking its name and id from the two properties
 * below and calling a client-side WdatePicker function when the input gets focus.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace GARVAVEL.Common.Common
{
    public class CustomDate : HtmlControl
    {
        private string _id;
        private string _name;

        public override void RenderControl(HtmlTextWriter writer)
        {
            // The values are concatenated straight into the attribute text, so name and ID must be
            // set before rendering, or the attributes come out empty.
            writer.Write("<input class='Wdate' name='" + name + "' id='" + ID + "' type='text' id='dateStart' onFocus='WdatePicker({isShowClear:true,readOnly:true})' runat='server' />");
            base.RenderControl(writer);
        }

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }


        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
}
