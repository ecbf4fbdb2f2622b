using System;

namespace Common.DataOperation
{
    /// <summary>
    /// 数据类型字符串
    /// </summary>
    internal static class DataType
    {
        /// <summary>
        /// 字符串 system.string
        /// </summary>
        internal static string String { get { return "system.string"; } }

        /// <summary>
        /// 布尔 system.boolean
        /// </summary>
        internal static string Boolean { get { return "system.boolean"; } }

        /// <summary>
        /// 短整型 system.int16
        /// </summary>
        internal static string Int16 { get { return "system.int16"; } }

        /// <summary>
        /// 整型 system.int32
        /// </summary>
        internal static string Int32 { get { return "system.int32"; } }

        /// <summary>
        /// 长整型 system.int64
        /// </summary>
        internal static string Int64 { get { return "system.int64"; } }

        /// <summary>
        /// 浮点 system.double
        /// </summary>
        internal static string Double { get { return "system.double"; } }

        /// <summary>
        /// 日期时间 system.datetime
        /// </summary>
        internal static string DateTime { get { return "system.datetime"; } }

        /// <summary>
        /// 对象 system.Object
        /// </summary>
        internal static string Object { get { return "System.Object"; } }
    }
}
