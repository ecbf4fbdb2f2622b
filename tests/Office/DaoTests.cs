/*
 * Checks the office data access classes against a shared database: SaveData applies an insert,
 * update or delete to one row according to the row's RowStatus, a binary parameter round-trips its
 * bytes through an image column, and CommonPageSplit counts rows and returns pages. Each test
 * makes its own codes through OfficeDb and reads results back through it.
 */
using System.Data;
using System.Linq;
using Framework.Core.Data;
using SolreNix.Common;
using SolreNix.Core.DAO;
using Xunit;

namespace Tests.Office
{
    /// <summary>
    /// xUnit runs the tests of one named collection one after another, so these never run at the
    /// same time as others writing the same tables.
    /// </summary>
    [Collection("Office database")]
    public class DaoTests
    {
        /// <summary>
        /// Builds a one-row table named after Config_Sys_Table, whose RowStatus column carries the
        /// SaveStatus as an int.
        /// </summary>
        private static DataSet TableRow(string code, string name, SaveStatus status)
        {
            DataSet ds = new DataSet();
            DataTable table = ds.Tables.Add("Config_Sys_Table");
            table.Columns.Add("vTableCode", typeof(string));
            table.Columns.Add("vTableName", typeof(string));
            table.Columns.Add("RowStatus", typeof(int));
            table.PrimaryKey = new[] { table.Columns[0] };
            table.Rows.Add(code, name, (int)status);
            return ds;
        }

        [Fact]
        public void SaveDataInsertsUpdatesAndDeletesByRowStatus()
        {
            DataAccessBase dal = new DataAccessBase { DBHelper = OfficeDb.Helper() };
            string code = OfficeDb.NewCode("D");

            // The apostrophe checks that the name reaches the table unchanged rather than breaking
            // the statement.
            dal.SaveData(TableRow(code, "O'Brien", SaveStatus.Insert));
            Assert.Equal("O'Brien", OfficeDb.TableName(code));

            dal.SaveData(TableRow(code, "Renamed", SaveStatus.Update));
            Assert.Equal("Renamed", OfficeDb.TableName(code));

            // After the delete no row remains for the code, so the lookup returns null.
            dal.SaveData(TableRow(code, "Renamed", SaveStatus.Delete));
            Assert.Null(OfficeDb.TableName(code));
        }

        // A binary parameter made by DB's helper carries its bytes into an image column.
        [Fact]
        public void BinaryParameterStoresItsBytes()
        {
            string id = OfficeDb.NewCode("A");
            var helper = OfficeDb.Helper();
            helper.ExecuteSql("insert into P_BT_Attachments (AttachmentID, AttachmentContent) values (@id, @content)", new[] {
                Framework.Core.DAO.DB.CreateSqlParameterVChar(helper, "@id", id, ParameterDirection.Input),
                Framework.Core.DAO.DB.CreateSqlParameterBanary(helper, "@content", new byte[] { 1, 2, 3 }, ParameterDirection.Input) });
            Assert.Equal(new byte[] { 1, 2, 3 }, helper.ExecuteScalar("select AttachmentContent from P_BT_Attachments where AttachmentID = '" + id + "'"));
        }

        [Fact]
        public void CommonPageSplitCountsAndReturnsOnePage()
        {
            string module = OfficeDb.NewCode("P");
            for (int i = 1; i <= 5; i++)
                OfficeDb.AddTable(module + "_" + i, "T" + i, module, i);

            // Page size 2 over 5 rows gives 3 pages (2, 2, 1), keyed and ordered by vTableCode.
            CommonPageSplit split = new CommonPageSplit(
                "select vTableCode, vTableName from Config_Sys_Table where vModuleID = '" + module + "'",
                2, null, OfficeDb.Helper(), "vTableCode", "vTableCode");

            Assert.Equal(5, split.GetRowCount());
            Assert.Equal(3, split.GetPageCount());
            // Pages count from zero, so page 1 holds the third and fourth codes, module_3 and
            // module_4, named T3 and T4.
            DataTable page = split.GetPage(1).Tables[0];
            Assert.Equal(2, page.Rows.Count);
            Assert.Equal("T3", page.Rows[0]["vTableName"]);
            Assert.Equal("T4", page.Rows[1]["vTableName"]);

            // Without a key field, the pages still hold every row once.
            split = new CommonPageSplit("select vTableName from Config_Sys_Table where vModuleID = '" + module + "'", 2, null, OfficeDb.Helper());
            // The names are gathered across every page and sorted, since only completeness is
            // checked, not order.
            var names = new System.Collections.Generic.List<object>();
            for (int i = 0; i < split.GetPageCount(); i++)
                foreach (DataRow row in split.GetPage(i).Tables[0].Rows)
                    names.Add(row["vTableName"]);
            Assert.Equal(new object[] { "T1", "T2", "T3", "T4", "T5" }, names.OrderBy(n => n));
        }
    }
}
