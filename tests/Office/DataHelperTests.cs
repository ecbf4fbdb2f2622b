using System.Data;
using System.IO;
using System.Web;
using CommonModule;
using Xunit;

namespace Tests.Office
{
    [Collection("Office database")]
    public class DataHelperTests
    {
        [Fact]
        public void InsertDataWritesEveryRowOfTheDataSet()
        {
            string code = OfficeDb.NewCode("H");
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Config_Sys_Table");
            table.Columns.Add("vTableCode", typeof(string));
            table.Columns.Add("vTableName", typeof(string));
            table.PrimaryKey = new[] { table.Columns[0] };
            table.Rows.Add(code, "Helper");

            // DataHelper looks for the page of the current request; under a request Mono reads
            // web.config, so the databases are read before and the request lasts only that long.
            OfficeDb.Helper();
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            DataHelper helper;
            try
            {
                helper = new DataHelper();
            }
            finally
            {
                HttpContext.Current = null;
            }
            helper.InsertData(ds);

            Assert.Equal("Helper", OfficeDb.TableName(code));
        }
    }
}
