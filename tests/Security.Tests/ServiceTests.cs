using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using ESECCrmi;
using ESECCrmi.Settings;
using EsecService;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The service (003) as mono-service runs it: OpService.OnStart and OnStop, with the plug-ins of
    /// the install folder, the mail server of the alerting settings (a small SMTP listener on
    /// 127.0.0.1) and the SQL Server stand-in for the statistics. The licence library is absent, so
    /// every key is refused.
    /// </summary>
    public class ServiceTests : IDisposable, IClassFixture<SqlServerFixture>
    {
        private const string AdminMail = "admin@example.test";
        private const string ViewerMail = "viewer@example.test";

        private readonly string backup = Path.Combine(Path.GetTempPath(), "esec-service-backup-" + Guid.NewGuid().ToString("N"));
        private readonly SqlServerFixture sql;
        private readonly TestService service = new TestService();

        public ServiceTests(SqlServerFixture sql)
        {
            TestEnvironment.Ensure();
            this.sql = sql;
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, backup);
        }

        public void Dispose()
        {
            service.Dispose();
            Directory.Delete(TestEnvironment.DataDir, true);
            TestEnvironment.CopyFolder(backup, TestEnvironment.DataDir);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void LicenceCheckWithoutTheLibraryTurnsFreewareModeOn()
        {
            new Licensing().SetFreewareMode(false);

            service.Start();
            try
            {
                Assert.True(new Licensing().GetFreewareMode());
            }
            finally
            {
                service.Stop();
            }
        }

        [Fact]
        public void ExpiryMailGoesToTheAdministratorsThroughTheMailServerWithTheStatistics()
        {
            SetUsers();
            string database = "Svc" + Guid.NewGuid().ToString("N").Substring(0, 10);
            CreateDatabase(database, 1200, 34);
            // the computers other tests left behind: the mail counts those of the default store
            string store = new Computers().FileName;
            string others = File.ReadAllText(store);
            File.Copy(Path.Combine(TestEnvironment.BinDir, "Data", Path.GetFileName(store)), store, true);

            // no mail server: nothing is sent, nothing is recorded
            int warnings = CountLogLines("no mail server found");
            service.Start();
            try
            {
                WaitUntil(() => CountLogLines("no mail server found") > warnings, "the n thread found no mail server");
            }
            finally
            {
                service.Stop();
            }
            Assert.Equal("", Autocheck("EmailType"));

            using (SmtpListener smtp = new SmtpListener())
            {
                SetMailServer(smtp.Port);
                TestService restarted = new TestService();
                restarted.Start();
                try
                {
                    WaitUntil(() => smtp.Messages.Count > 0, "the mail reached the mail server");
                    // the type of the mail is recorded once it is sent: 7, an invalid licence
                    WaitUntil(() => Autocheck("EmailType") == "7", "the mail was recorded");
                }
                finally
                {
                    restarted.Stop();
                    restarted.Dispose();
                }

                Assert.Equal(new[] { AdminMail }, smtp.Recipients);
                string mail = smtp.Messages[0];
                Assert.Contains("the licence has expired", mail);
                Assert.Contains("<td>Controlled computers</td><td>0</td>", mail);
                Assert.Contains("<td>Device accesses</td><td>1,234</td>", mail);
                Assert.Contains("<td>Allowed</td><td>1,200</td>", mail);
                Assert.Contains("<td>Blocked</td><td>34</td>", mail);
            }
            File.WriteAllText(store, others);
        }

        [Fact]
        public void OnStopEndsTheThreadsOnStartStarted()
        {
            int calls = CountLogLines("The licence-key service could not be called");
            service.Start();
            List<Thread> threads = new[] { "managerThread", "parallelThread", "nagwareThread" }
                .Select(name => (Thread)typeof(OpService).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service))
                .ToList();
            try
            {
                // the key service's host is absent: the failed call is logged and the thread goes on
                WaitUntil(() => CountLogLines("The licence-key service could not be called") > calls, "the key service was called");
                Assert.All(threads, thread => Assert.True(thread.IsAlive));
            }
            finally
            {
                service.Stop();
            }

            Assert.All(threads, thread => Assert.False(thread.IsAlive));
        }

        #region Helpers

        /// <summary>
        /// OpService with OnStart and OnStop called as ServiceBase.Run calls them.
        /// </summary>
        private class TestService : OpService
        {
            public void Start()
            {
                OnStart(new string[0]);
            }

            public void Stop()
            {
                OnStop();
            }
        }

        /// <summary>
        /// The administrator (member of esec_administrators) and a user outside the group, with their mail.
        /// </summary>
        private static void SetUsers()
        {
            File.WriteAllText(Path.Combine(TestEnvironment.DataDir, "toolcfg_users.xml"),
                "<Settings>" +
                "<User><General><id>6f1d2c3b-4a5e-4b7c-9d8e-0f1a2b3c4d5e</id><name>endpointsecurityadministrator</name><mail>" + AdminMail + "</mail></General></User>" +
                "<User><General><id>8a2b3c4d-5e6f-4a7b-8c9d-0e1f2a3b4c5d</id><name>viewer</name><mail>" + ViewerMail + "</mail></General></User>" +
                "</Settings>");
        }

        private static void SetMailServer(int port)
        {
            File.WriteAllText(Path.Combine(TestEnvironment.DataDir, "toolcfg_alerting.xml"),
                "<Settings><MailServer><ServerName>127.0.0.1</ServerName><Port>" + port + "</Port>" +
                "<SenderEmail>service@example.test</SenderEmail><SenderDisplayName>Service</SenderDisplayName>" +
                "<LogonRequired>0</LogonRequired></MailServer></Settings>");
        }

        /// <summary>
        /// A database of the stand-in named by the settings, holding one row of device statistics.
        /// </summary>
        private void CreateDatabase(string database, int allowed, int blocked)
        {
            sql.UseNewDatabase(database);
            sql.InsertStatus(database, "pc-a", DateTime.Now, allowed, blocked, 2, 1);
        }

        private static string Autocheck(string key)
        {
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule("Autocheck");
            return misc.GetProperty(key);
        }

        private static int CountLogLines(string text)
        {
            return Directory.GetFiles(TestEnvironment.LogDir, "*.log")
                .Sum(file => File.ReadAllLines(file).Count(line => line.Contains(text)));
        }

        private static void WaitUntil(Func<bool> condition, string what)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > until)
                    throw new TimeoutException("Not seen: " + what);
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// A mail server on 127.0.0.1 that accepts every message: the recipients and the decoded
        /// text of the messages it got.
        /// </summary>
        private sealed class SmtpListener : IDisposable
        {
            private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            public readonly List<string> Recipients = new List<string>();
            public readonly List<string> Messages = new List<string>();

            public SmtpListener()
            {
                listener.Start();
                Thread thread = new Thread(Serve);
                thread.IsBackground = true;
                thread.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
            }

            public void Dispose()
            {
                listener.Stop();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (NetworkStream stream = client.GetStream())
                        {
                            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
                            writer.AutoFlush = true;
                            writer.NewLine = "\r\n";
                            writer.WriteLine("220 127.0.0.1 ready");
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                string verb = line.Length < 4 ? line : line.Substring(0, 4).ToUpperInvariant();
                                if (verb == "RCPT")
                                {
                                    lock (Recipients)
                                        Recipients.Add(Regex.Match(line, "<(.*)>").Groups[1].Value);
                                }
                                else if (verb == "DATA")
                                {
                                    writer.WriteLine("354 end with .");
                                    StringBuilder data = new StringBuilder();
                                    while ((line = reader.ReadLine()) != null && line != ".")
                                        data.Append(line).Append("\r\n");
                                    lock (Messages)
                                        Messages.Add(Decode(data.ToString()));
                                }
                                else if (verb == "QUIT")
                                {
                                    writer.WriteLine("221 bye");
                                    break;
                                }
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
                catch (IOException)
                {
                }
            }

            /// <summary>
            /// The headers and the body of a message, the body decoded from its transfer encoding.
            /// </summary>
            private static string Decode(string message)
            {
                int split = message.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                string headers = message.Substring(0, split);
                string body = message.Substring(split + 4);
                if (Regex.IsMatch(headers, "Content-Transfer-Encoding: *base64", RegexOptions.IgnoreCase))
                    body = Encoding.UTF8.GetString(Convert.FromBase64String(body.Replace("\r\n", "")));
                else if (Regex.IsMatch(headers, "Content-Transfer-Encoding: *quoted-printable", RegexOptions.IgnoreCase))
                    body = Encoding.UTF8.GetString(Regex.Replace(body.Replace("=\r\n", ""), "=([0-9A-Fa-f]{2})",
                        m => ((char)int.Parse(m.Groups[1].Value, NumberStyles.HexNumber)).ToString()).Select(c => (byte)c).ToArray());
                return headers + "\r\n\r\n" + body;
            }
        }

        #endregion
    }
}
