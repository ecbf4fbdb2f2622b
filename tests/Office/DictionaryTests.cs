/*
 * Checks two dictionary paths. In the first, table metadata is read through DictionaryAccessFacade
 * and then served again from its cache. In the second, a service resolved from UContainer rejects
 * a null argument with an ArgumentNullException naming "id".
 */
using System;
using Framework.Core.Web.Container;
using SolreNix.DictionaryAccess;
using SolreNix.DictionaryAccess.Services;
using Xunit;

namespace Tests.Office
{
    [Collection("Office database")]
    public class DictionaryTests
    {
        [Fact]
        public void TableDictionaryIsReadOnceThenServedFromItsCache()
        {
            string code = OfficeDb.NewCode("T");
            OfficeDb.AddTable(code, "Orders", "M1", 4);

            TableDicInfo first = DictionaryAccessFacade.GetTableDicInfo(code);
            Assert.Equal("Orders", first.TableName);
            Assert.Equal(4, first.ShowOrder);
            Assert.False(first.View);

            // The name is changed directly in the database. The second lookup returns the very
            // same object, which shows it came from the cache and not from a new read.
            OfficeDb.Helper().ExecuteSql("update Config_Sys_Table set vTableName = 'Changed' where vTableCode = '" + code + "'");
            Assert.Same(first, DictionaryAccessFacade.GetTableDicInfo(code));
        }

        [Fact]
        public void NotNullAttributeStopsTheLookupBeforeTheDatabase()
        {
            IVoucherTotal voucherTotal = UContainer.Resolve<IVoucherTotal>();
            ArgumentNullException e = Assert.Throws<ArgumentNullException>(() => voucherTotal.GetVoucherTotalInfoReader(null));
            Assert.Equal("id", e.ParamName);
        }
    }
}
