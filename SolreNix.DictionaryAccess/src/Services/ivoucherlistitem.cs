/*
 * Reads voucher list item rows through IDataReader, keyed either by id plus item code or by id
 * alone.
 */
#region

using System.Data;

#endregion

namespace SolreNix.DictionaryAccess.Services
{
  public interface IVoucherListItem
  {
    IDataReader GetVoucherListItemInfoReader(string id, string itemCode);
    IDataReader GetVoucherListItemInfosReader(string id);
  }
}
