/*
 * Reads voucher total data by id as an IDataReader, with id marked NotNull.
 */
#region

using System.Data;
using SolreNix.Core.AOP.Attribute;

#endregion

namespace SolreNix.DictionaryAccess.Services
{
  public interface IVoucherTotal
  {
    [NotNull("id")]
    IDataReader GetVoucherTotalInfoReader(string id);
  }
}
