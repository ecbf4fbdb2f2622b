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

        // The database keeps a user's balance from the completed score rows (a pending withdrawal counts once
        // completed), a document's score and count from its readers' scores and a category's count from its
        // published documents, as the pages read them.
        [Fact]
        public void TotalsAreKeptFromTheirRows()
        {
            int user = Convert.ToInt32(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("insert into Users(UserName) values ('s'); select @@IDENTITY")));
            foreach (var s in new[] { Tuple.Create(5000, 0), Tuple.Create(501, 0), Tuple.Create(-300, -1) })
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("insert into UserScore(UserID, Score, Flag) values (@u, @s, @f)"),
                    new SqlParameter("@u", user), new SqlParameter("@s", s.Item1), new SqlParameter("@f", s.Item2));
            Assert.Equal(5501, Users.GetUserViewInfoByID(user).Score);
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("update UserScore set Flag=0 where UserID=@u and Flag=-1"), new SqlParameter("@u", user));
            Assert.Equal(5201, Users.GetUserViewInfoByID(user).Score);

            string node = Guid.NewGuid().ToString("N");
            SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("insert into BookCategory(Title, NodeCode, Flag, Level) values ('c', @n, 0, 1)"), new SqlParameter("@n", node));
            int doc = Convert.ToInt32(SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("insert into Book(Title, NodeCode, Status) values ('b', @n, 1); select @@IDENTITY"), new SqlParameter("@n", node)));
            Assert.Equal(1, FlexPaper.GetBookCategory().Single(c => c.NodeCode == node).BookCount);
            foreach (int s in new[] { 5, 4 })
                SQLPlus.ExecuteNonQuery(CommandType.Text, new StringBuilder("insert into BookScore(DocID, Score) values (@d, @s)"), new SqlParameter("@d", doc), new SqlParameter("@s", s));
            FlexPaperInfo book = FlexPaper.GetFlexPaperViewById(doc);
            Assert.Equal(4.5, book.BookScore);
            Assert.Equal(2, book.ScoreCount);
        }

        // An upload (Book_Temp, as Add.aspx and Uploadify add it) is the document that the public lists read (Book), under
        // one ID: the admin's pass on Book (UserManage/BookList) takes it off the pending list and onto the published one,
        // and a document that SingleFileUpload adds to Book itself takes an ID that no later upload is given.
        [Fact]
        public void AnUploadPassedByTheAdminLeavesThePendingListAndIsListed()
        {
            string title = "上传" + Guid.NewGuid().ToString("N");
            int id = BaseDalControl.Insert(new FlexPaperInfo_Temp { Title = title, Flag = -2, Status = 1, IsOnline = 0, TempFileName = "2026-12\\13\\d", KeyWords = "ai" });
            int total;
            Func<int, IList<FlexPaperInfo>> list = flag => FlexPaper.GetFlexPapers(title, "", "", "", -1, -1, -1, flag, 1, 10, out total);
            Assert.Equal(id, list(-2).Single().ID);
            Assert.Empty(list(0));

            BaseDalControl.Update(new FlexPaperInfo { ID = id, Flag = 0 });
            Assert.Empty(list(-2));
            FlexPaperInfo listed = list(0).Single();
            Assert.Equal(id, listed.ID);
            Assert.Equal("2026-12\\13\\d", listed.TempFileName);
            // an edit that changes only the letter case reaches the twin too
            BaseDalControl.Update(new FlexPaperInfo_Temp { ID = id, KeyWords = "AI" });
            Assert.Equal("AI", SQLPlus.ExecuteScalar(CommandType.Text, new StringBuilder("select KeyWords from Book where ID=@id"), new SqlParameter("@id", id)));

            int single = BaseDalControl.Insert(new FlexPaperInfo { Title = title, Flag = -2 });
            Assert.True(BaseDalControl.Insert(new FlexPaperInfo_Temp { Title = title, Flag = -2 }) > single);
        }
    }
}
