/*
 * Reads voucher total res data as an IDataReader, looked up by id and culture, both marked
 * NotNull.
 */
#region

using System.Data;
using SolreNix.Core.AOP.Attribute;

#endregion

namespace SolreNix.DictionaryAccess.Services
{
  public interface IVoucherTotalRes
  {
    [NotNull("id","culture")]
    IDataReader GetVoucherTotalResInfoReader(string id, string culture);
  }
}
