using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using HostControler;
using LogicLayer.BLL;
using LogicLayer.Model;
using Xunit;

namespace Tests.LogicLayer
{
    // The data code's own SQL text on the SQL Server stand-in (tests/App.config).
    public class DataSqlTests
    {
        [Fact]
        public void GroupCategoriesByNodecode_CountTheLiveGroupsOfTheirSubtree()
        {
            string top = new Random().Next(10000, 99999).ToString();
            string child = top + "00001";
            foreach (string node in new[] { top, child })
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("insert into BookGroupCategory(Title, NodeCode, Flag, Level) values (@n, @n, 0, @l)"),
                    new SqlParameter("@n", node), new SqlParameter("@l", node.Length / 5));
            // one group in each category, and a deleted one (flag 1) that is not counted
            foreach (var g in new[] { Tuple.Create(top, 0), Tuple.Create(child, 0), Tuple.Create(child, 1) })
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("insert into BookGroup(Name, CID, Flag) select 'g', ID, @f from BookGroupCategory where NodeCode=@n"),
                    new SqlParameter("@n", g.Item1), new SqlParameter("@f", g.Item2));

            IList<BookGroupCategoryInfo> list = FlexPaper.GetBookGroupCategory2(top);

            Assert.Equal(new[] { top, child }, list.Select(c => c.NodeCode).OrderBy(c => c.Length));
            Assert.Equal(2, list.Single(c => c.NodeCode == top).BookCount);
            Assert.Equal(1, list.Single(c => c.NodeCode == child).BookCount);
        }
    }
}
