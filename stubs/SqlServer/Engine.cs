// Stand-in for Microsoft SQL Server: runs T-SQL batches, stored procedures and transactions of one
// connection on SQLite, writing the answer (result sets, counts, return values) as TDS tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal class ProcParam
    {
        public string Name, Type;
        public List<Tok> Default;
        public bool Output;
    }

    internal class ProcDef
    {
        public string Name;
        public List<ProcParam> Params = new List<ProcParam>();
        public List<Stmt> Body;

        public static ProcDef Parse(List<Tok> t)
        {
            int i = 1;
            if (t[i].Is("OR")) i += 2;
            i++; // PROC
            var p = new ProcDef();
            if (t[i + 1].IsSym(".")) i += 2;
            p.Name = t[i++].Text;
            if (i < t.Count && t[i].IsSym(";")) i += 2;
            bool paren = i < t.Count && t[i].IsSym("(");
            int end = t.FindIndex(i, x => x.Is("AS"));
            if (paren) { end = TSql.Match(t, i); i++; }
            int depth = 0, asAt = end;
            if (!paren)
            {
                for (int k = i; k < t.Count; k++)
                {
                    if (t[k].IsSym("(")) depth++;
                    else if (t[k].IsSym(")")) depth--;
                    else if (depth == 0 && (t[k].Is("AS") && (k == i || !t[k - 1].Kind.Equals(TK.Var))) ) { asAt = k; break; }
                    else if (depth == 0 && t[k].Is("WITH")) { asAt = k; break; }
                }
                end = asAt;
            }
            foreach (var part in TSql.SplitCommas(t.GetRange(i, end - i)))
            {
                if (part.Count == 0 || part[0].Kind != TK.Var) continue;
                var pp = new ProcParam { Name = part[0].Text };
                int k = 1;
                if (k < part.Count && part[k].Is("AS")) k++;
                pp.Type = part[k++].Text;
                if (k < part.Count && part[k].IsSym("("))
                {
                    int c = TSql.Match(part, k);
                    pp.Type += "(" + string.Join("", part.GetRange(k + 1, c - k - 1).Select(x => x.Text)) + ")";
                    k = c + 1;
                }
                for (; k < part.Count; k++)
                {
                    if (part[k].IsSym("="))
                    {
                        int s = k + 1;
                        k = s;
                        while (k < part.Count && !part[k].Is("OUTPUT") && !part[k].Is("OUT") && !part[k].Is("READONLY")) k++;
                        pp.Default = part.GetRange(s, k - s);
                        k--;
                    }
                    else if (part[k].Is("OUTPUT") || part[k].Is("OUT")) pp.Output = true;
                }
                p.Params.Add(pp);
            }
            int bodyAt = paren ? end + 1 : end;
            while (bodyAt < t.Count && !t[bodyAt].Is("AS")) bodyAt++;
            var body = t.GetRange(bodyAt + 1, t.Count - bodyAt - 1);
            var parser = new Parser(body);
            p.Body = new List<Stmt>();
            Stmt st;
            while ((st = parser.Next()) != null) p.Body.Add(st);
            return p;
        }
    }

    internal class Var
    {
        public string Type;
        public object Value;
    }

    internal class Scope
    {
        public readonly Dictionary<string, Var> Vars = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        public bool InProc;
        public string ProcName;
    }

    internal class ReturnSignal : Exception { public object Value; }
    internal class LoopSignal : Exception { public bool Break; }

    internal class Engine : IDisposable
    {
        /// <summary>
        /// Procedure sources sit in static maps shared by every Engine in the process. They are
        /// filled once, from the __procs table of the first database file an Engine opens. SQL
        /// Server keeps procedures per database, so here the procedures stored in a later file are
        /// never loaded.
        /// </summary>
        private static readonly Dictionary<string, string> ProcSources = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, ProcDef> Procs = new Dictionary<string, ProcDef>(StringComparer.OrdinalIgnoreCase);
        private static readonly object ProcLock = new object();
        private static bool procsLoaded;

        public readonly SqliteConnection Db;
        public bool NoCount, FmtOnly;
        public long? Identity;
        public long RowCount;
        public int TranCount;
        public string LastEnd;
        public TdsWriter Out;
        private HashSet<string> textColumns;
        private readonly List<string> savepoints = new List<string>();

        public Engine(string file)
        {
            Db = new SqliteConnection("Data Source=" + file + ";Version=3;BinaryGUID=False;");
            Db.Open();
            Raw("PRAGMA busy_timeout=15000");
            lock (ProcLock)
            {
                if (!procsLoaded)
                {
                    procsLoaded = true;
                    Raw("PRAGMA journal_mode=WAL");
                    Raw("CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, source TEXT)");
                    using (var cmd = new SqliteCommand("SELECT name, source FROM __procs", Db))
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) ProcSources[r.GetString(0)] = r.GetString(1);
                }
            }
        }

        public void Dispose()
        {
            try { if (TranCount > 0) Raw("ROLLBACK"); } catch (Exception) { }
            Db.Dispose();
        }

        /// <summary>A connection reset ends its #temp tables, as SQL Server does.</summary>
        public void DropTempTables()
        {
            var names = new List<string>();
            using (var cmd = new SqliteCommand("SELECT name FROM sqlite_temp_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", Db))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) names.Add(r.GetString(0));
            foreach (var n in names) Raw("DROP TABLE temp.\"" + n.Replace("\"", "\"\"") + "\"");
            if (names.Count > 0) textColumns = null;
        }

        private void Raw(string sql)
        {
            using (var cmd = new SqliteCommand(sql, Db)) cmd.ExecuteNonQuery();
        }

        // ---- entry points ----

        /// <summary>Runs a batch's text. Errors surface as exceptions for the caller to report.</summary>
        public void RunBatch(string sql, Scope scope)
        {
            foreach (var s in Parser.Parse(sql)) Run(s, scope);
        }

        /// <summary>Runs a stored procedure by name; returns its return value, and fills outputs.</summary>
        public int CallProc(string name, List<KeyValuePair<string, object>> args, Dictionary<string, object> outputs, bool byPosition = false)
        {
            var p = FindProc(name);
            var scope = new Scope { InProc = true, ProcName = p.Name };
            for (int i = 0; i < p.Params.Count; i++)
            {
                var pp = p.Params[i];
                object value = null;
                bool found = false;
                // Named arguments that match no parameter and surplus positional arguments are
                // ignored here. SQL Server rejects them with errors 8145 and 8144.
                foreach (var a in args)
                    if (a.Key != null && a.Key.Equals(pp.Name, StringComparison.OrdinalIgnoreCase)) { value = a.Value; found = true; }
                if (!found && byPosition && i < args.Count && args[i].Key == null) { value = args[i].Value; found = true; }
                if (!found || value is DefaultMarker)
                {
                    if (pp.Default == null)
                        throw new SqlError(201, "Procedure or function '" + p.Name + "' expects parameter '" + pp.Name + "', which was not supplied.");
                    value = Scalar(pp.Default, new Scope());
                }
                scope.Vars[pp.Name] = new Var { Type = pp.Type, Value = Values.ToDeclared(pp.Type, value) };
            }
            bool noCount = NoCount;
            int ret = 0;
            try
            {
                foreach (var s in p.Body) Run(s, scope);
            }
            catch (ReturnSignal r)
            {
                ret = r.Value == null ? 0 : Convert.ToInt32(r.Value, CultureInfo.InvariantCulture);
            }
            finally
            {
                NoCount = noCount;
            }
            foreach (var pp in p.Params)
                if (pp.Output) outputs[pp.Name] = scope.Vars[pp.Name].Value;
            return ret;
        }

        public class DefaultMarker { }

        private ProcDef FindProc(string name)
        {
            if (name.StartsWith("dbo.", StringComparison.OrdinalIgnoreCase)) name = name.Substring(4);
            name = name.Trim('[', ']');
            lock (ProcLock)
            {
                ProcDef p;
                if (Procs.TryGetValue(name, out p)) return p;
                string src;
                if (!ProcSources.TryGetValue(name, out src)) throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
                p = ProcDef.Parse(TSql.Tokenize(src));
                Procs[name] = p;
                return p;
            }
        }

        // ---- statements ----

        private void Run(Stmt s, Scope sc)
        {
            switch (s)
            {
                case PlainStmt p: Plain(p.Toks, sc); break;
                case BlockStmt b: foreach (var x in b.Body) Run(x, sc); break;
                case IfStmt i:
                    if (Bool(i.Cond, sc)) Run(i.Then, sc);
                    else if (i.Else != null) Run(i.Else, sc);
                    break;
                case WhileStmt w:
                    while (Bool(w.Cond, sc))
                    {
                        try { Run(w.Body, sc); }
                        catch (LoopSignal l) { if (l.Break) break; }
                    }
                    break;
                case LoopStmt l: throw new LoopSignal { Break = l.Break };
                case DeclareStmt d:
                    // Declaring a name that already exists in the scope replaces its variable
                    // here, whereas SQL Server fails with error 134.
                    foreach (var v in d.Vars)
                        sc.Vars[v.Item1] = new Var { Type = v.Item2, Value = v.Item3 == null ? null : Values.ToDeclared(v.Item2, Scalar(v.Item3, sc)) };
                    break;
                case SetVarStmt sv:
                    {
                        var v = Lookup(sc, sv.Name);
                        var expr = sv.Expr;
                        if (sv.Op.Length == 2)
                        {
                            expr = new List<Tok> { new Tok(TK.Var, sv.Name), new Tok(TK.Sym, sv.Op.Substring(0, 1)), new Tok(TK.Sym, "(") };
                            expr.AddRange(sv.Expr);
                            expr.Add(new Tok(TK.Sym, ")"));
                        }
                        v.Value = Values.ToDeclared(v.Type, Scalar(expr, sc));
                        break;
                    }
                case SetOptionStmt so:
                    if (so.Toks.Count >= 2 && so.Toks[0].Is("NOCOUNT")) NoCount = so.Toks[1].Is("ON");
                    if (so.Toks.Count >= 2 && so.Toks[0].Is("FMTONLY")) FmtOnly = so.Toks[1].Is("ON");
                    break;
                case ReturnStmt r:
                    throw new ReturnSignal { Value = r.Expr.Count == 0 ? null : Scalar(r.Expr, sc) };
                case ExecStmt e: Exec(e.Toks, sc); break;
                case TranStmt t: Transaction(t.Kind, t.Name); break;
                case CreateProcStmt cp: CreateProc(cp.Toks); break;
            }
        }

        private Var Lookup(Scope sc, string name)
        {
            Var v;
            if (!sc.Vars.TryGetValue(name, out v)) throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".", 15);
            return v;
        }

        private object VarValue(Scope sc, string name)
        {
            Var v;
            return sc.Vars.TryGetValue(name, out v) ? v.Value : null;
        }

        public void Transaction(string kind, string name)
        {
            switch (kind)
            {
                case "BEGIN":
                    // BEGIN IMMEDIATE takes SQLite's write lock on the whole database file, unlike
                    // SQL Server's row and page locks. While one connection holds an open
                    // transaction, another connection's BEGIN waits up to the 15-second busy
                    // timeout and then raises a SQLite error.
                    if (TranCount == 0) Raw("BEGIN IMMEDIATE");
                    TranCount++;
                    break;
                case "COMMIT":
                    if (TranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    if (--TranCount == 0) { Raw("COMMIT"); savepoints.Clear(); LastEnd = kind; }
                    break;
                case "SAVE":
                    if (TranCount == 0) throw new SqlError(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
                    Raw("SAVEPOINT \"" + name.Replace("\"", "") + "\"");
                    savepoints.Add(name);
                    break;
                case "ROLLBACK":
                    if (TranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    // Here a name that is not a savepoint rolls back the whole transaction,
                    // whatever the name is. SQL Server does that only for the outermost
                    // transaction's name and raises error 6401 for any other.
                    if (name != null && savepoints.Contains(name))
                    {
                        Raw("ROLLBACK TO \"" + name.Replace("\"", "") + "\"");
                        break;
                    }
                    Raw("ROLLBACK");
                    LastEnd = kind;
                    savepoints.Clear();
                    TranCount = 0;
                    break;
            }
        }

        private void CreateProc(List<Tok> toks)
        {
            var def = ProcDef.Parse(toks);
            // A plain ALTER of a procedure that does not exist creates it here, whereas SQL
            // Server's ALTER PROCEDURE fails with error 208.
            bool alter = toks[0].Is("ALTER") || toks[1].Is("OR");
            var sql = TSql.Emit(toks);
            lock (ProcLock)
            {
                if (!alter && ProcSources.ContainsKey(def.Name))
                    throw new SqlError(2714, "There is already an object named '" + def.Name + "' in the database.");
                ProcSources[def.Name] = sql;
                Procs[def.Name] = def;
            }
            using (var cmd = new SqliteCommand("INSERT OR REPLACE INTO __procs(name, source) VALUES (@n, @s)", Db))
            {
                cmd.Parameters.AddWithValue("@n", def.Name);
                cmd.Parameters.AddWithValue("@s", sql);
                cmd.ExecuteNonQuery();
            }
        }

        private void Exec(List<Tok> t, Scope sc)
        {
            if (t.Count > 0 && t[0].IsSym("("))
            {
                var sql = Convert.ToString(Scalar(t.GetRange(1, TSql.Match(t, 0) - 1), sc), CultureInfo.InvariantCulture);
                RunBatch(sql, new Scope { InProc = sc.InProc, ProcName = sc.ProcName });
                return;
            }
            int i = 0;
            string retVar = null;
            if (t.Count > 1 && t[0].Kind == TK.Var && t[1].IsSym("=")) { retVar = t[0].Text; i = 2; }
            string name = t[i].Kind == TK.Var ? Convert.ToString(VarValue(sc, t[i].Text)) : t[i].Text;
            i++;
            while (i + 1 < t.Count && t[i].IsSym(".")) { name = t[i + 1].Text; i += 2; }
            var args = new List<KeyValuePair<string, object>>();
            var outVars = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var positional = new List<string>();
            if (i < t.Count)
            {
                foreach (var part in TSql.SplitCommas(t.GetRange(i, t.Count - i)))
                {
                    var a = part;
                    string pname = null;
                    if (a.Count > 2 && a[0].Kind == TK.Var && a[1].IsSym("=")) { pname = a[0].Text; a = a.GetRange(2, a.Count - 2); }
                    bool output = a.Count > 1 && (a[a.Count - 1].Is("OUTPUT") || a[a.Count - 1].Is("OUT"));
                    if (output) a = a.GetRange(0, a.Count - 1);
                    object value = a.Count == 1 && a[0].Is("DEFAULT") ? new DefaultMarker() : Scalar(a, sc);
                    if (output && a.Count == 1 && a[0].Kind == TK.Var) { if (pname != null) outVars[pname] = a[0].Text; else positional.Add(a[0].Text); }
                    else if (pname == null) positional.Add(null);
                    args.Add(new KeyValuePair<string, object>(pname, value));
                }
            }
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var inner = new Scope { InProc = true, ProcName = sc.ProcName };
                var decl = args.Count > 1 ? Convert.ToString(args[1].Value) : "";
                DeclareParams(inner, decl);
                for (int k = 2; k < args.Count; k++)
                {
                    string n = args[k].Key ?? (k - 2 < inner.Vars.Count ? inner.Vars.Keys.ElementAt(k - 2) : "@p" + k);
                    if (!inner.Vars.ContainsKey(n)) inner.Vars[n] = new Var();
                    inner.Vars[n].Value = Values.ToDeclared(inner.Vars[n].Type, args[k].Value);
                }
                RunBatch(Convert.ToString(args[0].Value), inner);
                foreach (var o in outVars) Lookup(sc, o.Value).Value = inner.Vars[o.Key].Value;
                return;
            }
            var p = FindProc(name);
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int ret = CallProc(name, args, outputs, true);
            // An argument marked OUTPUT whose parameter was not declared OUTPUT is silently left
            // unassigned here, for both named and positional arguments. SQL Server rejects such a
            // call with error 8162.
            foreach (var o in outVars) if (outputs.ContainsKey(o.Key)) Lookup(sc, o.Value).Value = outputs[o.Key];
            for (int k = 0; k < positional.Count && k < p.Params.Count; k++)
                if (positional[k] != null && outputs.ContainsKey(p.Params[k].Name)) Lookup(sc, positional[k]).Value = outputs[p.Params[k].Name];
            if (retVar != null) Lookup(sc, retVar).Value = (long)ret;
        }

        /// <summary>Declares the variables of an sp_executesql parameter list such as "@a int, @b nvarchar(50) output".</summary>
        public static void DeclareParams(Scope scope, string decl)
        {
            if (string.IsNullOrWhiteSpace(decl)) return;
            foreach (var part in TSql.SplitCommas(TSql.Tokenize(decl)))
            {
                if (part.Count < 2 || part[0].Kind != TK.Var) continue;
                int k = part[1].Is("AS") ? 2 : 1;
                string type = part[k].Text;
                if (k + 1 < part.Count && part[k + 1].IsSym("("))
                    type += "(" + string.Join("", part.GetRange(k + 2, TSql.Match(part, k + 1) - k - 2).Select(x => x.Text)) + ")";
                scope.Vars[part[0].Text] = new Var { Type = type };
            }
        }

        // ---- expressions ----

        private object Scalar(List<Tok> expr, Scope sc)
        {
            var toks = new List<Tok> { new Tok(TK.Word, "SELECT") };
            toks.AddRange(expr);
            object result = null;
            Query(toks, sc, (cols, rows) => { if (rows.Count > 0) result = rows[0][0]; });
            return result;
        }

        private bool Bool(List<Tok> cond, Scope sc)
        {
            var toks = TSql.Tokenize("SELECT CASE WHEN ( ) THEN 1 ELSE 0 END");
            toks.InsertRange(4, cond);
            object result = null;
            Query(toks, sc, (cols, rows) => { if (rows.Count > 0) result = rows[0][0]; });
            return Convert.ToInt64(result) == 1;
        }

        private ISet<string> TextColumns()
        {
            if (textColumns != null) return textColumns;
            var text = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var other = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var tables = new List<string>();
            using (var cmd = new SqliteCommand("SELECT name FROM sqlite_master WHERE type IN ('table','view')", Db))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) tables.Add(r.GetString(0));
            foreach (var tb in tables)
            {
                using (var cmd = new SqliteCommand("PRAGMA table_info(\"" + tb.Replace("\"", "\"\"") + "\")", Db))
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        string type = (r.IsDBNull(2) ? "" : r.GetString(2)).ToLowerInvariant();
                        (type.Contains("char") || type.Contains("text") || type == "sysname" ? text : other).Add(r.GetString(1));
                    }
            }
            text.ExceptWith(other);
            textColumns = text;
            return text;
        }

        /// <summary>Runs a statement and hands any rows (as stored) to onRows; returns the count of rows changed.</summary>
        private long Query(List<Tok> toks, Scope sc, Action<List<TdsColumn>, List<object[]>> onRows, HashSet<int> decimalCols = null)
        {
            var rewritten = Rewriter.Rewrite(toks, n => VarValue(sc, n), TextColumns());
            if (rewritten.Count == 0) return 0;
            string sql = TSql.Emit(rewritten);
            using (var cmd = new SqliteCommand(sql, Db))
            {
                foreach (var name in rewritten.Where(x => x.Kind == TK.Var).Select(x => x.Text).Distinct(StringComparer.Ordinal))
                {
                    object value;
                    if (name.Equals("@__identity", StringComparison.OrdinalIgnoreCase)) value = Identity;
                    else if (name.Equals("@__rowcount", StringComparison.OrdinalIgnoreCase)) value = RowCount;
                    else if (name.Equals("@__trancount", StringComparison.OrdinalIgnoreCase)) value = (long)TranCount;
                    else value = Lookup(sc, name).Value;
                    cmd.Parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
                }
                try
                {
                    using (var r = cmd.ExecuteReader())
                    {
                        if (r.FieldCount > 0)
                        {
                            var rows = new List<object[]>();
                            while (r.Read()) rows.Add(Values.ReadRow(r));
                            var cols = new List<TdsColumn>();
                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                // An expression without an alias has no name in SQL Server; SQLite names it by its text.
                                string name = Regex.IsMatch(r.GetName(i), @"[()@']|^[-\d]|\s[-+*/|%]") ? "" : r.GetName(i);
                                var c = Values.ColumnFor(r.GetDataTypeName(i), name, rows, i);
                                if (decimalCols != null && decimalCols.Contains(i)) { c.Type = TdsType.DecimalN; c.Precision = 38; c.Scale = 0; }
                                cols.Add(c);
                            }
                            onRows(cols, rows);
                            return rows.Count;
                        }
                        return r.RecordsAffected < 0 ? 0 : r.RecordsAffected;
                    }
                }
                catch (SqliteException e)
                {
                    throw Translate(e, sql);
                }
                catch (FormatException e)
                {
                    throw new SqlError(245, e.Message);
                }
            }
        }

        private static SqlError Translate(SqliteException e, string sql)
        {
            string m = e.Message;
            var nt = Regex.Match(m, @"no such table: (\S+)");
            if (nt.Success) return new SqlError(208, "Invalid object name '" + nt.Groups[1].Value + "'.");
            var nc = Regex.Match(m, @"no such column: (\S+)");
            if (nc.Success) return new SqlError(207, "Invalid column name '" + nc.Groups[1].Value + "'.");
            if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key. (" + m.Trim() + ")", 14);
            if (m.Contains("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into column. (" + m.Trim() + ")");
            if (m.Contains("already exists")) return new SqlError(2714, "There is already an object named in the database. (" + m.Trim() + ")");
            return new SqlError(102, "Incorrect syntax or statement not supported by the stand-in: " + m.Trim() + " [" + sql + "]", 15);
        }

        private void Done(Scope sc, ushort curCmd, long count, bool counted)
        {
            ushort status = TdsWriter.DoneMore;
            if (counted && !NoCount) status |= TdsWriter.DoneCount;
            Out.Done(sc.InProc ? (byte)0xFF : (byte)0xFD, status, curCmd, count);
        }

        private void Plain(List<Tok> toks, Scope sc)
        {
            var first = toks[0];
            if (first.Is("DROP") && toks.Count > 1 && (toks[1].Is("PROC") || toks[1].Is("PROCEDURE")))
            {
                var name = toks[toks.Count - 1].Text;
                lock (ProcLock)
                {
                    if (!ProcSources.Remove(name)) throw new SqlError(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.", 11);
                    Procs.Remove(name);
                }
                using (var cmd = new SqliteCommand("DELETE FROM __procs WHERE name = @n", Db))
                {
                    cmd.Parameters.AddWithValue("@n", name);
                    cmd.ExecuteNonQuery();
                }
                return;
            }
            if (first.Is("CREATE") && toks.Count > 1 && toks[1].Is("TRIGGER"))
            {
                CreateTrigger(toks, sc);
                return;
            }
            if (first.Is("CREATE") || first.Is("DROP") || first.Is("ALTER")) textColumns = null;
            List<string> assign = null;
            var decimalCols = new HashSet<int>();
            if (first.Is("SELECT")) toks = PrepareSelect(toks, out assign, decimalCols);
            bool isQuery = toks[0].Is("SELECT") || toks[0].Is("WITH");
            if (FmtOnly && !isQuery) return;
            if (FmtOnly) toks = TSql.Tokenize("SELECT * FROM (" + TSql.Emit(toks) + ") WHERE 0");
            long count = Query(toks, sc, (cols, rows) =>
            {
                if (assign != null)
                {
                    if (rows.Count == 0) return;
                    var last = rows[rows.Count - 1];
                    for (int i = 0; i < assign.Count; i++)
                    {
                        var v = Lookup(sc, assign[i]);
                        v.Value = Values.ToDeclared(v.Type, last[i]);
                    }
                    return;
                }
                Out.ColMetadata(cols);
                var values = new object[cols.Count];
                foreach (var row in rows)
                {
                    for (int i = 0; i < cols.Count; i++) values[i] = Values.ForTds(cols[i], row[i]);
                    Out.Row(cols, values);
                }
            }, decimalCols);
            RowCount = count;
            ushort cmdCode = 0xC1;
            bool counted = isQuery;
            if (first.Is("INSERT"))
            {
                cmdCode = 0xC3;
                counted = true;
                if (count > 0)
                {
                    // @@IDENTITY is NULL after an insert into a table without an identity column.
                    int at = toks[1].Is("INTO") ? 2 : 1;
                    if (at + 2 < toks.Count && toks[at + 1].IsSym(".")) at += 2;
                    var table = at < toks.Count ? toks[at].Text : "";
                    using (var cmd = new SqliteCommand("SELECT count(*) FROM sqlite_master WHERE name = @t AND sql LIKE '%AUTOINCREMENT%' "
                        + "UNION ALL SELECT count(*) FROM sqlite_temp_master WHERE name = @t AND sql LIKE '%AUTOINCREMENT%'", Db))
                    {
                        cmd.Parameters.AddWithValue("@t", table);
                        bool hasIdentity = false;
                        using (var r = cmd.ExecuteReader()) while (r.Read()) hasIdentity |= r.GetInt64(0) > 0;
                        cmd.CommandText = "SELECT last_insert_rowid()";
                        Identity = hasIdentity ? (long?)(long)cmd.ExecuteScalar() : null;
                    }
                }
            }
            else if (first.Is("DELETE") || first.Is("TRUNCATE")) { cmdCode = 0xC4; counted = true; }
            else if (first.Is("UPDATE")) { cmdCode = 0xC5; counted = true; }
            else if (!isQuery) cmdCode = 0;
            if (assign == null) Done(sc, cmdCode, count, counted);
        }

        /// <summary>CREATE TRIGGER name ON table AFTER|FOR INSERT, UPDATE, DELETE AS statements: one SQLite row trigger
        /// per event, in which inserted and deleted are the row's NEW and OLD values (or no rows). A leading
        /// IF condition RETURN becomes the trigger's WHEN NOT (condition); SET options (IDENTITY_INSERT, NOCOUNT) are
        /// left out, since SQLite takes explicit identity values as they are.</summary>
        private void CreateTrigger(List<Tok> t, Scope sc)
        {
            int on = t.FindIndex(x => x.Is("ON")), asAt = t.FindIndex(x => x.Is("AS"));
            string name = t[on - 1].Text, table = t[on + 1].Text;
            var cols = new List<string>();
            using (var cmd = new SqliteCommand("PRAGMA table_info(\"" + table.Replace("\"", "\"\"") + "\")", Db))
            using (var r = cmd.ExecuteReader())
                while (r.Read()) cols.Add("[" + r.GetString(1) + "]");
            var parser = new Parser(t.GetRange(asAt + 1, t.Count - asAt - 1));
            var body = new List<Stmt>();
            Stmt st;
            while ((st = parser.Next()) != null) body.Add(st);
            // Only the INSERT, UPDATE and DELETE words between the table name and AS are read. An
            // INSTEAD OF trigger is therefore made as an AFTER trigger, and the triggering
            // statement still runs, whereas SQL Server runs the trigger in place of the statement.
            foreach (var ev in t.GetRange(on + 2, asAt - on - 2).Where(x => x.Is("INSERT") || x.Is("UPDATE") || x.Is("DELETE")))
            {
                Func<List<Tok>, string> rows = toks =>
                {
                    var stmt = new List<Tok>();
                    foreach (var x in toks)
                    {
                        string row = x.Is("inserted") ? (ev.Is("DELETE") ? "" : "NEW.") : x.Is("deleted") ? (ev.Is("INSERT") ? "" : "OLD.") : null;
                        if (row == null) stmt.Add(x);
                        else stmt.AddRange(TSql.Tokenize("(SELECT " + string.Join(", ", cols.Select(c => (row == "" ? "NULL" : row + c) + " AS " + c))
                            + (row == "" ? " WHERE 0)" : ")")));
                    }
                    return TSql.Emit(Rewriter.Rewrite(stmt, n => VarValue(sc, n), TextColumns()));
                };
                var when = new List<string>();
                var stmts = new List<string>();
                foreach (var s in body)
                {
                    var guard = s as IfStmt;
                    if (guard != null && stmts.Count == 0 && guard.Then is ReturnStmt && guard.Else == null) when.Add("NOT (" + rows(guard.Cond) + ")");
                    else if (s is PlainStmt) stmts.Add(rows(((PlainStmt)s).Toks));
                    else if (!(s is SetOptionStmt)) throw new SqlError(8197, "The trigger '" + name + "' holds a statement that this server does not run in triggers.");
                }
                // Being FOR EACH ROW, the body runs once per changed row and not at all when no
                // row changes. SQL Server runs an AFTER trigger once per statement, with inserted
                // and deleted holding every affected row, and fires it even when no row is
                // affected.
                Raw("CREATE TRIGGER \"" + name + "_" + ev.Upper + "\" AFTER " + ev.Upper + " ON \"" + table + "\" FOR EACH ROW "
                    + (when.Count > 0 ? "WHEN " + string.Join(" AND ", when) + " " : "") + "BEGIN " + string.Join("; ", stmts) + "; END");
            }
        }

        /// <summary>Handles a SELECT's list: @v = expr (assignment), alias = expr, @@IDENTITY columns and SELECT ... INTO.</summary>
        private static List<Tok> PrepareSelect(List<Tok> t, out List<string> assign, HashSet<int> decimalCols)
        {
            assign = null;
            int i = 1;
            if (i < t.Count && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) i++;
            if (i < t.Count && t[i].Is("TOP"))
            {
                i += t[i + 1].IsSym("(") ? TSql.Match(t, i + 1) - i + 1 : 2;
            }
            int start = i, depth = 0, end = t.Count;
            for (int k = i; k < t.Count; k++)
            {
                if (t[k].IsSym("(")) depth++;
                else if (t[k].IsSym(")")) depth--;
                else if (depth == 0 && (t[k].Is("FROM") || t[k].Is("INTO") || t[k].Is("WHERE") || t[k].Is("GROUP") || t[k].Is("ORDER")
                    || t[k].Is("UNION") || t[k].Is("HAVING") || t[k].Is("EXCEPT") || t[k].Is("INTERSECT"))) { end = k; break; }
            }
            var items = TSql.SplitCommas(t.GetRange(start, end - start));
            var list = new List<Tok>();
            bool star = false;
            for (int n = 0; n < items.Count; n++)
            {
                var it = items[n];
                if (n > 0) list.Add(new Tok(TK.Sym, ","));
                if (it.Count > 2 && it[0].Kind == TK.Var && it[1].IsSym("="))
                {
                    if (assign == null) assign = new List<string>();
                    assign.Add(it[0].Text);
                    list.AddRange(it.GetRange(2, it.Count - 2));
                    continue;
                }
                if (it.Count > 2 && (it[0].IsName || it[0].Kind == TK.Str) && it[1].IsSym("="))
                {
                    list.AddRange(it.GetRange(2, it.Count - 2));
                    list.Add(new Tok(TK.Word, "AS"));
                    list.Add(new Tok(TK.Ident, it[0].Text));
                    continue;
                }
                if (it.Any(x => x.IsSym("*"))) star = true;
                if (!star && it.Count > 0 && (it[0].Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) || it[0].Is("SCOPE_IDENTITY")))
                    decimalCols.Add(n);
                list.AddRange(it);
            }
            var r = t.GetRange(0, start);
            r.AddRange(list);
            if (end < t.Count && t[end].Is("INTO"))
            {
                var name = t[end + 1];
                var rest = t.GetRange(end + 2, t.Count - end - 2);
                var create = TSql.Tokenize(name.Text.StartsWith("#") ? "CREATE TEMP TABLE" : "CREATE TABLE");
                create.Add(name);
                create.Add(new Tok(TK.Word, "AS"));
                create.AddRange(r);
                create.AddRange(rest);
                return create;
            }
            r.AddRange(t.GetRange(end, t.Count - end));
            return r;
        }
    }
}
