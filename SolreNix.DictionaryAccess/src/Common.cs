/*
 * Groups helpers used across the dictionary lookups. They parse flags stored as text, choose the
 * culture name that forms part of cache keys, and resolve "table.field" codes or a child table's
 * parent key through DictionaryAccessFacade. The name lookups swallow failures and return "",
 * while GetFieldType lets failures reach the caller.
 */
using System;
using Framework.Core.DAO;
using SolreNix.DictionaryAccess.Services;
using Framework.Core.Web.Container;
using System.Threading;

namespace SolreNix.DictionaryAccess
{
    public class Common
    {
        public Common()
        {
        }
        /// <summary>
        /// 将字符串转化为布尔型
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ToBoolean(string value)
        {
            bool result;
            // bool.TryParse accepts "true" or "false" in any case, with surrounding whitespace.
            // Only if that fails are the exact strings "1" and "0" tried, so " 1" or null ends in
            // the exception.
            if (bool.TryParse(value, out result))
            {
                return result;
            }
            else
            {
                if (value == "1") return true;
                else if (value == "0") return false;
                else throw new Exception("can't convert to bool");
            }
        }
        /// <summary>
        /// 获取当前的文化环境，如果没有赋予当前值，则使用zh-CN为默认的文化环境
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentCultureName()
        {
            string sCulture = "";
            // Otherwise the culture's own name is used, such as "en-US"; the invariant culture
            // yields "".
            if (Thread.CurrentThread.CurrentCulture == null)
            {
                sCulture = "zh-CN";
            }
            else
            {
                sCulture = Thread.CurrentThread.CurrentCulture.Name.Trim();
            }
            return sCulture;
        }

        /// <summary>
        /// 写异常
        /// </summary>
        /// <param name="sErrorMothod"></param>
        /// <param name="sErrorMessage"></param>
        public static void WriteExceptionToDataBase(string sErrorMothod, string sErrorMessage)
        {
            string sInsert = "Insert into Config_Data_ExceptionInfo values('" + Guid.NewGuid().ToString() + "','" + sErrorMothod + "','" + sErrorMessage + "',getdate())";
        }

        /// <summary>
        /// 取得Child表中指定子表的主表的主健字段
        /// </summary>
        /// <param name="sChildTableCode"></param>
        /// <returns></returns>
        public static string GetParentTablePKField(string sChildTableCode)
        {
            string sPKField = "";
            try
            {
                // A blank or whitespace-only code gives "". A null code throws inside the try and
                // also ends as "".
                if (sChildTableCode.Trim() != "")
                {
                    // 获取Child表中的父表代码和父表健字段
                    TableDicInfo tableDicInfo = DictionaryAccessFacade.GetTableDicInfo(sChildTableCode);
                    if (tableDicInfo.ParentTable != "")
                    {
                        // This takes two lookups. The child table's entry names its parent, such
                        // as ParentTable "Orders", and the parent's entry then supplies
                        // PrimaryField. A child whose ParentTable is "" yields "".
                        sPKField = DictionaryAccessFacade.GetTableDicInfo(tableDicInfo.ParentTable).PrimaryField;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in either lookup becomes "", so callers cannot tell a missing parent
                // from an error.
                sPKField = "";
            }
            return sPKField;
        }

        /// <summary>
        /// 得到指定表字段的中文/英文描述
        /// </summary>
        /// <param name="sTableFieldCode"></param>
        /// <returns></returns>
        public string GetTableFieldName(string sTableFieldCode)
        {
            try
            {
                char[] charArray = new char[] { '.' };
                int nIndex = sTableFieldCode.IndexOfAny(charArray);
                if (nIndex == -1)
                {
                    return "";
                }
                // Only the first two segments are used. "Orders.Amount.Extra" looks up table
                // "Orders" and field "Amount", while "Orders." looks up an empty field code.
                string[] as2 = sTableFieldCode.Split(new char[] { '.' });
                string strTableCode = as2[0];
                string strFieldCode = as2[1];
                FieldResDicInfo fieldResInfo = DictionaryAccessFacade.GetFieldResDicInfo(strTableCode, strFieldCode);
                if (fieldResInfo != null)
                {
                    return fieldResInfo.FieldDesc;
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取指定表字段的类型
        /// </summary>
        /// <param name="sTableFieldCode"></param>
        /// <returns>指定表字段类型</returns>
        public int GetFieldType(string sTableFieldCode)
        {
            char[] separator = new char[] { '.' };
            int index = sTableFieldCode.IndexOfAny(separator);
            // A code without a dot yields -1. This method has no catch, so failures in the split,
            // the lookup or the conversion reach the caller.
            if (index == -1)
            {
                return -1;
            }
            string[] strArray = sTableFieldCode.Split(new char[] { '.' });
            string tableCode = strArray[0];
            string fieldCode = strArray[1];
            FieldDicInfo fieldInfo = DictionaryAccessFacade.GetFieldDicInfo(tableCode, fieldCode);
            // Whatever FieldType holds is converted with Convert.ToInt32, so it must be numeric or
            // convertible to an integer.
            return Convert.ToInt32(fieldInfo.FieldType);
        }
    }
}
