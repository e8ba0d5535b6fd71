// Test mail server on loopback: SMTP delivers into one in-memory mailbox that POP3 serves (no mail server runs here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MicroFlowOutside.Tests
{
    /// <summary>
    /// Each listener binds port 0 on loopback, so the OS picks a free port, and SmtpPort and
    /// Pop3Port read it back.
    /// </summary>
    public sealed class MailServer : IDisposable
    {
        /// <summary>
        /// Session threads lock on Mailbox. Tests read and add to it directly between component
        /// runs.
        /// </summary>
        public readonly List<string> Mailbox = new List<string>();
        private readonly TcpListener _smtp = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpListener _pop3 = new TcpListener(IPAddress.Loopback, 0);

        public MailServer()
        {
            // Both listeners start before the constructor returns, so the ports are valid right
            // away.
            Serve(_smtp, Smtp);
            Serve(_pop3, Pop3);
        }

        public int SmtpPort => ((IPEndPoint)_smtp.LocalEndpoint).Port;
        public int Pop3Port => ((IPEndPoint)_pop3.LocalEndpoint).Port;

        private static void Serve(TcpListener listener, Action<StreamReader, StreamWriter> session)
        {
            listener.Start();
            // The accept loop runs on a background thread. Stop in Dispose makes AcceptTcpClient
            // throw a SocketException, and that ends the loop.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var client = listener.AcceptTcpClient();
                        // Each client gets its own background thread, so one open session does not
                        // block the next.
                        new Thread(() =>
                        {
                            using (client)
                            using (var stream = client.GetStream())
                            {
                                // Replies use UTF-8 without a BOM and CRLF line ends. AutoFlush
                                // sends each reply line at once.
                                var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
                                // An IOException from a dropped connection just ends that session.
                                try { session(new StreamReader(stream, Encoding.UTF8), writer); } catch (IOException) { }
                            }
                        }) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
        }

        private void Smtp(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("220 localhost ESMTP test");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var command = line.Split(' ')[0].ToUpperInvariant();
                if (command == "QUIT") { writer.WriteLine("221 bye"); return; }
                // EHLO gets "250 localhost". Every other command except DATA and QUIT gets "250
                // OK", whatever its arguments.
                if (command != "DATA") { writer.WriteLine(command == "EHLO" ? "250 localhost" : "250 OK"); continue; }
                writer.WriteLine("354 end with .");
                var message = new StringBuilder();
                // A lone "." ends the message. Any other line starting with '.' loses that first
                // dot, so "..x" is stored as ".x".
                while ((line = reader.ReadLine()) != null && line != ".")
                    message.Append(line.StartsWith(".") ? line.Substring(1) : line).Append("\r\n");
                lock (Mailbox) Mailbox.Add(message.ToString());
                writer.WriteLine("250 queued");
            }
        }

        private void Pop3(StreamReader reader, StreamWriter writer)
        {
            writer.WriteLine("+OK POP3 test");
            var deleted = new HashSet<int>();
            string[] messages;
            // Each POP3 session works on a copy of the mailbox taken when it starts. Its numbers
            // index that copy.
            lock (Mailbox) messages = Mailbox.ToArray();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split(' ');
                // The second word is a 1-based message number turned 0-based: "RETR 2" gives 1. A
                // missing or non-numeric number gives -1.
                int index = parts.Length > 1 && int.TryParse(parts[1], out index) ? index - 1 : -1;
                switch (parts[0].ToUpperInvariant())
                {
                    case "CAPA": writer.WriteLine("+OK\r\nUSER\r\nUIDL\r\n."); break;
                    // The size is the sum of the string lengths in characters.
                    case "STAT": writer.WriteLine("+OK {0} {1}", messages.Length, messages.Sum(m => m.Length)); break;
                    case "RETR":
                        writer.WriteLine("+OK");
                        // Lines starting with '.' get an extra dot, the reverse of the SMTP side.
                        foreach (var l in messages[index].TrimEnd('\r', '\n').Split(new[] { "\r\n" }, StringSplitOptions.None))
                            writer.WriteLine(l.StartsWith(".") ? "." + l : l);
                        writer.WriteLine(".");
                        break;
                    // DELE only marks the message; it leaves the mailbox at QUIT.
                    case "DELE": deleted.Add(index); writer.WriteLine("+OK"); break;
                    case "QUIT":
                        // Remove by value takes out the first stored message equal to the copied
                        // text.
                        lock (Mailbox) foreach (var i in deleted) Mailbox.Remove(messages[i]);
                        writer.WriteLine("+OK bye");
                        return;
                    // Every other command, login included, gets +OK, so any credentials work.
                    default: writer.WriteLine("+OK"); break;
                }
            }
        }

        public void Dispose()
        {
            // Stopping the listeners ends both accept loops.
            _smtp.Stop();
            _pop3.Stop();
        }
    }
}
