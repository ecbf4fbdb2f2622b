// Stand-in for Microsoft SQL Server: how values pass between SqlClient's TDS types and SQLite's storage
// (dates as 'yyyy-MM-dd HH:mm:ss.fff' text, guids as text, bits as 0/1), and the column types of answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private static readonly Regex IsoDateTime = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d{1,7})?$");
        private static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm", "yyyy/M/d H:mm:ss",
            "yyyy/M/d", "M/d/yyyy H:mm:ss", "M/d/yyyy", "yyyyMMdd"
        };

        public static DateTime? ParseDate(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) return (DateTime)v;
            var s = Convert.ToString(v, CultureInfo.InvariantCulture).Trim();
            DateTime d;
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            var n = Rewriter.NormalizeDate(s);
            if (n != s && DateTime.TryParseExact(n, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        /// <summary>A parameter's .NET value as SQLite stores it.</summary>
        public static object ToSqlite(object v)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString(DateFormat, CultureInfo.InvariantCulture);
            if (v is Guid) return ((Guid)v).ToString().ToUpperInvariant();
            if (v is bool) return (bool)v ? 1L : 0L;
            if (v is decimal) return (double)(decimal)v;
            if (v is int || v is short || v is byte) return Convert.ToInt64(v);
            if (v is TimeSpan) return v.ToString();
            return v;
        }

        // Mono.Data.Sqlite converts values by the column's declared type; the raw stored value is read instead.
        private static readonly FieldInfo ActiveStatement = typeof(SqliteDataReader).GetField("_activeStatement", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly Type StatementType = typeof(SqliteConnection).Assembly.GetType("Mono.Data.Sqlite.SqliteStatement");
        private static readonly FieldInfo SqlField = StatementType.GetField("_sql", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly Type BaseType = typeof(SqliteConnection).Assembly.GetType("Mono.Data.Sqlite.SQLiteBase");
        private static readonly MethodInfo Affinity = BaseType.GetMethod("ColumnAffinity", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo GetInt64 = BaseType.GetMethod("GetInt64", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo GetDouble = BaseType.GetMethod("GetDouble", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo GetText = BaseType.GetMethod("GetText", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly MethodInfo GetBytes = BaseType.GetMethod("GetBytes", BindingFlags.NonPublic | BindingFlags.Instance);

        public static object[] ReadRow(SqliteDataReader r)
        {
            var stmt = ActiveStatement.GetValue(r);
            var sql = SqlField.GetValue(stmt);
            var row = new object[r.FieldCount];
            for (int i = 0; i < row.Length; i++)
            {
                var args = new object[] { stmt, i };
                switch (Convert.ToInt32(Affinity.Invoke(sql, args)))
                {
                    case 1: row[i] = GetInt64.Invoke(sql, args); break;
                    case 2: row[i] = GetDouble.Invoke(sql, args); break;
                    case 3: row[i] = GetText.Invoke(sql, args); break;
                    case 4:
                        long len = (long)GetBytes.Invoke(sql, new object[] { stmt, i, 0, null, 0, 0 });
                        var b = new byte[len];
                        GetBytes.Invoke(sql, new object[] { stmt, i, 0, b, 0, (int)len });
                        row[i] = b;
                        break;
                    default: row[i] = null; break;
                }
            }
            return row;
        }

        /// <summary>The TDS type of a result column, from its declared SQLite type or else from its values.</summary>
        public static TdsColumn ColumnFor(string decl, string name, List<object[]> rows, int idx)
        {
            var c = new TdsColumn { Name = name ?? "" };
            var m = Regex.Match((decl ?? "").ToLowerInvariant(), @"^\s*([a-z_0-9 ]*?)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?\s*$");
            string b = m.Success ? m.Groups[1].Value : "";
            int maxLen = 0;
            bool anyString = false, anyDouble = false, anyBytes = false, anyNonNull = false, allDates = true, big = false;
            foreach (var row in rows)
            {
                var v = row[idx];
                if (v == null) continue;
                anyNonNull = true;
                if (v is string s) { anyString = true; maxLen = Math.Max(maxLen, s.Length); if (!IsoDateTime.IsMatch(s)) allDates = false; }
                else allDates = false;
                if (v is double) anyDouble = true;
                if (v is byte[] bb) { anyBytes = true; maxLen = Math.Max(maxLen, bb.Length); }
                if (v is long l && (l > int.MaxValue || l < int.MinValue)) big = true;
            }
            switch (b)
            {
                case "int": case "integer": case "mediumint": c.Type = TdsType.IntN; c.Size = big ? 8 : 4; return c;
                case "bigint": c.Type = TdsType.IntN; c.Size = 8; return c;
                case "smallint": c.Type = TdsType.IntN; c.Size = 2; return c;
                case "tinyint": c.Type = TdsType.IntN; c.Size = 1; return c;
                case "bit": case "boolean": c.Type = TdsType.BitN; c.Size = 1; return c;
                case "float": case "double": c.Type = TdsType.FltN; c.Size = 8; return c;
                case "real": c.Type = TdsType.FltN; c.Size = 4; return c;
                // Smallmoney goes out here as 8-byte money, where SQL Server sends it as 4-byte
                // money.
                case "money": case "smallmoney": c.Type = TdsType.MoneyN; c.Size = 8; return c;
                case "decimal": case "numeric":
                    c.Type = TdsType.DecimalN;
                    c.Precision = (byte)(m.Groups[2].Success && int.TryParse(m.Groups[2].Value, out int p) ? p : 18);
                    c.Scale = (byte)(m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0);
                    return c;
                // Date and datetime2 go out here as the 8-byte datetime type, unlike SQL Server,
                // which sends them as DATEN and DATETIME2N.
                case "datetime": case "smalldatetime": case "date": case "datetime2": c.Type = TdsType.DateTimN; c.Size = 8; return c;
                case "uniqueidentifier": c.Type = TdsType.Guid; c.Size = 16; return c;
                case "image": case "blob": c.Type = TdsType.Image; return c;
                case "varbinary": case "binary": case "timestamp": case "rowversion":
                    if (maxLen > 8000) c.Type = TdsType.Image; else { c.Type = TdsType.BigVarBin; c.Size = 8000; }
                    return c;
                case "ntext": case "text": case "xml": c.Type = TdsType.NText; return c;
                // Varchar and char are reported here as Unicode types, and any length up to 4000
                // gives size 8000. SQL Server keeps varchar and char as single-byte types and
                // reports the declared length.
                case "nvarchar": case "varchar": case "nchar": case "char": case "sysname":
                    if (maxLen > 4000) c.Type = TdsType.NText; else { c.Type = TdsType.NVarChar; c.Size = 8000; }
                    return c;
            }
            if (!anyNonNull) { c.Type = TdsType.IntN; c.Size = 4; }
            else if (anyString && allDates) { c.Type = TdsType.DateTimN; c.Size = 8; }
            else if (anyString) { if (maxLen > 4000) c.Type = TdsType.NText; else { c.Type = TdsType.NVarChar; c.Size = 8000; } }
            else if (anyBytes) { if (maxLen > 8000) c.Type = TdsType.Image; else { c.Type = TdsType.BigVarBin; c.Size = 8000; } }
            else if (anyDouble) { c.Type = TdsType.FltN; c.Size = 8; }
            else { c.Type = TdsType.IntN; c.Size = big ? 8 : 4; }
            return c;
        }

        /// <summary>A stored value as the .NET value that TdsWriter sends for the column's type; null for NULL.</summary>
        public static object ForTds(TdsColumn c, object v)
        {
            if (v == null || v is DBNull) return null;
            var inv = CultureInfo.InvariantCulture;
            // SQL Server stores '' given for a number as 0 and for a date as 1900-01-01.
            if (v is string blank && blank.Trim().Length == 0 && c.Type != TdsType.NVarChar && c.Type != TdsType.NText
                && c.Type != TdsType.Image && c.Type != TdsType.BigVarBin && c.Type != TdsType.Guid)
                v = c.Type == TdsType.DateTimN ? (object)"1900-01-01" : 0L;
            try
            {
                switch (c.Type)
                {
                    case TdsType.IntN:
                        if (v is string si) return long.TryParse(si.Trim(), out long l) ? (object)l : double.TryParse(si, NumberStyles.Float, inv, out double dl) ? (object)(long)dl
                            : si.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : si.Equals("false", StringComparison.OrdinalIgnoreCase) ? (object)0L : null;
                        if (v is double d0) return (long)d0;
                        return Convert.ToInt64(v);
                    case TdsType.BitN:
                        if (v is string sb) return sb.Trim() == "1" || sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
                        return Convert.ToDouble(v) != 0;
                    case TdsType.FltN:
                        if (v is string sf) return double.TryParse(sf, NumberStyles.Float, inv, out double df) ? (object)df : null;
                        return Convert.ToDouble(v);
                    case TdsType.MoneyN:
                    case TdsType.DecimalN:
                    case TdsType.NumericN:
                        if (v is string sd) return decimal.TryParse(sd, NumberStyles.Float, inv, out decimal dd) ? (object)dd : null;
                        return Convert.ToDecimal(v);
                    case TdsType.DateTimN:
                        return ParseDate(v);
                    case TdsType.Guid:
                        if (v is byte[] gb && gb.Length == 16) return new Guid(gb);
                        return Guid.TryParse(Convert.ToString(v, inv), out Guid g) ? (object)g : null;
                    case TdsType.NVarChar:
                    case TdsType.NText:
                        if (v is double dn) return dn.ToString("R", inv);
                        if (v is byte[] bn) return Encoding.UTF8.GetString(bn);
                        return Convert.ToString(v, inv);
                    case TdsType.Image:
                    case TdsType.BigVarBin:
                        if (v is byte[]) return v;
                        return Encoding.UTF8.GetBytes(Convert.ToString(v, inv));
                }
            }
            catch (Exception)
            {
                return null;
            }
            return v;
        }

        /// <summary>The TDS type that goes back for an output parameter of the given SQL type name.</summary>
        public static TdsColumn ColumnForType(string sqlType, string name)
        {
            return ColumnFor(sqlType, name, new List<object[]>(), 0);
        }

        /// <summary>A value converted to a variable's declared type (as SQLite stores it).</summary>
        public static object ToDeclared(string type, object v)
        {
            if (v == null || v is DBNull || string.IsNullOrEmpty(type)) return v is DBNull ? null : v;
            var c = ColumnForType(type, "");
            object x = ForTds(c, v);
            if (x == null) return null;
            if (c.Type == TdsType.NVarChar || c.Type == TdsType.NText)
            {
                // A type with no length, such as plain varchar, is not cut here. SQL Server gives
                // a declared variable with no length a length of 1.
                var m = Regex.Match(type, @"\((\d+)\)");
                string s = (string)x;
                if (m.Success && s.Length > int.Parse(m.Groups[1].Value)) s = s.Substring(0, int.Parse(m.Groups[1].Value));
                return s;
            }
            return ToSqlite(x);
        }
    }
}
