/*
 * Defines a typed DataSet for a session's user data, with two table types. The Resource table has
 * ResID, ResUrl and ResType columns. The Role table has RoleID and RoleType columns, and its rows
 * are built as RoleRow so callers can read RoleID as a property. Each table overrides
 * CreateInstance so DataTable operations that make a new instance produce the same subclass.
 * TypeDiff holds one category value, WorkFlow = 1.
 */
using System;
using System.Data;

namespace Framework.Core.Web.Session
{
    /// <summary>
    /// 会话中的用户权限和角色数据集
    /// </summary>
    [Serializable]
    public class DSSession : DataSet
    {
        /// <summary>
        /// 用户可访问的资源
        /// </summary>
        [Serializable]
        public class ResourceDataTable : DataTable
        {
            public ResourceDataTable()
                : base("Resource")
            {
                // Columns are added in the constructor, so every instance starts with the same
                // three columns in this order.
                Columns.Add("ResID", typeof(string));
                Columns.Add("ResUrl", typeof(string));
                Columns.Add("ResType", typeof(int));
            }

            public DataColumn ResTypeColumn
            {
                get { return Columns["ResType"]; }
            }

            protected override DataTable CreateInstance()
            {
                return new ResourceDataTable();
            }
        }

        /// <summary>
        /// 用户的角色
        /// </summary>
        [Serializable]
        public class RoleDataTable : DataTable
        {
            public RoleDataTable()
                : base("Role")
            {
                Columns.Add("RoleID", typeof(string));
                Columns.Add("RoleType", typeof(int));
            }

            protected override DataTable CreateInstance()
            {
                return new RoleDataTable();
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder work as a pair so the table creates RoleRow
            /// objects, and a row from NewRow can be cast to RoleRow.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(RoleRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new RoleRow(builder);
            }
        }

        public class RoleRow : DataRow
        {
            internal RoleRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string RoleID
            {
                // Uses 'as', so a DBNull or non-string cell gives null instead of throwing.
                get { return this["RoleID"] as string; }
            }
        }
    }

    /// <summary>
    /// 角色/资源的类别
    /// </summary>
    public enum TypeDiff
    {
        WorkFlow = 1
    }
}
