/*
 * A single-session SMTP responder for mail tests: Serve waits for one client on a listener the
 * caller has already started, greets it with 220, answers DATA with 354 and then absorbs message
 * lines until a lone ".", which it acknowledges with 250, answers QUIT with 221 and stops, and
 * replies 250 to every other command. Every line the client sends, including the message body and
 * the terminating dot, is collected and returned once the client quits or closes the connection.
 */
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>A minimal SMTP server on 127.0.0.1 for the mail tests.</summary>
    static class SmtpSink
    {
        /// <summary>Answers one SMTP session on the listener and returns what the client sent.</summary>
        public static async Task<string> Serve(TcpListener listener)
        {
            // Accepts exactly one connection; a second client on the same listener is not served
            // by this call.
            using (TcpClient client = await listener.AcceptTcpClientAsync())
            using (var reader = new StreamReader(client.GetStream()))
            using (var writer = new StreamWriter(client.GetStream()) { NewLine = "\r\n", AutoFlush = true })
            {
                var seen = new StringBuilder();
                // The greeting must come first, because an SMTP client waits for 220 before it
                // sends anything.
                await writer.WriteLineAsync("220 sink");
                string line;
                bool data = false;
                while ((line = await reader.ReadLineAsync()) != null)
                {
                    // Every line is recorded before it is interpreted, so the transcript includes
                    // headers, body lines and the final ".".
                    seen.AppendLine(line);
                    // While in DATA, lines are not read as commands; only a line that is exactly
                    // "." ends the message.
                    if (data) { if (line == ".") { data = false; await writer.WriteLineAsync("250 queued"); } continue; }
                    // The verb is the text before the first space, uppercased, so "mail FROM:<a>"
                    // is treated as MAIL and gets 250.
                    string verb = line.Split(' ')[0].ToUpperInvariant();
                    if (verb == "DATA") { data = true; await writer.WriteLineAsync("354 go on"); }
                    else if (verb == "QUIT") { await writer.WriteLineAsync("221 bye"); break; }
                    else await writer.WriteLineAsync("250 ok");
                }
                // Reached after QUIT or when the client closes the stream (ReadLineAsync returns
                // null).
                return seen.ToString();
            }
        }
    }
}
