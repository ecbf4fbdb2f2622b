/*
 * Checks that the Transaction attribute on an interface method undoes a failed call. TableWriter
 * inserts a row and then throws. The test gets the writer from UContainer instead of constructing
 * it.
 */
using System;
using Framework.Core.Web.Container;
using SolreNix.Core.AOP.Attribute;
using Xunit;

namespace Tests.Office
{
    public interface ITableWriter
    {
        [Transaction("business")]
        void AddThenFail(string code);
    }

    public class TableWriter : ITableWriter
    {
        public void AddThenFail(string code)
        {
            OfficeDb.AddTable(code, "Rolled back", "TX", 1);
            throw new InvalidOperationException("fails after the insert");
        }
    }

    [Collection("Office database")]
    public class TransactionTests
    {
        [Fact]
        public void TransactionAttributeRollsBackWhatAFailedCallWrote()
        {
            ITableWriter writer = UContainer.Resolve<ITableWriter>();
            string code = OfficeDb.NewCode("X");

            Assert.Throws<InvalidOperationException>(() => writer.AddThenFail(code));

            // No row for the code after the exception means the insert was rolled back.
            Assert.Null(OfficeDb.TableName(code));
        }
    }
}
