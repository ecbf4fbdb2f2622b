// Stand-in for Microsoft SQL Server: listens on 127.0.0.1, makes a new SQLite file from db/ when there
// is none, and answers each SqlClient connection (PRELOGIN, LOGIN7, SQL batches, RPC, transactions).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServer
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            int port = int.Parse(ConfigurationManager.AppSettings["Port"] ?? "14330");
            string db = Path.Combine(baseDir, ConfigurationManager.AppSettings["DbFile"] ?? "site.sqlite");
            string schema = Path.Combine(baseDir, ConfigurationManager.AppSettings["SchemaDir"] ?? "db");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = Path.GetFullPath(args[i + 1]); break;
                    case "--schema": schema = Path.GetFullPath(args[i + 1]); break;
                    default: Console.Error.WriteLine("usage: SqlServer.exe [--port N] [--db FILE] [--schema DIR]"); return 2;
                }
            }
            Functions.Register();
            if (!File.Exists(db))
            {
                try
                {
                    CreateDatabase(db, schema);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                    if (File.Exists(db)) File.Delete(db);
                    return 1;
                }
            }
            // Binds only to the loopback address, on port 14330 unless configured, whereas SQL
            // Server listens on port 1433 by default and can also accept remote connections.
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SqlServer stand-in listening on 127.0.0.1:" + port + ", database " + db);
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var session = new Session(client, db);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }

        /// <summary>Runs schema*.sql then data*.sql (each sorted by name) into a new SQLite file.</summary>
        public static void CreateDatabase(string file, string schemaDir)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var engine = new Engine(file))
            {
                engine.Out = new TdsWriter();
                var files = Directory.GetFiles(schemaDir, "schema*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                    .Concat(Directory.GetFiles(schemaDir, "data*.sql").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal));
                foreach (var f in files)
                {
                    int n = 0;
                    foreach (var batch in TSql.SplitGo(File.ReadAllText(f)))
                    {
                        n++;
                        try
                        {
                            engine.RunBatch(batch, new Scope());
                        }
                        catch (Exception e)
                        {
                            throw new Exception(Path.GetFileName(f) + ", batch " + n + ": " + e.Message, e);
                        }
                    }
                }
            }
        }
    }

    /// <summary>One client connection.</summary>
    internal class Session
    {
        private static long nextDescriptor;
        private readonly TcpClient client;
        private readonly string dbFile;
        private TdsStream tds;
        private Engine engine;
        private long descriptor;

        public Session(TcpClient client, string dbFile)
        {
            this.client = client;
            this.dbFile = dbFile;
        }

        public void Run()
        {
            try
            {
                client.NoDelay = true;
                tds = new TdsStream(client.GetStream());
                engine = new Engine(dbFile);
                byte type, status;
                byte[] data;
                while (tds.ReadMessage(out type, out status, out data))
                {
                    // Status bits 0x08 and 0x10 are the reset-connection and
                    // reset-connection-skip-transaction flags; this stub rolls back an open
                    // transaction for either flag, whereas SQL Server keeps the transaction open
                    // when only the skip-transaction flag is set.
                    if ((status & 0x18) != 0) Reset();
                    var w = new TdsWriter();
                    engine.Out = w;
                    switch (type)
                    {
                        case 0x12: PreLogin(w); break;
                        case 0x10: Login(w, data); break;
                        case 0x01: Batch(w, data); break;
                        case 0x03: Rpc(w, data); break;
                        case 0x0E: TransactionManager(w, data); break;
                        // Requests run one at a time on this session's thread, so an attention is
                        // acknowledged only after the previous request has already finished; SQL
                        // Server can cancel a request while it is still running.
                        case 0x06: w.Done(0xFD, TdsWriter.DoneAttn, 0, 0); break;
                        default:
                            w.Error(4002, 20, "The incoming tabular data stream (TDS) protocol stream is incorrect.", "", 1);
                            w.Done(0xFD, TdsWriter.DoneError, 0, 0);
                            break;
                    }
                    tds.WriteMessage(w.ToArray());
                }
            }
            catch (IOException)
            {
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("session: " + e);
            }
            finally
            {
                if (engine != null) engine.Dispose();
                client.Close();
            }
        }

        private void Reset()
        {
            if (engine.TranCount > 0) engine.Transaction("ROLLBACK", null);
            engine.NoCount = false;
            engine.FmtOnly = false;
            engine.DropTempTables();
        }

        private void PreLogin(TdsWriter w)
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS; then the terminator.
            var options = new[] { new byte[] { 10, 50, 0x06, 0x40, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                w.Byte((byte)i);
                w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
                w.Byte((byte)(options[i].Length >> 8)); w.Byte((byte)options[i].Length);
                offset += options[i].Length;
            }
            w.Byte(0xFF);
            foreach (var o in options) w.Bytes(o);
        }

        /// <summary>
        /// Accepts every login without reading the user name or password, and echoes the requested
        /// database without checking that it exists, whereas SQL Server authenticates the login and
        /// fails it when the database cannot be opened.
        /// </summary>
        private void Login(TdsWriter w, byte[] data)
        {
            int packetSize = BitConverter.ToInt32(data, 8);
            if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
            int dbOffset = BitConverter.ToUInt16(data, 36 + 4 * 8), dbLen = BitConverter.ToUInt16(data, 36 + 4 * 8 + 2);
            string database = dbLen > 0 ? Encoding.Unicode.GetString(data, dbOffset, dbLen * 2) : "master";
            w.EnvChange(1, database, "master");
            w.EnvChange(7, TdsStream.DefaultCollation, new byte[0]);
            w.LoginAck();
            w.EnvChange(4, packetSize.ToString(CultureInfo.InvariantCulture), "4096");
            w.Done(0xFD, 0, 0, 0);
            tds.PacketSize = packetSize;
        }

        private void Batch(TdsWriter w, byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            string sql = Encoding.Unicode.GetString(data, r.Pos, data.Length - r.Pos);
            Guarded(w, false, () => engine.RunBatch(sql, new Scope()));
            w.Done(0xFD, 0, 0, 0);
        }

        private class RpcParam
        {
            public string Name;
            public bool Output;
            public TdsColumn Type;
            public object Value;
        }

        private void Rpc(TdsWriter w, byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            while (!r.AtEnd)
            {
                int nameLen = r.UShort();
                string proc;
                if (nameLen == 0xFFFF)
                {
                    int id = r.UShort();
                    // Only procedure id 10, sp_executesql, is known by id in this stub; SQL Server
                    // also answers the other well-known procedure ids, such as sp_prepare and
                    // sp_execute.
                    proc = id == 10 ? "sp_executesql" : "proc#" + id;
                }
                else proc = r.Unicode(nameLen);
                r.UShort(); // option flags
                var ps = new List<RpcParam>();
                while (!r.AtEnd && r.Data[r.Pos] != 0xFF && r.Data[r.Pos] != 0x80 && r.Data[r.Pos] != 0xFE)
                {
                    var p = new RpcParam { Name = r.BVarchar() };
                    p.Output = (r.Byte() & 0x01) != 0;
                    p.Type = r.TypeInfo();
                    p.Value = r.Value(p.Type);
                    ps.Add(p);
                }
                if (!r.AtEnd) r.Byte();
                RunRpc(w, proc, ps);
            }
        }

        private void RunRpc(TdsWriter w, string proc, List<RpcParam> ps)
        {
            var outputs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            int ret = 0;
            bool ok = Guarded(w, true, () =>
            {
                if (proc == "sp_executesql")
                {
                    var scope = new Scope { InProc = true };
                    Engine.DeclareParams(scope, ps.Count > 1 ? Convert.ToString(ps[1].Value) : "");
                    foreach (var p in ps.Skip(2))
                    {
                        Var v;
                        if (!scope.Vars.TryGetValue(p.Name, out v)) scope.Vars[p.Name] = v = new Var();
                        v.Value = Values.ToSqlite(p.Value) is DBNull ? null : Values.ToSqlite(p.Value);
                    }
                    engine.RunBatch(Convert.ToString(ps[0].Value), scope);
                    foreach (var p in ps.Skip(2)) if (p.Output) outputs[p.Name] = scope.Vars[p.Name].Value;
                }
                else
                {
                    var args = ps.Select(p => new KeyValuePair<string, object>(string.IsNullOrEmpty(p.Name) ? null : p.Name,
                        Values.ToSqlite(p.Value) is DBNull ? null : Values.ToSqlite(p.Value))).ToList();
                    ret = engine.CallProc(proc, args, outputs, true);
                }
            });
            if (ok)
            {
                w.ReturnStatus(ret);
                for (int i = 0; i < ps.Count; i++)
                {
                    var p = ps[i];
                    if (!p.Output) continue;
                    object value;
                    outputs.TryGetValue(p.Name, out value);
                    var type = OutputType(p.Type, value);
                    type.Name = p.Name;
                    w.ReturnValue(i, type, Values.ForTds(type, value));
                }
            }
            w.Done(0xFE, ok ? (ushort)0 : TdsWriter.DoneError, 0xE0, 0);
        }

        /// <summary>The nullable TDS type in which an output parameter goes back.</summary>
        private static TdsColumn OutputType(TdsColumn t, object value)
        {
            var c = t.Clone();
            switch (t.Type)
            {
                case TdsType.Int1: case TdsType.Int2: case TdsType.Int4: case TdsType.Int8: c.Type = TdsType.IntN; break;
                case TdsType.Null: c.Type = TdsType.IntN; c.Size = 4; break;
                case TdsType.Bit: c.Type = TdsType.BitN; break;
                case TdsType.Flt4: case TdsType.Flt8: c.Type = TdsType.FltN; break;
                case TdsType.Money: case TdsType.Money4: c.Type = TdsType.MoneyN; c.Size = 8; break;
                case TdsType.MoneyN: c.Size = 8; break;
                case TdsType.DateTime: case TdsType.DateTim4: case TdsType.DateN: case TdsType.DateTime2N: case TdsType.DateTimeOffsetN:
                case TdsType.DateTimN:
                    c.Type = TdsType.DateTimN; c.Size = 8; break;
                case TdsType.Decimal: case TdsType.Numeric: c.Type = TdsType.DecimalN; break;
                case TdsType.NVarChar: case TdsType.NChar: case TdsType.BigVarChar: case TdsType.BigChar: case TdsType.Xml:
                case TdsType.NText: case TdsType.Text:
                    bool isLong = value is string s && s.Length > 4000;
                    c.Type = isLong ? TdsType.NText : TdsType.NVarChar; c.Size = 8000; break;
                case TdsType.BigVarBin: case TdsType.BigBinary: case TdsType.Image:
                    bool isBig = value is byte[] b && b.Length > 8000;
                    c.Type = isBig ? TdsType.Image : TdsType.BigVarBin; c.Size = 8000; break;
            }
            return c;
        }

        private void TransactionManager(TdsWriter w, byte[] data)
        {
            var r = new TdsReader(data);
            r.SkipAllHeaders();
            int request = r.UShort();
            Guarded(w, false, () =>
            {
                switch (request)
                {
                    case 5: // begin
                        // The isolation-level byte of a begin request is read and then ignored,
                        // and so is the transaction name, whereas SQL Server applies the requested
                        // isolation level to the new transaction.
                        r.Byte();
                        engine.Transaction("BEGIN", null);
                        break;
                    case 7: // commit
                        engine.Transaction("COMMIT", null);
                        break;
                    case 8: // rollback
                        {
                            string name = r.AtEnd ? "" : r.BVarchar();
                            engine.Transaction("ROLLBACK", name.Length > 0 ? name : null);
                            break;
                        }
                    case 9: // save
                        engine.Transaction("SAVE", r.BVarchar());
                        break;
                    default:
                        throw new SqlError(8509, "Distributed transactions are not supported by this server.");
                }
            });
            w.Done(0xFD, 0, 0, 0);
        }

        /// <summary>Runs a request's work; reports an error as an ERROR token. Transaction changes go out as ENVCHANGE.</summary>
        private bool Guarded(TdsWriter w, bool inProc, Action work)
        {
            bool hadTran = engine.TranCount > 0;
            bool ok = true;
            try
            {
                work();
            }
            catch (ReturnSignal)
            {
            }
            catch (SqlError e)
            {
                Console.Error.WriteLine("error " + e.Number + ": " + e.Message);
                w.Error(e.Number, e.Class, e.Message, "", 1);
                ok = false;
            }
            catch (SqliteException e)
            {
                // SQLite failures are reported as error 50000, class 16, with SQLite's own message
                // text, not with the error numbers that SQL Server would report for the same
                // fault.
                w.Error(50000, 16, e.Message.Trim(), "", 1);
                ok = false;
            }
            catch (Exception e) when (!(e is IOException))
            {
                w.Error(50000, 16, e.GetType().Name + ": " + e.Message, "", 1);
                Console.Error.WriteLine(e);
                ok = false;
            }
            if (!ok) w.Done(inProc ? (byte)0xFF : (byte)0xFD, TdsWriter.DoneError | TdsWriter.DoneMore, 0, 0);
            if (!hadTran && engine.TranCount > 0)
            {
                descriptor = Interlocked.Increment(ref nextDescriptor);
                w.EnvChange(8, BitConverter.GetBytes(descriptor), new byte[0]);
            }
            else if (hadTran && engine.TranCount == 0)
            {
                w.EnvChange(engine.LastEnd == "COMMIT" ? (byte)9 : (byte)10, new byte[0], BitConverter.GetBytes(descriptor));
            }
            return ok;
        }
    }
}
