// Stand-in for Microsoft SQL Server: the T-SQL built-in functions that the project's SQL calls and
// SQLite lacks, registered as SQLite functions.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal static class Functions
    {
        public static void Register()
        {
            foreach (var t in typeof(Functions).GetNestedTypes(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public))
                if (t.IsSubclassOf(typeof(SqliteFunction))) SqliteFunction.RegisterFunction(t);
        }

        private static string Date(DateTime d)
        {
            return d.ToString(Values.DateFormat, CultureInfo.InvariantCulture);
        }

        private static bool IsNull(object o) { return o == null || o is DBNull; }

        [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class GetDate : SqliteFunction
        {
            /// <summary>
            /// Returns the current time as text in Values.DateFormat, whereas SQL Server's getdate
            /// returns a datetime value.
            /// </summary>
            public override object Invoke(object[] a) { return Date(DateTime.Now); }
        }

        [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
        public class NewId : SqliteFunction
        {
            public override object Invoke(object[] a) { return Guid.NewGuid().ToString().ToUpperInvariant(); }
        }

        /// <summary>datediff in the one unit that the project's SQL uses: day (day, dd, d).</summary>
        [SqliteFunction(Name = "datediff", Arguments = 3, FuncType = FunctionType.Scalar)]
        public class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                string unit = Convert.ToString(a[0]).ToLowerInvariant();
                if (unit != "day" && unit != "dd" && unit != "d") throw new NotSupportedException("datediff(" + unit + ", ...) is not supported by this server.");
                var x = Values.ParseDate(a[1]);
                var y = Values.ParseDate(a[2]);
                if (x == null || y == null) return null;
                return (long)(y.Value.Date - x.Value.Date).TotalDays;
            }
        }

        private static object Part(string unit, object v)
        {
            var d = Values.ParseDate(v);
            if (d == null) return null;
            switch (unit)
            {
                case "year": return (long)d.Value.Year;
                case "month": return (long)d.Value.Month;
                default: return (long)d.Value.Day;
            }
        }

        [SqliteFunction(Name = "year", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Year : SqliteFunction
        {
            public override object Invoke(object[] a) { return Part("year", a[0]); }
        }

        [SqliteFunction(Name = "month", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Month : SqliteFunction
        {
            public override object Invoke(object[] a) { return Part("month", a[0]); }
        }

        [SqliteFunction(Name = "day", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Day : SqliteFunction
        {
            public override object Invoke(object[] a) { return Part("day", a[0]); }
        }

        private static string Str(object o)
        {
            if (o is double d) return d.ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(o, CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "charindex", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class CharIndex : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[0]) || IsNull(a[1])) return null;
                int start = a.Length > 2 && !IsNull(a[2]) ? Math.Max(1, Convert.ToInt32(a[2])) : 1;
                string hay = Str(a[1]);
                if (start > hay.Length) return 0L;
                // The match is always case-insensitive here, whatever the collation. An empty
                // search string returns the start position (1 by default), where SQL Server
                // returns 0.
                return (long)(hay.IndexOf(Str(a[0]), start - 1, StringComparison.OrdinalIgnoreCase) + 1);
            }
        }

        [SqliteFunction(Name = "len", Arguments = 1, FuncType = FunctionType.Scalar)]
        public class Len : SqliteFunction
        {
            public override object Invoke(object[] a) { return IsNull(a[0]) ? null : (object)(long)Str(a[0]).TrimEnd(' ').Length; }
        }

        [SqliteFunction(Name = "stuff", Arguments = 4, FuncType = FunctionType.Scalar)]
        public class Stuff : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                if (IsNull(a[0]) || IsNull(a[1]) || IsNull(a[2])) return null;
                string s = Str(a[0]);
                // A negative length counts as zero here, so stuff('abc', 2, -1, 'x') gives 'axbc'.
                // SQL Server returns NULL for a negative length.
                int start = Convert.ToInt32(a[1]), len = Math.Max(0, Convert.ToInt32(a[2]));
                if (start < 1 || start > s.Length) return null;
                return s.Substring(0, start - 1) + (IsNull(a[3]) ? "" : Str(a[3])) + s.Substring(Math.Min(s.Length, start - 1 + len));
            }
        }

        [SqliteFunction(Name = "__convert", Arguments = -1, FuncType = FunctionType.Scalar)]
        public class ConvertTo : SqliteFunction
        {
            public override object Invoke(object[] a)
            {
                object v = a[1];
                if (IsNull(v)) return null;
                var m = Regex.Match(Str(a[0]), @"^(\w+)(?:\((\w+)(?:,(\d+))?\))?$");
                string type = m.Groups[1].Value;
                int len = m.Groups[2].Success && int.TryParse(m.Groups[2].Value, out int l) ? l : 30;
                switch (type)
                {
                    case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext": case "sysname":
                        string s;
                        var d = v is string vs && Regex.IsMatch(vs, @"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}") ? Values.ParseDate(v) : null;
                        if (d != null)
                        {
                            // With no style given, a date becomes text in Values.DateFormat, which
                            // is also used for any style not listed. SQL Server's default for
                            // datetime is style 0, the month-name form.
                            int style = a.Length > 2 && !IsNull(a[2]) ? Convert.ToInt32(a[2]) : 121;
                            string f;
                            switch (style)
                            {
                                case 23: f = "yyyy-MM-dd"; break;
                                case 20: case 120: f = "yyyy-MM-dd HH:mm:ss"; break;
                                case 126: case 127: f = "yyyy-MM-ddTHH:mm:ss.fff"; break;
                                case 112: f = "yyyyMMdd"; break;
                                case 111: f = "yyyy/MM/dd"; break;
                                case 102: f = "yyyy.MM.dd"; break;
                                case 101: f = "MM/dd/yyyy"; break;
                                case 103: f = "dd/MM/yyyy"; break;
                                case 8: case 108: f = "HH:mm:ss"; break;
                                default: f = Values.DateFormat; break;
                            }
                            s = d.Value.ToString(f, CultureInfo.InvariantCulture);
                        }
                        else s = Str(v);
                        if (m.Groups[2].Success && !m.Groups[2].Value.Equals("max", StringComparison.OrdinalIgnoreCase) && s.Length > len) s = s.Substring(0, len);
                        return s;
                    case "int": case "bigint": case "smallint": case "tinyint":
                        if (v is string si)
                        {
                            if (long.TryParse(si.Trim(), out long li)) return li;
                            throw new FormatException("Conversion failed when converting the nvarchar value '" + si + "' to data type int.");
                        }
                        return Convert.ToInt64(Math.Truncate(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                    case "bit":
                        if (v is string sb) return sb.Trim() == "1" || sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : 0L;
                        return Convert.ToDouble(v) != 0 ? 1L : 0L;
                    case "decimal": case "numeric": case "money": case "float": case "real": case "smallmoney":
                        double dv = v is string sd ? double.Parse(sd, NumberStyles.Float, CultureInfo.InvariantCulture) : Convert.ToDouble(v, CultureInfo.InvariantCulture);
                        if ((type == "decimal" || type == "numeric") && m.Groups[3].Success) dv = Math.Round(dv, int.Parse(m.Groups[3].Value));
                        else if (type == "decimal" || type == "numeric") dv = Math.Round(dv);
                        return dv;
                    case "datetime": case "smalldatetime": case "date": case "datetime2":
                        var dt = Values.ParseDate(v);
                        if (dt == null) throw new FormatException("Conversion failed when converting date and/or time from character string.");
                        return Date(type == "date" ? dt.Value.Date : dt.Value);
                    default:
                        return v;
                }
            }
        }
    }
}
