/*
 * Gives callers one static entry point that forwards each lookup to the matching access class for
 * tables, fields, voucher totals, list and edit items, regex error texts, child edits and system
 * resources. Each method wraps its call in a try/catch that only rethrows, so exceptions from the
 * access classes and the database reach the caller. Where an overload takes no culture, the access
 * class decides which culture applies. The child item resource methods work in two steps: they
 * first resolve the child edit's table code, and then they look up field resources for that table.
 */
using System;
using System.Collections.Generic;

namespace SolreNix.DictionaryAccess
{
    public static class DictionaryAccessFacade
    {
        /// <summary>
        /// Returns whatever TableDicAccess yields for the code; this class adds no caching of its
        /// own.
        /// </summary>
        public static TableDicInfo GetTableDicInfo(string tableCode)
        {
            try
            {
                return TableDicAccess.GetTableDicInfo(tableCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Has no culture argument, so TableResDicAccess chooses the culture.
        /// </summary>
        public static TableResDicInfo GetTableResDicInfo(string tableCode)
        {
            try
            {
                return TableResDicAccess.GetTableResDicInfo(tableCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Looks up the table's resource text for an explicit culture.
        /// </summary>
        public static TableResDicInfo GetTableResDicInfo(string tableCode, string culture)
        {
            try
            {
                return TableResDicAccess.GetTableResDicInfo(tableCode, culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up one field's definition, identified by both table code and field code.
        /// </summary>
        public static FieldDicInfo GetFieldDicInfo(string tableCode, string fieldCode)
        {
            try
            {
                return FieldDicAccess.GetFieldDicInfo(tableCode, fieldCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Has no culture argument; the culture is chosen by FieldResDicAccess.
        /// </summary>
        public static FieldResDicInfo GetFieldResDicInfo(string tableCode, string fieldCode)
        {
            try
            {
                return FieldResDicAccess.GetFieldResDicInfo(tableCode, fieldCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static FieldResDicInfo GetFieldResDicInfo(string tableCode, string fieldCode, string culture)
        {
            try
            {
                return FieldResDicAccess.GetFieldResDicInfo(tableCode, fieldCode, culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns the field resources of a whole table as a dictionary, in one call instead of one
        /// call per field.
        /// </summary>
        public static Dictionary<string, FieldResDicInfo> GetFieldsResDicInfo(string tableCode)
        {
            try
            {
                return FieldResDicAccess.GetFieldsResDicInfo(tableCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static Dictionary<string, FieldResDicInfo> GetFieldsResDicInfo(string tableCode, string culture)
        {
            try
            {
                return FieldResDicAccess.GetFieldsResDicInfo(tableCode, culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns the table's field definitions as a list; any sorting is done by FieldDicAccess.
        /// </summary>
        public static List<FieldDicInfo> GetSortedFieldsDicInfo(string tableCode)
        {
            try
            {
                return FieldDicAccess.GetSortedFieldsDicInfo(tableCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Takes the voucher id and returns its voucher-level settings.
        /// </summary>
        public static VoucherTotalInfo GetVoucherTotalInfo(string id)
        {
            try
            {
                return VoucherTotalAccess.GetVoucherTotalInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static VoucherTotalResInfo GetVoucherTotalResInfo(string id)
        {
            try
            {
                return VoucherTotalResAccess.GetVoucherTotalResInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static VoucherTotalResInfo GetVoucherTotalResInfo(string id, string culture)
        {
            try
            {
                return VoucherTotalResAccess.GetVoucherTotalResInfo(id,culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Finds one list item by voucher id and item code.
        /// </summary>
        public static CVoucherListItemInfo GetVoucherListItemInfo(string id, string itemCode)
        {
            try
            {
                return VoucherListItemAccess.GetVoucherListItemInfo(id, itemCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Forwards to GetSortedVoucherListItemsInfo, which has a different name from this method.
        /// </summary>
        public static List<CVoucherListItemInfo> GetSortedListItemsInfo(string id)
        {
            try
            {
                return VoucherListItemAccess.GetSortedVoucherListItemsInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Looks up a single edit item through VoucherEditItemAccess, which caches it under the key
        /// "id.itemCode".
        /// </summary>
        public static VoucherEditItemInfo GetVoucherEditItemInfo(string id, string itemCode)
        {
            try
            {
                return VoucherEditItemAccess.GetVoucherEditItemInfo(id, itemCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Always queries the database for every edit item of the voucher. It returns null for a
        /// blank id and an empty list if the voucher has no rows.
        /// </summary>
        public static List<VoucherEditItemInfo> GetSortedEditsInfo(string id)
        {
            try
            {
                return VoucherEditItemAccess.GetSortedVoucherEditItemsInfo(id);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the error text for one check and item in the given culture.
        /// </summary>
        public static RegexErrorResInfo GetRegexErrorResInfo(string checkID, string itemCode, string culture)
        {
            try
            {
               return RegexErrorResAccess.GetRegexErrorResInfo(checkID, itemCode,culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static RegexErrorResInfo GetRegexErrorResInfo(string checkID, string itemCode)
        {
            try
            {
                return RegexErrorResAccess.GetRegexErrorResInfo(checkID, itemCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns all error texts for a check in one culture, as a dictionary.
        /// </summary>
        public static Dictionary<string, RegexErrorResInfo> GetRegexErroresResInfo(string checkID, string culture)
        {
            try
            {
                return RegexErrorResAccess.GetRegexErroresResInfo(checkID,culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// This overload takes an item code instead of a check id and culture.
        /// </summary>
        public static Dictionary<string, RegexErrorResInfo> GetRegexErroresResInfo(string itemCode)
        {
            try
            {
               return RegexErrorResAccess.GetRegexErroresResInfo(itemCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Returns the settings of a child edit, including the TableCode that the
        /// GetChildItemResDicInfo overloads rely on.
        /// </summary>
        public static ChildEditTotalInfo GetChildEditTotalInfo(string childEditID)
        {
            try
            {
                return ChildEditTotalAccess.GetChildEditTotalInfo(childEditID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static ChildEditTotalResInfo GetChildEditTotalResInfo(string childEditID)
        {
            try
            {
                return ChildEditTotalResAccess.GetChildEditTotalResInfo(childEditID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static ChildEditTotalResInfo GetChildEditTotalResInfo(string childEditID, string culture)
        {
            try
            {
                return ChildEditTotalResAccess.GetChildEditTotalResInfo(childEditID, culture);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Looks up one child table item by child edit id and field code.
        /// </summary>
        public static ChildTableItemInfo GetChildTableItemInfo(string childEditID, string vFieldCode)
        {
            try
            {
                return ChildTableItemAccess.GetChildTableItemInfo(childEditID, vFieldCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        public static List<ChildTableItemInfo> GetSortedChildTableItemsInfo(string childEditID)
        {
            try
            {
                return ChildTableItemAccess.GetSortedChildTableItemsInfo(childEditID);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Turns a child edit id into its table code and then looks up the field resource there. If
        /// no child edit is found, reading TableCode throws NullReferenceException, which is
        /// rethrown.
        /// </summary>
        public static FieldResDicInfo GetChildItemResDicInfo(string childEditID, string fieldCode)
        {
            try
            {
               ChildEditTotalInfo childEditTotalInfo= GetChildEditTotalInfo(childEditID);
                string vTableCode = childEditTotalInfo.TableCode;
                return FieldResDicAccess.GetFieldResDicInfo(vTableCode, fieldCode);
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Uses the same two steps as the overload above, but passes an explicit culture to the
        /// field resource lookup.
        /// </summary>
        public static FieldResDicInfo GetChildItemResDicInfo(string childEditID, string fieldCode,string culture)
        {
            try
            {
                ChildEditTotalInfo childEditTotalInfo = GetChildEditTotalInfo(childEditID);
                string vTableCode = childEditTotalInfo.TableCode;
                
                return FieldResDicAccess.GetFieldResDicInfo(vTableCode, fieldCode, culture);
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns resources for every field of the child edit's table, not just one field.
        /// </summary>
        public static Dictionary<string, FieldResDicInfo> GetChildItemResDicInfo(string childEditID)
        {
            try
            {
                ChildEditTotalInfo childEditTotalInfo = GetChildEditTotalInfo(childEditID);
                string vTableCode = childEditTotalInfo.TableCode;
                return FieldResDicAccess.GetFieldsResDicInfo(vTableCode);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Uses the current culture, because SystemResAccess fills it in from
        /// Common.GetCurrentCultureName().
        /// </summary>
        public static  Models.SystemResInfo GetSystemResInfo(string pageUrl, string stringKey)
        {
            try
            {
                return SystemResAccess.GetSystemResDicInfo(pageUrl, stringKey);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



    }
}
