// Stand-in for Microsoft SQL Server: turns the T-SQL that the project uses into SQLite's dialect
// (TOP, @@IDENTITY, CONVERT/CAST, datediff and the other functions, [names], + on strings, CONTAINSTABLE, DDL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal static class Rewriter
    {
        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "substring", "substr", "replace", "ltrim", "rtrim", "upper", "lower", "__left", "__right", "char", "nchar",
            "space", "replicate", "stuff", "newid", "getdate", "dateadd"
        };

        private static readonly HashSet<string> TextTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "char", "nchar", "varchar", "nvarchar", "text", "ntext", "sysname", "uniqueidentifier", "xml"
        };

        /// <summary>Rewrites one statement. vars gives the current value of a variable (for + on strings).</summary>
        public static List<Tok> Rewrite(List<Tok> src, Func<string, object> vars, ISet<string> textColumns)
        {
            var t = new List<Tok>(src);
            if (t.Count == 0) return t;
            if (t[0].Is("CREATE") || t[0].Is("ALTER"))
            {
                var ddl = Ddl(t, vars, textColumns);
                if (ddl != null) return ddl;
            }
            // dbo. prefixes
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if ((t[i].Is("dbo") || (t[i].Kind == TK.Ident && t[i].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase))) && t[i + 1].IsSym("."))
                {
                    t.RemoveRange(i, 2);
                    i--;
                }
            }
            if (t[0].Is("INSERT") && t.Count > 1 && !t[1].Is("INTO")) t.Insert(1, W("INTO"));
            if (t[0].Is("DELETE") && t.Count > 1 && !t[1].Is("FROM")) t.Insert(1, W("FROM"));
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                var next = i + 1 < t.Count ? t[i + 1] : null;
                bool call = next != null && next.IsSym("(");
                if (x.Kind == TK.Var)
                {
                    switch (x.Text.ToUpperInvariant())
                    {
                        case "@@IDENTITY": t[i] = new Tok(TK.Var, "@__identity"); break;
                        case "@@ROWCOUNT": t[i] = new Tok(TK.Var, "@__rowcount"); break;
                        case "@@TRANCOUNT": t[i] = new Tok(TK.Var, "@__trancount"); break;
                    }
                    continue;
                }
                if (x.Kind == TK.Str)
                {
                    // Every string literal that reads as a date is rewritten, even one that is
                    // used only as text. SQL Server keeps such a literal exactly as written.
                    t[i] = new Tok(TK.Str, NormalizeDate(x.Text));
                    continue;
                }
                if (x.Kind != TK.Word) continue;
                switch (x.Upper)
                {
                    case "ISNULL":
                        if (call) t[i] = W("ifnull");
                        break;
                    case "SCOPE_IDENTITY":
                        if (call)
                        {
                            int close = TSql.Match(t, i + 1);
                            t.RemoveRange(i, close - i + 1);
                            t.Insert(i, new Tok(TK.Var, "@__identity"));
                        }
                        break;
                    case "DATEDIFF":
                        if (call && i + 2 < t.Count && t[i + 2].IsName) t[i + 2] = new Tok(TK.Str, t[i + 2].Text.ToLowerInvariant());
                        break;
                    case "CONVERT":
                        if (call)
                        {
                            int k = i + 2;
                            string type = TypeName(t, ref k);
                            t.RemoveRange(i, k - i);
                            t.InsertRange(i, new[] { W("__convert"), S("("), new Tok(TK.Str, type), S(",") });
                        }
                        break;
                    case "CAST":
                        if (call)
                        {
                            int close = TSql.Match(t, i + 1);
                            int depth = 0, asAt = -1;
                            for (int k = i + 1; k < close; k++)
                            {
                                if (t[k].IsSym("(")) depth++;
                                else if (t[k].IsSym(")")) depth--;
                                else if (depth == 1 && t[k].Is("AS")) asAt = k;
                            }
                            if (asAt < 0) break;
                            int kk = asAt + 1;
                            string type = TypeName(t, ref kk);
                            t.RemoveRange(asAt, close - asAt);
                            t.RemoveRange(i, 2);
                            t.InsertRange(i, new[] { W("__convert"), S("("), new Tok(TK.Str, type), S(",") });
                        }
                        break;
                    case "COLLATE":
                        // a binary or case-sensitive collation compares as SQLite's BINARY, any other as NOCASE
                        if (next != null) t[i + 1] = W(Regex.IsMatch(next.Text, "_BIN|_CS_", RegexOptions.IgnoreCase) ? "BINARY" : "NOCASE");
                        break;
                    case "CONTAINSTABLE":
                        if (call)
                        {
                            int close = TSql.Match(t, i + 1);
                            var args = TSql.SplitCommas(t.GetRange(i + 2, close - i - 2));
                            t.RemoveRange(i, close - i + 1);
                            t.InsertRange(i, ContainsTable(args));
                        }
                        break;
                }
            }
            Concat(t, vars, textColumns);
            ForXmlPath(t);
            Top(t);
            return t;
        }

        private static Tok W(string s) { return new Tok(TK.Word, s); }
        private static Tok S(string s) { return new Tok(TK.Sym, s); }

        /// <summary>Reads a T-SQL type name (e.g. varchar(10), decimal(18,2)) at k and moves past it and one comma.</summary>
        private static string TypeName(List<Tok> t, ref int k)
        {
            string type = t[k++].Text;
            if (k < t.Count && t[k].IsSym("("))
            {
                int close = TSql.Match(t, k);
                type += "(" + string.Join(",", t.GetRange(k + 1, close - k - 1).Where(x => !x.IsSym(",")).Select(x => x.Text)) + ")";
                k = close + 1;
            }
            if (k < t.Count && t[k].IsSym(",")) k++;
            return type.ToLowerInvariant();
        }

        /// <summary>
        /// CONTAINSTABLE(table, (col, ...), 'ISABOUT ("term" weight(w), ...)') becomes a subquery of the rows whose
        /// columns contain a term, with [KEY] (the table's ID) and RANK (the weights of the terms found, 0 to 1000).
        /// </summary>
        private static List<Tok> ContainsTable(List<List<Tok>> args)
        {
            string table = args[0][args[0].Count - 1].Text;
            var cols = args[1].Where(x => x.IsName).Select(x => new Tok(TK.Ident, x.Text).ToString()).ToList();
            var terms = Regex.Matches(args[2][0].Text, @"""([^""]*)""(?:\s*weight\s*\(\s*([\d.,]+)\s*\))?", RegexOptions.IgnoreCase).Cast<Match>()
                .Select(m => Tuple.Create(m.Groups[1].Value.Trim(), m.Groups[2].Success ? double.Parse(m.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture) : 1.0))
                .Where(x => x.Item1.Length > 0).ToList();
            var found = terms.Select(x => "(" + string.Join(" OR ", cols.Select(c => c + " LIKE " + new Tok(TK.Str, "%" + x.Item1 + "%"))) + ")").ToList();
            string rank = terms.Count == 0 ? "0" : string.Join(" + ", terms.Select((x, k) => "CASE WHEN " + found[k] + " THEN " + (x.Item2 * 1000).ToString(CultureInfo.InvariantCulture) + " ELSE 0 END"));
            string sql = "(SELECT ID AS [KEY], CAST(" + rank + " AS int) AS RANK FROM " + new Tok(TK.Ident, table) + " WHERE " + (terms.Count == 0 ? "0" : string.Join(" OR ", found)) + ")";
            return TSql.Tokenize(sql);
        }

        /// <summary>+ between strings becomes ||.</summary>
        private static void Concat(List<Tok> t, Func<string, object> vars, ISet<string> textColumns)
        {
            for (int i = 1; i + 1 < t.Count; i++)
            {
                if (!t[i].IsSym("+")) continue;
                // One side that looks like a string is enough to make this a concatenation. So '1'
                // + 2 gives '12' here, while SQL Server converts '1' to int and gives 3.
                if (IsStringEnd(t, i - 1, vars, textColumns) || IsStringStart(t, i + 1, vars, textColumns)) t[i] = S("||");
            }
        }

        private static bool IsStringToken(Tok x, Func<string, object> vars, ISet<string> textColumns)
        {
            if (x.Kind == TK.Str) return true;
            if (x.Kind == TK.Var) return vars != null && vars(x.Text) is string;
            if (x.IsName) return textColumns != null && textColumns.Contains(x.Text);
            return false;
        }

        private static bool IsStringEnd(List<Tok> t, int i, Func<string, object> vars, ISet<string> textColumns)
        {
            if (t[i].IsSym(")"))
            {
                int depth = 0;
                for (int k = i; k >= 0; k--)
                {
                    if (t[k].IsSym(")")) depth++;
                    else if (t[k].IsSym("(") && --depth == 0)
                    {
                        if (k == 0) return false;
                        var f = t[k - 1];
                        if (f.Is("__convert") && k + 1 < t.Count && t[k + 1].Kind == TK.Str) return TextTypes.Contains(Regex.Replace(t[k + 1].Text, @"\(.*", ""));
                        if (f.Is("ifnull") || f.Is("coalesce")) return k + 1 < i && IsStringToken(t[k + 1], vars, textColumns);
                        return f.Kind == TK.Word && StringFunctions.Contains(f.Text);
                    }
                }
                return false;
            }
            return IsStringToken(t[i], vars, textColumns);
        }

        private static bool IsStringStart(List<Tok> t, int i, Func<string, object> vars, ISet<string> textColumns)
        {
            var x = t[i];
            if (x.IsName && i + 1 < t.Count && t[i + 1].IsSym("."))
                return i + 2 < t.Count && IsStringToken(t[i + 2], vars, textColumns);
            if (x.Kind == TK.Word && i + 1 < t.Count && t[i + 1].IsSym("("))
            {
                if (x.Is("__convert") && i + 2 < t.Count && t[i + 2].Kind == TK.Str) return TextTypes.Contains(Regex.Replace(t[i + 2].Text, @"\(.*", ""));
                return StringFunctions.Contains(x.Text);
            }
            return IsStringToken(x, vars, textColumns);
        }

        /// <summary>(SELECT ',' + x FROM ... FOR XML PATH('')) joins the values: it becomes group_concat(',' || x, '').</summary>
        private static void ForXmlPath(List<Tok> t)
        {
            // FOR XML PATH('') in SQL Server escapes characters such as & and < in the joined
            // text. group_concat joins the values unchanged.
            for (int i = 0; i + 4 < t.Count; i++)
            {
                if (!(t[i].Is("FOR") && t[i + 1].Is("XML") && t[i + 2].Is("PATH") && t[i + 3].IsSym("("))) continue;
                int close = TSql.Match(t, i + 3);
                t.RemoveRange(i, close - i + 1);
                int depth = 0, from = -1, select = -1;
                for (int k = i - 1; k >= 0; k--)
                {
                    if (t[k].IsSym(")")) depth++;
                    else if (t[k].IsSym("(")) { if (--depth < 0) break; }
                    else if (depth == 0 && t[k].Is("FROM")) from = k;
                    else if (depth == 0 && t[k].Is("SELECT")) { select = k; break; }
                }
                if (select < 0 || from < 0) continue;
                t.Insert(from, S(")"));
                t.InsertRange(from, new[] { S(","), new Tok(TK.Str, "") });
                t.InsertRange(select + 1, new[] { W("group_concat"), S("(") });
            }
        }

        /// <summary>SELECT [DISTINCT] TOP n ... becomes SELECT [DISTINCT] ... LIMIT n at the end of that query.</summary>
        private static void Top(List<Tok> t)
        {
            for (int s = t.Count - 1; s >= 0; s--)
            {
                if (!t[s].Is("SELECT")) continue;
                int i = s + 1;
                if (i < t.Count && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) i++;
                if (i >= t.Count || !t[i].Is("TOP")) continue;
                int start = i;
                List<Tok> count;
                if (i + 1 < t.Count && t[i + 1].IsSym("("))
                {
                    int close = TSql.Match(t, i + 1);
                    count = t.GetRange(i + 1, close - i);
                    i = close + 1;
                }
                else
                {
                    count = new List<Tok> { t[i + 1] };
                    i += 2;
                }
                t.RemoveRange(start, i - start);
                int depth = 0, end = t.Count;
                bool compound = false;
                for (int k = s + 1; k < t.Count; k++)
                {
                    if (t[k].IsSym("(")) depth++;
                    else if (t[k].IsSym(")") && --depth < 0) { end = k; break; }
                    else if (depth == 0 && (t[k].Is("UNION") || t[k].Is("EXCEPT") || t[k].Is("INTERSECT"))) { end = k; compound = true; break; }
                }
                var limit = new List<Tok> { W("LIMIT") };
                limit.AddRange(count);
                if (compound)
                {
                    limit.Add(S(")"));
                    t.InsertRange(end, limit);
                    t.InsertRange(s, new[] { W("SELECT"), S("*"), W("FROM"), S("(") });
                }
                else t.InsertRange(end, limit);
            }
        }

        private static readonly Regex UsDate = new Regex(@"^(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2})(?:\.(\d{1,7}))?)?\s*([AP]M)?)?$", RegexOptions.IgnoreCase);
        private static readonly Regex YmdDate = new Regex(@"^(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[\sT]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*([AP]M)?)?$", RegexOptions.IgnoreCase);

        /// <summary>A date literal in another form becomes yyyy-MM-dd[ HH:mm:ss.fff], the form dates are stored in.</summary>
        public static string NormalizeDate(string s)
        {
            if (s.Length < 8 || s.Length > 30 || !char.IsDigit(s[0])) return s;
            int y, mo, d;
            Match m = YmdDate.Match(s);
            if (m.Success)
            {
                y = int.Parse(m.Groups[1].Value); mo = int.Parse(m.Groups[2].Value); d = int.Parse(m.Groups[3].Value);
            }
            else
            {
                m = UsDate.Match(s);
                if (!m.Success) return s;
                y = int.Parse(m.Groups[3].Value); mo = int.Parse(m.Groups[1].Value); d = int.Parse(m.Groups[2].Value);
            }
            // A slash date is always read month first here, whatever SET DATEFORMAT is in effect
            // on a server. For example, 03/04/2020 becomes 2020-03-04.
            if (mo < 1 || mo > 12 || d < 1 || d > DateTime.DaysInMonth(y, mo)) return s;
            if (!m.Groups[4].Success)
                return new DateTime(y, mo, d).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            int h = int.Parse(m.Groups[4].Value), mi = int.Parse(m.Groups[5].Value);
            int sec = m.Groups[6].Success ? int.Parse(m.Groups[6].Value) : 0;
            double frac = m.Groups[7].Success ? double.Parse("0." + m.Groups[7].Value, CultureInfo.InvariantCulture) : 0;
            if (m.Groups[8].Success)
            {
                bool pm = m.Groups[8].Value.ToUpperInvariant() == "PM";
                if (h == 12) h = pm ? 12 : 0;
                else if (pm) h += 12;
            }
            if (h > 23 || mi > 59 || sec > 59) return s;
            return new DateTime(y, mo, d, h, mi, sec).AddMilliseconds(Math.Round(frac * 1000)).ToString(Values.DateFormat, CultureInfo.InvariantCulture);
        }

        // ---- DDL ----

        private static List<Tok> Ddl(List<Tok> t, Func<string, object> vars, ISet<string> textColumns)
        {
            int i = 1;
            bool unique = false;
            if (t.Count > i && t[i].Is("UNIQUE")) { unique = true; i++; }
            if (t.Count > i && (t[i].Is("CLUSTERED") || t[i].Is("NONCLUSTERED"))) i++;
            if (t.Count <= i) return null;
            if (t[0].Is("CREATE") && t[i].Is("TABLE")) return CreateTable(t, i + 1, vars, textColumns);
            if (t[0].Is("CREATE") && t[i].Is("INDEX"))
            {
                int open = t.FindIndex(i, x => x.IsSym("("));
                int close = TSql.Match(t, open);
                var r = new List<Tok> { W("CREATE") };
                if (unique) r.Add(W("UNIQUE"));
                r.Add(W("INDEX"));
                // Only the tokens up to the column list's closing parenthesis are kept. Any
                // INCLUDE columns or filter WHERE clause that follows is dropped, so the index is
                // neither covering nor filtered.
                r.AddRange(t.GetRange(i + 1, close - i).Where(x => !(x.Is("dbo") || (x.Kind == TK.Ident && x.Text == "dbo"))).ToList());
                for (int k = r.Count - 1; k > 0; k--) if (r[k].IsSym(".") && r[k - 1].Is("ON")) r.RemoveAt(k);
                return r;
            }
            if (t[0].Is("CREATE") && (t[i].Is("VIEW")))
            {
                int asAt = t.FindIndex(i, x => x.Is("AS"));
                var head = t.GetRange(0, asAt + 1).Where(x => !(x.Is("dbo") || (x.Kind == TK.Ident && x.Text == "dbo"))).ToList();
                for (int k = head.Count - 1; k > 0; k--) if (head[k].IsSym(".") && head[k - 1].Is("VIEW")) head.RemoveAt(k);
                head.AddRange(Rewrite(t.GetRange(asAt + 1, t.Count - asAt - 1), vars, textColumns));
                return head;
            }
            if (t[0].Is("ALTER") && t[i].Is("TABLE"))
            {
                int k = i + 1;
                var name = t[k].IsName && k + 2 < t.Count && t[k + 1].IsSym(".") ? t[k + 2] : t[k];
                k = t.IndexOf(name) + 1;
                if (k < t.Count && t[k].Is("ADD") && k + 1 < t.Count && !t[k + 1].Is("CONSTRAINT") && !t[k + 1].Is("PRIMARY") && !t[k + 1].Is("FOREIGN") && !t[k + 1].Is("UNIQUE") && !t[k + 1].Is("CHECK") && !t[k + 1].Is("DEFAULT"))
                {
                    var r = new List<Tok> { W("ALTER"), W("TABLE"), name, W("ADD"), W("COLUMN") };
                    r.AddRange(ColumnDef(t.GetRange(k + 1, t.Count - k - 1), vars, textColumns, out bool _));
                    return r;
                }
                // Any ALTER TABLE other than adding a plain column becomes an empty statement.
                // This includes ADD CONSTRAINT, ALTER COLUMN and DROP, none of which has any
                // effect here.
                return new List<Tok>();
            }
            return null;
        }

        private static List<Tok> CreateTable(List<Tok> t, int i, Func<string, object> vars, ISet<string> textColumns)
        {
            var r = new List<Tok> { W("CREATE") };
            int open = t.FindIndex(i, x => x.IsSym("("));
            var name = t.GetRange(i, open - i);
            if (name.Count >= 3 && name[name.Count - 2].IsSym(".")) name = name.GetRange(name.Count - 1, 1);
            if (name[0].Text.StartsWith("#")) r.Add(W("TEMP"));
            r.Add(W("TABLE"));
            r.AddRange(name);
            r.Add(S("("));
            int close = TSql.Match(t, open);
            var defs = TSql.SplitCommas(t.GetRange(open + 1, close - open - 1));
            string identity = null;
            var outDefs = new List<List<Tok>>();
            foreach (var d in defs)
            {
                if (d.Count == 0) continue;
                var def = d;
                if (def[0].Is("CONSTRAINT")) def = def.GetRange(2, def.Count - 2);
                if (def[0].Is("PRIMARY") || def[0].Is("UNIQUE"))
                {
                    int o = def.FindIndex(x => x.IsSym("("));
                    var cols = TSql.SplitCommas(def.GetRange(o + 1, TSql.Match(def, o) - o - 1));
                    if (def[0].Is("PRIMARY") && cols.Count == 1 && identity != null && cols[0][0].Text.Equals(identity, StringComparison.OrdinalIgnoreCase)) continue;
                    var c = new List<Tok>();
                    c.AddRange(def[0].Is("PRIMARY") ? new[] { W("PRIMARY"), W("KEY") } : new[] { W("UNIQUE") });
                    c.Add(S("("));
                    c.AddRange(TSql.Tokenize(string.Join(",", cols.Select(x => x[0].ToString()))));
                    c.Add(S(")"));
                    outDefs.Add(c);
                    continue;
                }
                // Foreign keys and CHECK constraints are dropped, so unlike SQL Server the table
                // does not enforce them.
                if (def[0].Is("FOREIGN") || def[0].Is("CHECK") || def[0].Is("INDEX")) continue;
                outDefs.Add(ColumnDef(d, vars, textColumns, out bool isIdentity));
                if (isIdentity) identity = d[0].Text;
            }
            for (int k = 0; k < outDefs.Count; k++)
            {
                if (k > 0) r.Add(S(","));
                r.AddRange(outDefs[k]);
            }
            r.Add(S(")"));
            return r;
        }

        private static List<Tok> ColumnDef(List<Tok> d, Func<string, object> vars, ISet<string> textColumns, out bool isIdentity)
        {
            isIdentity = false;
            var r = new List<Tok> { d[0] };
            int k = 1;
            if (k < d.Count && d[k].Is("AS")) // computed column: not supported, kept as plain text
            {
                r.Add(W("nvarchar"));
                return r;
            }
            string type = d[k].Text.ToLowerInvariant();
            k++;
            if (k < d.Count && d[k].IsSym("("))
            {
                int c = TSql.Match(d, k);
                var args = d.GetRange(k + 1, c - k - 1);
                if (args.Count == 1 && args[0].Is("max")) type = type.Contains("bin") ? "image" : "ntext";
                else type += "(" + string.Join(",", args.Where(x => !x.IsSym(",")).Select(x => x.Text)) + ")";
                k = c + 1;
            }
            var rest = new List<Tok>();
            bool primary = false, notNull = false, uniq = false;
            List<Tok> def = null;
            while (k < d.Count)
            {
                var x = d[k];
                if (x.Is("IDENTITY"))
                {
                    isIdentity = true;
                    k++;
                    // The IDENTITY seed and increment are skipped. The column becomes an
                    // AUTOINCREMENT key that starts at 1 and steps by 1.
                    if (k < d.Count && d[k].IsSym("(")) k = TSql.Match(d, k) + 1;
                }
                else if (x.Is("NOT") && k + 1 < d.Count && d[k + 1].Is("NULL")) { notNull = true; k += 2; }
                else if (x.Is("NOT") && k + 1 < d.Count && d[k + 1].Is("FOR")) k += 3; // NOT FOR REPLICATION
                else if (x.Is("PRIMARY")) { primary = true; k += 2; }
                else if (x.Is("UNIQUE")) { uniq = true; k++; }
                else if (x.Is("CONSTRAINT")) k += 2;
                else if (x.Is("DEFAULT"))
                {
                    k++;
                    int s = k;
                    if (k < d.Count && d[k].IsSym("(")) k = TSql.Match(d, k) + 1;
                    else
                    {
                        if (k < d.Count && d[k].IsSym("-")) k++;
                        k++;
                        if (k < d.Count && d[k].IsSym("(")) k = TSql.Match(d, k) + 1;
                    }
                    def = d.GetRange(s, k - s);
                }
                else if (x.Is("COLLATE")) k += 2;
                else if (x.Is("REFERENCES"))
                {
                    k += 2;
                    if (k < d.Count && d[k].IsSym(".")) k += 2;
                    if (k < d.Count && d[k].IsSym("(")) k = TSql.Match(d, k) + 1;
                }
                else k++;
            }
            if (isIdentity)
            {
                r.AddRange(new[] { W("INTEGER"), W("PRIMARY"), W("KEY"), W("AUTOINCREMENT") });
                return r;
            }
            r.AddRange(TSql.Tokenize(type));
            if (notNull) r.AddRange(new[] { W("NOT"), W("NULL") });
            if (primary) r.AddRange(new[] { W("PRIMARY"), W("KEY") });
            if (uniq) r.Add(W("UNIQUE"));
            if (def != null)
            {
                r.Add(W("DEFAULT"));
                r.Add(S("("));
                r.AddRange(Rewrite(def, vars, textColumns));
                r.Add(S(")"));
            }
            // Every text column gets NOCASE, which folds only ASCII letters. A case-insensitive
            // SQL Server collation also treats accented capitals such as É and é as equal.
            if (TextTypes.Contains(Regex.Replace(type, @"\(.*", ""))) r.AddRange(new[] { W("COLLATE"), W("NOCASE") });
            return r;
        }
    }
}
