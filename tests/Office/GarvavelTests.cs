/*
 * Renders a CustomDate control to a string and checks its text input and the WdatePicker call.
 */
using System.IO;
using System.Web.UI;
using GARVAVEL.Common.Common;
using Xunit;

namespace Tests.Office
{
    public class GarvavelTests
    {
        [Fact]
        public void CustomDateRendersADatePickerInput()
        {
            CustomDate date = new CustomDate { ID = "start", name = "startDate" };
            StringWriter html = new StringWriter();
            date.RenderControl(new HtmlTextWriter(html));

            // The prefix check pins the exact attribute order and the single quotes.
            Assert.StartsWith("<input class='Wdate' name='startDate' id='start' type='text'", html.ToString());
            Assert.Contains("WdatePicker(", html.ToString());
        }
    }
}
