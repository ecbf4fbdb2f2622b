using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using Xunit;

namespace Tests.SqlServer
{
    /// <summary>
    /// The SQL Server stand-in (stubs/SqlServer) as the project's data code uses it through SqlClient.
    /// run-tests.sh starts it on a fresh database; each test works on temporary tables of its own.
    /// </summary>
    public class SqlServerStandInTests
    {
        private static SqlConnection Open()
        {
            // Read from Tests.dll.config itself: once System.Web is loaded, ConfigurationManager reads web.config.
            var config = new XmlDocument();
            config.Load(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            var c = new SqlConnection(config.SelectSingleNode("//connectionStrings/add[@name='SqlServerTests']/@connectionString").Value);
            c.Open();
            new SqlCommand("CREATE TABLE #items ([ID] [int] IDENTITY(1,1) NOT NULL, [Name] [nvarchar](50) NOT NULL, "
                + "[Price] [money] NULL, [Rate] [decimal](18, 2) NULL, [IsDel] [bit] NOT NULL DEFAULT ((0)), "
                + "[CreateTime] [datetime] NULL DEFAULT (getdate()), [Code] [uniqueidentifier] NULL DEFAULT (newid()), "
                + "CONSTRAINT [PK_items] PRIMARY KEY CLUSTERED ([ID] ASC)) ON [PRIMARY]", c).ExecuteNonQuery();
            return c;
        }

        private static object Insert(SqlConnection c, string name, SqlTransaction tx = null)
        {
            var cmd = new SqlCommand("insert into #items(Name, Price, Rate, CreateTime) values (@Name, @Price, 1.255, @Time);SELECT @@IDENTITY;", c, tx);
            cmd.Parameters.AddWithValue("@Name", name);
            cmd.Parameters.AddWithValue("@Price", 12.5m);
            cmd.Parameters.AddWithValue("@Time", new DateTime(2026, 3, 1, 8, 30, 0));
            return cmd.ExecuteScalar();
        }

        [Fact]
        public void InsertWithParametersGivesIdentityAndTypedRows()
        {
            using (var c = Open())
            {
                Assert.Equal(1m, Insert(c, "文档"));
                Assert.Equal(2m, Insert(c, "b"));
                using (var r = new SqlCommand("select * from #items where Name = N'文档'", c).ExecuteReader())
                {
                    Assert.True(r.Read());
                    Assert.Equal(1, r["ID"]);
                    Assert.Equal(12.5m, r["Price"]);
                    Assert.Equal(1.26m, r["Rate"]);
                    Assert.Equal(false, r["IsDel"]);
                    Assert.Equal(new DateTime(2026, 3, 1, 8, 30, 0), r["CreateTime"]);
                    Assert.IsType<Guid>(r["Code"]);
                    Assert.False(r.Read());
                }
                Assert.Equal(2, new SqlCommand("update #items set IsDel = 1", c).ExecuteNonQuery());
                Assert.Equal(-1, new SqlCommand("set nocount on;delete from #items where ID = 2", c).ExecuteNonQuery());
                Assert.Equal(1, new SqlCommand("select count(*) from #items", c).ExecuteScalar());
            }
        }

        [Fact]
        public void StoredProcedureGivesOutputParameterReturnValueAndRows()
        {
            using (var c = Open())
            {
                try
                {
                    new SqlCommand(@"CREATE PROCEDURE [dbo].[tests_AddItem] @Name nvarchar(50), @NewID int OUTPUT
AS
BEGIN
    SET NOCOUNT ON
    IF EXISTS (SELECT 1 FROM #items WHERE Name = @Name)
    BEGIN
        SET @NewID = -1
        RETURN 1
    END
    INSERT INTO #items (Name) VALUES (@Name)
    SELECT @NewID = SCOPE_IDENTITY()
    SELECT ID, Name FROM #items WHERE ID = @NewID
    RETURN 0
END", c).ExecuteNonQuery();
                }
                catch (SqlException e) when (e.Number == 2714)
                {
                }
                var cmd = new SqlCommand("tests_AddItem", c) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Name", "a");
                var id = cmd.Parameters.Add("@NewID", SqlDbType.Int);
                id.Direction = ParameterDirection.Output;
                var ret = cmd.Parameters.Add("@ret", SqlDbType.Int);
                ret.Direction = ParameterDirection.ReturnValue;
                var table = new DataTable();
                new SqlDataAdapter(cmd).Fill(table);
                Assert.Equal("a", table.Rows[0]["Name"]);
                Assert.Equal(1, id.Value);
                Assert.Equal(0, ret.Value);
                cmd.ExecuteNonQuery();
                Assert.Equal(-1, id.Value);
                Assert.Equal(1, ret.Value);
            }
        }

        [Fact]
        public void TransactionRollsBackAndCommits()
        {
            using (var c = Open())
            {
                var tx = c.BeginTransaction();
                Insert(c, "gone", tx);
                tx.Rollback();
                tx = c.BeginTransaction();
                Insert(c, "kept", tx);
                tx.Commit();
                Assert.Equal("kept", new SqlCommand("select Name from #items", c).ExecuteScalar());
            }
        }

        [Fact]
        public void ErrorsComeBackAsSqlException()
        {
            using (var c = Open())
            {
                Assert.Equal(208, Assert.Throws<SqlException>(() => new SqlCommand("select * from NoSuchTable", c).ExecuteScalar()).Number);
                Assert.Equal(2812, Assert.Throws<SqlException>(() => new SqlCommand("exec NoSuchProc", c).ExecuteNonQuery()).Number);
                Assert.Equal("still open", new SqlCommand("select 'still open'", c).ExecuteScalar());
            }
        }

        [Fact]
        public void PagingWithRowNumberAndTopInSubqueries()
        {
            using (var c = Open())
            {
                foreach (var n in new[] { "a", "b", "c", "d", "e" }) Insert(c, n);
                var set = new DataSet();
                new SqlDataAdapter("SET NOCOUNT ON;SELECT * FROM (SELECT TOP 4 ROW_NUMBER() OVER (ORDER BY  ID DESC) AS RowNumber, * FROM #items ) as tmpTable where RowNumber>2;"
                    + "SELECT COUNT(*) AS RecordNum FROM #items where Name in (select top 2 Name from #items order by ID)", c).Fill(set);
                Assert.Equal(2, set.Tables.Count);
                Assert.Equal(new object[] { "c", "b" }, new[] { set.Tables[0].Rows[0]["Name"], set.Tables[0].Rows[1]["Name"] });
                Assert.Equal(2, set.Tables[1].Rows[0]["RecordNum"]);
            }
        }

        [Theory]
        [InlineData("select datediff(day, CreateTime, '2026-03-03') from #items", 2)]
        [InlineData("select count(*) from #items where datediff(day,createtime , '2026-03-01') = 0", 1)]
        [InlineData("select isnull(max(ID), 0) from #items where Name = 'none'", 0)]
        [InlineData("select CONVERT(VARCHAR(10),CreateTime,120) + ' ' + Name from #items", "2026-03-01 x")]
        [InlineData("select len(Name + '  ') + charindex('X', Name) from #items", 2)]
        [InlineData("select count(*) from #items where CHARINDEX(','+CAST(ID AS varchar)+',', ',5,1,', 0) > 0", 1)]
        [InlineData("declare @n int set @n = 0 while @n < 3 begin set @n = @n + 1 end select @n", 3)]
        public void RewrittenTSqlGivesSqlServerResults(string sql, object expected)
        {
            using (var c = Open())
            {
                Insert(c, "x");
                Assert.Equal(expected, new SqlCommand(sql, c).ExecuteScalar());
            }
        }
    }
}
