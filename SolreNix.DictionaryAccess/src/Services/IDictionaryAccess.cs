/*
 * Declares the lookups that the dictionary access layer resolves from the container. Each returns
 * an open IDataReader over configuration rows selected by codes and, for resource tables, a
 * culture. Paired methods share one pattern: the singular form narrows to one item, and the plural
 * form returns all items under a parent code.
 */
using System.Data;

namespace SolreNix.DictionaryAccess.Services
{
	/// <summary>
	/// 子编辑栏位接口
	/// </summary>
	public interface IChildTableItem
	{
		/// <summary>
		/// ChildTableItem implements this interface by filtering Config_Data_ChildEditItem on both
		/// values.
		/// </summary>
		IDataReader GetChildTableItemInfoReader(string childEditID, string 

			fieldCode);

		IDataReader GetChildTableItemInfosReader(string childEditID);
	}

	/// <summary>
	/// 子编辑页表头接口
	/// </summary>
	public interface IChildEditTotal
	{
		IDataReader GetChildEditTotalInfoReader(string childEditID);
	}
  
	/// <summary>
	/// 子编辑页表表头接口
	/// </summary>
	public interface IChildEditTotalRes
	{
		IDataReader GetChildEditTotalResInfoReader(string childEditID, string culture);
	}

	/// <summary>
	/// 字段表头接口
	/// </summary>
	public interface IFieldResDic
	{
		/// <summary>
		/// Culture comes second here but third in the single-field method below.
		/// </summary>
		IDataReader GetFieldResDicInfosReader(string tableCode, string culture);

		IDataReader GetFieldResDicInfoReader(string tableCode, string fieldCode, 

			string culture);
	}

	/// <summary>
	/// RegexErrorRes implements this interface against Config_Res_RegexError.
	/// </summary>
	public interface IRegexErrorRes
	{
		IDataReader GetRegexErrorResInfoReader(string checkID, string itemCode, 

			string culture);

		IDataReader GetRegexErrorResInfosReader(string checkID, string culture);
	}

	/// <summary>
	/// FieldDic implements this interface, and its list form orders by nShowOrder.
	/// </summary>
	public interface IFieldDic
	{
		IDataReader GetFieldDicInfoReader(string tableCode, string fieldCode);

		IDataReader GetFieldDicInfosReader(string tableCode);
	}

	/// <summary>
	/// 多语言化接口
	/// </summary>
	public interface ISystemRes
	{
		IDataReader GetSystemResInfoReader(string pageUrl, string stringKey, string culture);
	}

	/// <summary>
	/// 表字典接口
	/// </summary>
	public interface ITableDic
	{
		IDataReader GetTableDicInfoReader(string tableCode);
	}

	/// <summary>
	/// 表头接口
	/// </summary>
	public interface ITableResDic
	{
		IDataReader GetTableResDicInfoReader(string tableCode, string culture);
	}

	/// <summary>
	/// 栏位接口
	/// </summary>
	public interface IVoucherEditItem
	{
		IDataReader GetVoucherEditItemInfoReader(string id, string itemCode);

		IDataReader GetVoucherEditItemInfosReader(string id);
	}
}
