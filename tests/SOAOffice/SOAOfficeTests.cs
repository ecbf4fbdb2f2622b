/*
 * Checks the office control's round trip. Cells set on an ExcelResponse are rendered by
 * SOAOfficeCtrl into a hidden form field, and that field's text, posted back inside an
 * ExcelResponse element, is read by ExcelRequest. Each test sets HttpContext.Current itself,
 * because both the control and the request read from the current context. Assign is checked to
 * refuse objects that are not responses, and SOAServer.Server.Connect is checked to leave the
 * page's own output untouched.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SOAOfficeX;
using Xunit;

namespace Tests
{
    public class SOAOfficeTests
    {
        // Renders the page's form and returns the value of one hidden field the control wrote.
        static string HiddenField(Page page, string name)
        {
            HttpContext.Current = null;
            // A static client id keeps the form's id as "f" in the rendered markup.
            var form = new HtmlForm { ID = "f", ClientIDMode = ClientIDMode.Static };
            page.Controls.Add(form);
            var text = new StringWriter();
            form.RenderControl(new HtmlTextWriter(text));
            // A failed match gives an empty group value, so a missing field returns "" rather than
            // throwing.
            return Regex.Match(text.ToString(), "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void ExcelResponseWrittenByTheControlIsReadBackAsTheRequest()
        {
            var page = new Page();
            HttpContext.Current = new HttpContext(new HttpRequest("Edit.aspx", "http://localhost/Edit.aspx", ""), new HttpResponse(new StringWriter()));
            HttpContext.Current.Handler = page;
            var response = new ExcelResponse();
            IExcelResCell cell = response.OpenSheet("销售表").OpenCell("B2");
            cell.Value = "42";
            cell.NeedSubmit = true;
            // Opening the same sheet and cell again returns the same cell object, not a new one.
            Assert.Same(cell, response.OpenSheet("销售表").OpenCell("B2"));
            var ctrl = new SOAOfficeCtrl();
            ctrl.Assign(response);
            ctrl.WebOpen("a.xls", soaWorkMode.xlsEditing, "张三", "Excel.Sheet");
            string data = HiddenField(page, "__VIEWSTATEFXLS");
            Assert.NotEqual("", data);

            // The control posts the data back inside an ExcelResponse element.
            var output = new StringWriter();
            // ExcelRequest reads the posted body from HttpContext.Current, so this context must be
            // in place before it is created.
            HttpContext.Current = new HttpContext(new PostedRequest("Save.aspx", "<SaveData><ExcelResponse>" + data + "</ExcelResponse></SaveData>", output));
            var request = new ExcelRequest();
            IExcelReqSheet sheet = request.OpenSheet("销售表");
            Assert.Same(sheet, request.OpenSheet("销售表"));
            Assert.Equal("42", sheet.OpenCell("B2").Value);
            // Assert.Throws needs the exact type Exception, so a cell or sheet that was not sent
            // must raise a plain Exception.
            Assert.Throws<Exception>(() => sheet.OpenCell("C3"));
            Assert.Throws<Exception>(() => request.OpenSheet("Sheet2"));
        }

        [Fact]
        public void AssignRefusesOtherObjects()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("Edit.aspx", "http://localhost/Edit.aspx", ""), new HttpResponse(new StringWriter()));
            var ctrl = new SOAOfficeCtrl();
            Assert.Throws<Exception>(() => ctrl.Assign("text"));
        }

        [Fact]
        public void SOAServerHandsTheRequestToTheComponentAndLeavesThePageAlone()
        {
            var output = new StringWriter();
            HttpContext.Current = new HttpContext(new HttpRequest("Server.aspx", "http://localhost/Server.aspx", "a=1"), new HttpResponse(output));
            new SOAServer.Server().Connect();
            HttpContext.Current.Response.Write("page");
            HttpContext.Current.Response.Flush();
            // Only "page" reaches the output, so Connect wrote nothing to the response for a
            // request with query "a=1".
            Assert.Equal("page", output.ToString());
        }
    }
}
