// Stand-in for Microsoft SQL Server: reads the T-SQL that the project sends (tokens, statements,
// control flow) and rewrites the parts that SQLite lacks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal enum TK { Word, Var, Str, Num, Sym, Ident, Blob }

    internal class Tok
    {
        public TK Kind;
        public string Text;

        public Tok(TK kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public bool Is(string word)
        {
            return Kind == TK.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSym(string s)
        {
            return Kind == TK.Sym && Text == s;
        }

        public bool IsName { get { return Kind == TK.Word || Kind == TK.Ident; } }
        public string Upper { get { return Kind == TK.Word ? Text.ToUpperInvariant() : ""; } }

        public override string ToString()
        {
            switch (Kind)
            {
                case TK.Str: return "'" + Text.Replace("'", "''") + "'";
                case TK.Ident: return "\"" + Text.Replace("\"", "\"\"") + "\"";
                case TK.Blob: return "x'" + Text + "'";
                default: return Text;
            }
        }
    }

    internal static class TSql
    {
        public static List<Tok> Tokenize(string sql)
        {
            var list = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (sql[i] == '/' && i + 1 < n && sql[i + 1] == '*') { depth++; i += 2; }
                        else if (sql[i] == '*' && i + 1 < n && sql[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (i < n && depth > 0);
                    continue;
                }
                if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'') { i++; c = '\''; }
                // Double-quoted text always becomes an identifier here, as if QUOTED_IDENTIFIER
                // were always ON; SQL Server reads it as a string literal when that option is OFF.
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == close)
                        {
                            if (i + 1 < n && sql[i + 1] == close) { sb.Append(close); i += 2; continue; }
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    if (i >= n) throw new SqlError(105, "Unclosed quotation mark after the character string '" + sb + "'.");
                    i++;
                    list.Add(new Tok(c == '\'' ? TK.Str : TK.Ident, sb.ToString()));
                    continue;
                }
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    int s = i + 2;
                    i = s;
                    while (i < n && Uri.IsHexDigit(sql[i])) i++;
                    string hex = sql.Substring(s, i - s);
                    list.Add(new Tok(TK.Blob, hex.Length % 2 == 1 ? "0" + hex : hex));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    int s = i;
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '+' || sql[i + 1] == '-') && i + 2 < n && char.IsDigit(sql[i + 2]))))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(sql[i])) i++;
                    }
                    list.Add(new Tok(TK.Num, sql.Substring(s, i - s)));
                    continue;
                }
                if (c == '@' || c == '#' || c == '_' || char.IsLetter(c))
                {
                    int s = i;
                    i++;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    string w = sql.Substring(s, i - s);
                    if (c == '#') list.Add(new Tok(TK.Ident, w));
                    else list.Add(new Tok(c == '@' ? TK.Var : TK.Word, w));
                    continue;
                }
                if (i + 1 < n)
                {
                    string two = sql.Substring(i, 2);
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "||"
                        || two == "+=" || two == "-=" || two == "*=" || two == "/=")
                    {
                        list.Add(new Tok(TK.Sym, two == "!<" ? ">=" : two == "!>" ? "<=" : two));
                        i += 2;
                        continue;
                    }
                }
                list.Add(new Tok(TK.Sym, c.ToString()));
                i++;
            }
            return list;
        }

        public static string Emit(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder();
            foreach (var t in toks)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(t.ToString());
            }
            return sb.ToString();
        }

        /// <summary>Splits a script on lines that hold only GO.</summary>
        public static List<string> SplitGo(string script)
        {
            var batches = new List<string>();
            var sb = new StringBuilder();
            foreach (var line in script.Replace("\r", "").Split('\n'))
            {
                // Only a bare GO line separates batches; a GO followed by a repeat count, which
                // sqlcmd accepts, does not match this pattern and is kept inside the batch text.
                if (Regex.IsMatch(line, @"^\s*GO\s*;?\s*$", RegexOptions.IgnoreCase))
                {
                    batches.Add(sb.ToString());
                    sb.Clear();
                }
                else sb.Append(line).Append('\n');
            }
            batches.Add(sb.ToString());
            return batches.Where(b => b.Trim().Length > 0).ToList();
        }

        public static int Match(List<Tok> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")") && --depth == 0) return i;
            }
            // An unclosed parenthesis yields the index of the last token in this stub, unlike SQL
            // Server, which rejects the batch with a syntax error.
            return t.Count - 1;
        }

        /// <summary>Splits tokens on commas outside parentheses.</summary>
        public static List<List<Tok>> SplitCommas(List<Tok> t)
        {
            var parts = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            foreach (var x in t)
            {
                if (x.IsSym("(")) depth++;
                if (x.IsSym(")")) depth--;
                if (depth == 0 && x.IsSym(","))
                {
                    parts.Add(cur);
                    cur = new List<Tok>();
                    continue;
                }
                cur.Add(x);
            }
            parts.Add(cur);
            return parts;
        }
    }

    internal class SqlError : Exception
    {
        public int Number;
        public byte Class;

        public SqlError(int number, string message, byte cls = 16) : base(message)
        {
            Number = number;
            Class = cls;
        }
    }

    // ---- statements ----

    internal abstract class Stmt { }
    internal class PlainStmt : Stmt { public List<Tok> Toks; }
    internal class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }
    internal class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
    internal class WhileStmt : Stmt { public List<Tok> Cond; public Stmt Body; }
    internal class DeclareStmt : Stmt { public List<Tuple<string, string, List<Tok>>> Vars = new List<Tuple<string, string, List<Tok>>>(); }
    internal class SetVarStmt : Stmt { public string Name; public string Op; public List<Tok> Expr; }
    internal class SetOptionStmt : Stmt { public List<Tok> Toks; }
    internal class ReturnStmt : Stmt { public List<Tok> Expr; }
    internal class ExecStmt : Stmt { public List<Tok> Toks; }
    internal class TranStmt : Stmt { public string Kind; public string Name; }
    internal class LoopStmt : Stmt { public bool Break; }
    internal class CreateProcStmt : Stmt { public List<Tok> Toks; }

    /// <summary>Parses a batch into statements, the way SQL Server separates them (with or without ';').</summary>
    internal class Parser
    {
        private static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DELETE", "DECLARE", "SET", "IF", "ELSE", "WHILE", "BEGIN", "END", "RETURN",
            "EXEC", "EXECUTE", "CREATE", "DROP", "ALTER", "TRUNCATE", "COMMIT", "ROLLBACK", "SAVE",
            "BREAK", "CONTINUE", "WITH", "OPEN", "FETCH", "CLOSE", "DEALLOCATE"
        };

        private readonly List<Tok> t;
        private int p;

        public Parser(List<Tok> toks)
        {
            t = toks;
        }

        public static List<Stmt> Parse(string sql)
        {
            var parser = new Parser(TSql.Tokenize(sql));
            var list = new List<Stmt>();
            Stmt s;
            while ((s = parser.Next()) != null) list.Add(s);
            return list;
        }

        private class Ctx
        {
            public string K = "";
            public bool SeenSet, SeenValues, SeenSelect, CteMain, StopAtComma;
            public int CaseDepth;
        }

        private Tok At(int i) { return i < t.Count ? t[i] : new Tok(TK.Sym, ""); }

        private bool IsStart(int i, Ctx ctx)
        {
            var x = t[i];
            if (x.Kind != TK.Word || !Starts.Contains(x.Text)) return false;
            var prev = i > 0 ? t[i - 1] : null;
            switch (x.Upper)
            {
                case "SELECT":
                    if (prev != null && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"))) return false;
                    if (ctx.K == "INSERT" && !ctx.SeenValues && !ctx.SeenSelect) { ctx.SeenSelect = true; return false; }
                    if (ctx.K == "WITH" && !ctx.CteMain) { ctx.CteMain = true; return false; }
                    return true;
                case "INSERT":
                case "UPDATE":
                case "DELETE":
                    if (prev != null && prev.Is("ON")) return false;
                    if (ctx.K == "WITH" && !ctx.CteMain) { ctx.CteMain = true; return false; }
                    return true;
                case "SET":
                    if (ctx.K == "UPDATE" && !ctx.SeenSet) { ctx.SeenSet = true; return false; }
                    return true;
                case "END":
                    if (ctx.CaseDepth > 0) { ctx.CaseDepth--; return false; }
                    return true;
                case "ELSE":
                    return ctx.CaseDepth == 0;
                case "IF":
                    return !(prev != null && (prev.Is("TABLE") || prev.Is("VIEW") || prev.Is("PROCEDURE") || prev.Is("PROC")));
                case "WITH":
                    return At(i + 1).IsName && (At(i + 2).Is("AS") || At(i + 2).IsSym("("));
                default:
                    return true;
            }
        }

        private List<Tok> Collect(Ctx ctx)
        {
            var list = new List<Tok>();
            int depth = 0;
            while (p < t.Count)
            {
                var x = t[p];
                if (depth == 0)
                {
                    if (x.IsSym(";")) { p++; break; }
                    if (ctx.StopAtComma && x.IsSym(",")) break;
                    if (x.Is("CASE")) ctx.CaseDepth++;
                    if (x.Is("VALUES")) ctx.SeenValues = true;
                    if (IsStart(p, ctx)) break;
                }
                if (x.IsSym("(")) depth++;
                if (x.IsSym(")")) depth--;
                list.Add(x);
                p++;
            }
            return list;
        }

        private string OptionalName()
        {
            var x = At(p);
            if ((x.Kind == TK.Word && !Starts.Contains(x.Text)) || x.Kind == TK.Ident || x.Kind == TK.Var) { p++; return x.Text; }
            return null;
        }

        public Stmt Next()
        {
            while (p < t.Count && t[p].IsSym(";")) p++;
            if (p >= t.Count) return null;
            var x = t[p];
            switch (x.Upper)
            {
                case "BEGIN":
                    if (At(p + 1).Is("TRAN") || At(p + 1).Is("TRANSACTION"))
                    {
                        p += 2;
                        return new TranStmt { Kind = "BEGIN", Name = OptionalName() };
                    }
                    p++;
                    return Block(null);
                case "IF":
                    {
                        p++;
                        var s = new IfStmt { Cond = Collect(new Ctx { K = "IF" }) };
                        s.Then = Next();
                        while (p < t.Count && t[p].IsSym(";")) p++;
                        if (At(p).Is("ELSE")) { p++; s.Else = Next(); }
                        return s;
                    }
                case "WHILE":
                    {
                        p++;
                        var s = new WhileStmt { Cond = Collect(new Ctx { K = "WHILE" }) };
                        s.Body = Next();
                        return s;
                    }
                case "DECLARE":
                    {
                        p++;
                        var s = new DeclareStmt();
                        while (At(p).Kind == TK.Var)
                        {
                            string name = t[p++].Text;
                            if (At(p).Is("AS")) p++;
                            if (At(p).Is("CURSOR") || At(p).Is("TABLE")) throw new SqlError(102, "DECLARE " + At(p).Text + " is not supported by this server.");
                            var type = new StringBuilder(At(p++).Text);
                            if (At(p).IsSym("("))
                            {
                                int close = TSql.Match(t, p);
                                type.Append(TSql.Emit(t.GetRange(p, close - p + 1)).Replace(" ", ""));
                                p = close + 1;
                            }
                            List<Tok> init = null;
                            if (At(p).IsSym("=")) { p++; init = Collect(new Ctx { K = "DECLARE", StopAtComma = true }); }
                            s.Vars.Add(Tuple.Create(name, type.ToString(), init));
                            if (At(p).IsSym(",")) p++;
                            else break;
                        }
                        while (p < t.Count && t[p].IsSym(";")) p++;
                        return s;
                    }
                case "SET":
                    if (At(p + 1).Kind == TK.Var && !At(p + 1).Text.StartsWith("@@"))
                    {
                        var s = new SetVarStmt { Name = t[p + 1].Text, Op = At(p + 2).Text };
                        p += 3;
                        s.Expr = Collect(new Ctx { K = "SET" });
                        return s;
                    }
                    p++;
                    return new SetOptionStmt { Toks = Collect(new Ctx { K = "SETOPT" }) };
                case "RETURN":
                    p++;
                    return new ReturnStmt { Expr = Collect(new Ctx { K = "RETURN" }) };
                case "EXEC":
                case "EXECUTE":
                    p++;
                    return new ExecStmt { Toks = Collect(new Ctx { K = "EXEC" }) };
                case "COMMIT":
                case "ROLLBACK":
                case "SAVE":
                    {
                        p++;
                        if (At(p).Is("TRAN") || At(p).Is("TRANSACTION") || At(p).Is("WORK")) p++;
                        return new TranStmt { Kind = x.Upper, Name = OptionalName() };
                    }
                case "BREAK":
                case "CONTINUE":
                    p++;
                    return new LoopStmt { Break = x.Upper == "BREAK" };
                case "CREATE":
                case "ALTER":
                    {
                        int k = p + 1;
                        if (At(k).Is("OR") && At(k + 1).Is("ALTER")) k += 2;
                        if (At(k).Is("PROC") || At(k).Is("PROCEDURE") || At(k).Is("VIEW") || At(k).Is("FUNCTION") || At(k).Is("TRIGGER"))
                        {
                            // The body runs to the end of the batch; a script without GO between two
                            // procedures or views is taken as if it had one there.
                            int e = k + 1;
                            while (e < t.Count && !((t[e].Is("CREATE") || t[e].Is("ALTER")) && e + 1 < t.Count
                                && (t[e + 1].Is("PROC") || t[e + 1].Is("PROCEDURE") || t[e + 1].Is("VIEW") || t[e + 1].Is("FUNCTION") || t[e + 1].Is("TRIGGER") || t[e + 1].Is("OR"))))
                            {
                                if (At(k).Is("VIEW") && (t[e].IsSym(";") || t[e].Is("CREATE") || t[e].Is("ALTER") || t[e].Is("DROP") || t[e].Is("INSERT") || t[e].Is("UPDATE") || t[e].Is("DELETE"))) break;
                                e++;
                            }
                            var rest = t.GetRange(p, e - p);
                            p = e;
                            if (At(k).Is("PROC") || At(k).Is("PROCEDURE")) return new CreateProcStmt { Toks = rest };
                            return new PlainStmt { Toks = rest };
                        }
                        break;
                    }
            }
            // A batch that starts with a procedure's name runs it, as EXEC would.
            if (p == 0 && x.IsName && !Starts.Contains(x.Text) && !x.Is("MERGE"))
                return new ExecStmt { Toks = Collect(new Ctx { K = "EXEC" }) };
            var first = t[p++];
            var ctx = new Ctx { K = first.Upper };
            if (first.Is("CASE")) ctx.CaseDepth++;
            var toks = Collect(ctx);
            toks.Insert(0, first);
            return new PlainStmt { Toks = toks };
        }

        private BlockStmt Block(string kind)
        {
            var b = new BlockStmt();
            while (p < t.Count)
            {
                while (p < t.Count && t[p].IsSym(";")) p++;
                if (At(p).Is("END"))
                {
                    p++;
                    if (kind != null && At(p).Is(kind)) p++;
                    break;
                }
                var s = Next();
                if (s == null) break;
                b.Body.Add(s);
            }
            return b;
        }
    }
}
