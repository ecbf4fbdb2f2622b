/*
 * Holds the names handed to DBHelperFactory to create a database helper.
 */
using System.Collections.Generic;

namespace CommonModule
{
    /// <summary>
    /// 词典db字符
    /// </summary>
    public class DBHelperString
    {
        public const string Dictionary = "dictionary";
        public const string Business = "business";
    }
}
