/*
 * Loads table dictionary entries by table code and keeps them in a static dictionary for the life
 * of the process. GetTableDicInfo goes through CacheHelper.Get: a hit returns the stored object. A
 * miss calls GetTableDicInfoFromDB, which resolves ITableDic from the container, maps the first
 * row with FillTableDicInfo, and stores the result under the trimmed code. No code here removes
 * entries, so database changes made later are not seen through GetTableDicInfo.
 */
using System;
using System.Collections.Generic;
using SolreNix.DictionaryAccess.Services;
using Framework.Core.Web.Container;
using System.Data;

namespace SolreNix.DictionaryAccess
{
    /// <summary>
    /// 表字典接口
    /// </summary>
    public static class TableDicAccess
    {
        /// <summary>
        /// Created on first lookup. Keys are trimmed table codes, and a value is null for a code
        /// that had no row.
        /// </summary>
        private static Dictionary<string, TableDicInfo> dicTableDicInfo;

        /// <summary>
        /// Every delegate trims the code, so " T1 " and "T1" share one entry, and a null code
        /// throws NullReferenceException at Trim. All callers receive the same cached object, so a
        /// change made to it is visible to later lookups.
        /// </summary>
        internal static TableDicInfo GetTableDicInfo(string tableCode)
        {
            if (dicTableDicInfo == null)
            {
                dicTableDicInfo = new Dictionary<string, TableDicInfo>();
            }

            return CacheHelper.Get<TableDicInfo>(
                (out TableDicInfo data) => dicTableDicInfo.TryGetValue(tableCode.Trim(), out data),
                () => GetTableDicInfoFromDB(tableCode.Trim()),
                data => dicTableDicInfo.Add(tableCode.Trim(), data));
        }

        /// <summary>
        /// Bypasses the cache and queries on every call. It returns null when no row matches and
        /// maps only the first row when several match. Failures from the container, the query or
        /// the mapping are rethrown to the caller.
        /// </summary>
        internal static TableDicInfo GetTableDicInfoFromDB(string tableCode)
        {
            TableDicInfo tableInfo = null;

            try
            {
                ITableDic ds = UContainer.Resolve<ITableDic>();

                IDataReader pDR = ds.GetTableDicInfoReader(tableCode.Trim());

                if (pDR.Read())
                {
                    tableInfo = FillTableDicInfo((pDR));
                }

                pDR.Close();
            }
            catch (Exception ex)
            {
                tableInfo = null;

                throw (ex);
            }

            return tableInfo;
        }

        /// <summary>
        /// Maps the reader's current row, copying a column only when it is not DBNull. A null
        /// column keeps the TableDicInfo default, for example an empty string, or Type_BasicData
        /// for TableType. Text values are trimmed.
        /// </summary>
        private static TableDicInfo FillTableDicInfo(IDataReader pDRInfo)
        {
            TableDicInfo tableInfo = new TableDicInfo();

            try
            {
                if (pDRInfo["vTableCode"] != System.DBNull.Value)
                {
                    tableInfo.TableCode = pDRInfo["vTableCode"].ToString().Trim();
                }

                if (pDRInfo["vTableName"] != System.DBNull.Value)
                {
                    tableInfo.TableName = pDRInfo["vTableName"].ToString().Trim();
                }

                if (pDRInfo["vDisplayField"] != System.DBNull.Value)
                {
                    tableInfo.DisplayField = pDRInfo["vDisplayField"].ToString().Trim();
                }

                if (pDRInfo["vGroupbyField"] != System.DBNull.Value)
                {
                    // The column vGroupbyField is stored in GroupField.
                    tableInfo.GroupField = pDRInfo["vGroupbyField"].ToString().Trim();
                }

                if (pDRInfo["vModuleID"] != System.DBNull.Value)
                {
                    tableInfo.ModuleID = pDRInfo["vModuleID"].ToString().Trim();
                }

                if (pDRInfo["nShowOrder"] != System.DBNull.Value)
                {
                    // Converts through the trimmed text, so "3 " becomes 3, while non-numeric text
                    // throws FormatException.
                    tableInfo.ShowOrder = Convert.ToInt32(pDRInfo["nShowOrder"].ToString().Trim());
                }

                if (pDRInfo["vParentConnectField"] != System.DBNull.Value)
                {
                    tableInfo.ParentConnectField = pDRInfo["vParentConnectField"].ToString().Trim();
                }

                if (pDRInfo["vParentField"] != System.DBNull.Value)
                {
                    tableInfo.ParentField = pDRInfo["vParentField"].ToString().Trim();
                }

                if (pDRInfo["vParentTable"] != System.DBNull.Value)
                {
                    tableInfo.ParentTable = pDRInfo["vParentTable"].ToString().Trim();
                }

                if (pDRInfo["vPrimaryKey"] != System.DBNull.Value)
                {
                    // The column vPrimaryKey is stored in PrimaryField.
                    tableInfo.PrimaryField = pDRInfo["vPrimaryKey"].ToString().Trim();
                }

                if (pDRInfo["bView"] != System.DBNull.Value)
                {
                    tableInfo.View = Common.ToBoolean(pDRInfo["bView"].ToString().Trim());
                }

                if (pDRInfo["nTableType"] != System.DBNull.Value)
                {
                    // The cast accepts any integer: 1 gives Type_BusinessData, while 5 gives a
                    // TABLETYPE value with no named member.
                    tableInfo.TableType = (TABLETYPE)Convert.ToInt32(pDRInfo["nTableType"].ToString().Trim());
                }

                if (pDRInfo["bDisplay"] != System.DBNull.Value)
                {
                    tableInfo.Display = Common.ToBoolean(pDRInfo["bDisplay"].ToString().Trim());
                }

                if (pDRInfo["bSysTable"] != System.DBNull.Value)
                {
                    tableInfo.SysTable = Common.ToBoolean(pDRInfo["bSysTable"].ToString().Trim());
                }

                if (pDRInfo["vOrderSql"] != System.DBNull.Value)
                {
                    tableInfo.OrderSql = pDRInfo["vOrderSql"].ToString().Trim();
                }

                if (pDRInfo["vBusinessKey"] != System.DBNull.Value)
                {
                    tableInfo.BusinessKey = pDRInfo["vBusinessKey"].ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                tableInfo = null;

                throw (ex);
            }

            return tableInfo;
        }
    }
}
