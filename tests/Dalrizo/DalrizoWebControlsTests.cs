/*
 * Renders two Dalrizo controls to HTML text outside a live request: a BmTable bound to a small
 * DataTable with a filter and a sort, and a BmPagePicker on the last page of 45 records.
 */
using System.Data;
using System.IO;
using System.Web.UI;
using Dalrizo.WebControls;
using Xunit;

namespace Tests
{
    public class DalrizoWebControlsTests
    {
        static string Render(Control control)
        {
            var text = new StringWriter();
            control.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        /// <summary>
        /// The rows are deliberately out of title order so the sort has something to change.
        /// </summary>
        static DataTable Books()
        {
            var table = new DataTable();
            table.Columns.Add("Title", typeof(string));
            table.Columns.Add("Pages", typeof(int));
            table.Rows.Add("Beta", 20);
            table.Rows.Add("Alpha", 10);
            table.Rows.Add("Gamma", 30);
            return table;
        }

        [Fact]
        public void BmTableBindsHeadAndRowsInTheSortOrder()
        {
            var table = new BmTable { ID = "books" };
            var data = Books();
            table.DataSource = data;
            table.SetBindColumn("Book", data.Columns["Title"], "50%");
            table.SetBindColumn("Pages", data.Columns["Pages"], "50%");
            // The filter keeps Beta (20) and Gamma (30) and drops Alpha (10); sorting by title
            // puts Beta before Gamma.
            table.BindData("Pages > 15", "Title ASC");

            string html = Render(table);
            Assert.Contains("Book", html);
            Assert.DoesNotContain("Alpha", html);
            Assert.True(html.IndexOf("Beta") < html.IndexOf("Gamma"));
        }

        /// <summary>
        /// The subclass reaches the protected OnPreRender, which runs before rendering so the
        /// picker's text is prepared.
        /// </summary>
        class Picker : BmPagePicker
        {
            public string Prepared()
            {
                OnPreRender(System.EventArgs.Empty);
                return DalrizoWebControlsTests.Render(this);
            }
        }

        [Fact]
        public void BmPagePickerShowsTheRecordsAndPagesOfThePickedPage()
        {
            // 45 records at 10 per page make 5 pages, and page 5 holds records 41 to 45.
            var picker = new Picker { ID = "pager", TotalRecordCount = 45, PageSize = 10, PageNumber = 5, Language = Language.English, IsShowRecordInfo = true, IsShowPageInfo = true };
            new Page { EnableEventValidation = false }.Controls.Add(picker);
            string html = picker.Prepared();
            Assert.Contains("record: 41-45/45", html);
            Assert.Contains("page: 5/5", html);
        }
    }
}
