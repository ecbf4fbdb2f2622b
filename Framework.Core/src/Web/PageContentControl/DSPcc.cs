/*
 * Defines a typed DataSet that holds page content control configuration in three tables keyed by
 * FConfigID. It also defines the right values, the condition contract and the argument type used
 * with it. Each table class creates its columns in its constructor and overrides CreateInstance.
 * ControlConfig also supplies a custom row class with typed accessors. No relations or keys are
 * declared between the tables.
 */
using System;
using System.Data;

namespace Framework.Core.Web.PageContentControl
{
    /// <summary>
    /// 页面内容控制配置数据集：页面(FormConfig)、角色(RoleConfig)、控件(ControlConfig)
    /// </summary>
    [Serializable]
    public class DSPcc : DataSet
    {
        public DSPcc()
        {
            DataSetName = "DSPcc";
            // The tables are added under fixed names, which the typed properties below look up and
            // cast.
            Tables.Add(new FormConfigDataTable());
            Tables.Add(new RoleConfigDataTable());
            Tables.Add(new ControlConfigDataTable());
        }

        public FormConfigDataTable FormConfig
        {
            get { return (FormConfigDataTable)Tables["FormConfig"]; }
        }

        public RoleConfigDataTable RoleConfig
        {
            get { return (RoleConfigDataTable)Tables["RoleConfig"]; }
        }

        public ControlConfigDataTable ControlConfig
        {
            get { return (ControlConfigDataTable)Tables["ControlConfig"]; }
        }

        [Serializable]
        public class FormConfigDataTable : DataTable
        {
            public FormConfigDataTable()
                : base("FormConfig")
            {
                Columns.Add("FConfigID", typeof(int));
                Columns.Add("FormURL", typeof(string));
                Columns.Add("TmpID", typeof(string));
            }

            public DataColumn FConfigIDColumn
            {
                get { return Columns["FConfigID"]; }
            }

            /// <summary>
            /// DataTable.Clone and Copy build their result through CreateInstance, so this override
            /// makes copies keep this typed class.
            /// </summary>
            protected override DataTable CreateInstance()
            {
                return new FormConfigDataTable();
            }
        }

        [Serializable]
        public class RoleConfigDataTable : DataTable
        {
            public RoleConfigDataTable()
                : base("RoleConfig")
            {
                Columns.Add("FConfigID", typeof(int));
                Columns.Add("RoleID", typeof(string));
            }

            protected override DataTable CreateInstance()
            {
                return new RoleConfigDataTable();
            }
        }

        [Serializable]
        public class ControlConfigDataTable : DataTable
        {
            public ControlConfigDataTable()
                : base("ControlConfig")
            {
                Columns.Add("FConfigID", typeof(int));
                Columns.Add("ControlID", typeof(string));
                Columns.Add("Right", typeof(int));
                Columns.Add("RightCondition", typeof(string));
            }

            protected override DataTable CreateInstance()
            {
                return new ControlConfigDataTable();
            }

            /// <summary>
            /// Both overrides are needed for rows created by NewRow or by loading to be
            /// ControlConfigRow instances. Without them, casting a row to reach the accessors below
            /// would fail.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(ControlConfigRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ControlConfigRow(builder);
            }
        }

        public class ControlConfigRow : DataRow
        {
            internal ControlConfigRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string ControlID
            {
                // A DBNull value reads as null here.
                get { return this["ControlID"] as string; }
            }

            public int Right
            {
                // Unlike the string accessors, this cast throws InvalidCastException when Right
                // holds DBNull.
                get { return (int)this["Right"]; }
            }

            public string RightCondition
            {
                get { return this["RightCondition"] as string; }
            }
        }
    }

    /// <summary>
    /// 控件的操作权限
    /// </summary>
    public enum PCCOperRight
    {
        /// <summary>
        /// 不可见
        /// </summary>
        Invisible = 1,
        /// <summary>
        /// 不可用
        /// </summary>
        Unenable = 2
    }

    /// <summary>
    /// 控件权限的附加条件：由配置中的“类型名,程序集名”创建
    /// </summary>
    public interface IRightCondition
    {
        /// <summary>
        /// Returns whether the extra condition attached to a control right holds for the given
        /// arguments.
        /// </summary>
        bool Confirm(RightConditionArgs e);
    }

    /// <summary>
    /// 权限条件参数：页面地址的参数
    /// </summary>
    public class RightConditionArgs : EventArgs
    {
        /// <summary>
        /// Carries a page's query parameters to IRightCondition.Confirm; the collection reference
        /// is stored as given.
        /// </summary>
        public RightConditionArgs(System.Collections.Specialized.NameValueCollection parameters)
        {
            Parameters = parameters;
        }

        public System.Collections.Specialized.NameValueCollection Parameters { get; private set; }
    }
}
