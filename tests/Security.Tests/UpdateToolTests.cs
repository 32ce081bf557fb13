using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ESECCrmi;
using ESECCrmi.Settings;
using Ionic.Zip;
using Microsoft.CSharp;
using UpdateTool;
using UpdateTool.Models;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The update tool (update.exe) against the update server stand-in (UpdateServer.exe), started
    /// here on a free port of 127.0.0.1, serving a folder of packages made by each test.
    /// </summary>
    public class UpdateToolTests : IDisposable
    {
        private const string Product = "SEC4.3";

        private readonly int port;
        private readonly string served;
        private readonly string downloads;
        private readonly Process server;

        public UpdateToolTests()
        {
            TestEnvironment.Ensure();
            string root = Path.Combine(TestEnvironment.Root, "update-" + Guid.NewGuid().ToString("N"));
            served = Path.Combine(root, "served");
            downloads = Path.Combine(root, "downloads");
            Directory.CreateDirectory(Path.Combine(served, "updates"));
            Directory.CreateDirectory(downloads);

            port = TestEnvironment.FreePort();
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" {1} \"{2}\"", Path.Combine(TestEnvironment.BinDir, "UpdateServer.exe"), port, served)) { UseShellExecute = false });
            WaitForServer();

            Miscellaneous misc = new Miscellaneous();
            misc.Begin();
            misc.SetModule("UpdateTool");
            misc.SetProperty("UpdateServer", "http://127.0.0.1:" + port);
            misc.SetProperty("DownloadLocation", downloads);
            misc.Commit();
            Updates updates = new Updates();
            updates.Begin();
            foreach (string flag in new[] { "CheckInProgress", "NewUpdates", "NewlyInstalledUpdates", "NotifyUI" })
                updates.SetProperty(flag, "0");
            updates.SetProperty("LastCheck", "");
            updates.Commit();
            File.Delete(Path.Combine(TestEnvironment.DataDir, "updateHistory.xml"));
        }

        public void Dispose()
        {
            if (!server.HasExited)
                server.Kill();
            server.Dispose();
        }

        [Fact]
        public void SilentCheckAtTheServerReportsTheRefusedLicence()
        {
            using (Process update = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" -s -a", Path.Combine(TestEnvironment.BinDir, "update.exe")))
            {
                UseShellExecute = false,
                WorkingDirectory = TestEnvironment.BinDir
            }))
            {
                Assert.True(update.WaitForExit(60000), "update.exe -s did not end by itself");
                Assert.Equal(1, update.ExitCode);
            }

            Assert.Contains("HTTP OK (License Expired)", File.ReadAllText(Path.Combine(TestEnvironment.LogDir, "update.log")));
            Updates flags = new Updates();
            Assert.Equal("0", flags.GetProperty("CheckInProgress"));
            Assert.Equal(DateTime.Today, DateTime.Parse(flags.GetProperty("LastCheck"), System.Globalization.CultureInfo.InvariantCulture).Date);
            Assert.Equal("0", flags.GetProperty("NewUpdates"));
        }

        [Fact]
        public void SilentRunDownloadsAndInstallsThreeUpdatesAndRefusesABadChecksum()
        {
            PublishUpdates(true);

            bool shown;
            int exitCode = RunUpdateTool(new Options { NoUI = true }, false, out shown);

            Assert.False(shown);
            Assert.Equal(1, exitCode);
            foreach (string package in new[] { "good", "second", "third" })
                Assert.Equal("-install", File.ReadAllText(Path.Combine(downloads, package, "installed.txt")));
            Assert.False(File.Exists(Path.Combine(downloads, "bad", "installed.txt")));
            Assert.False(File.Exists(Path.Combine(downloads, "other.zip")));

            XmlDocument history = new XmlDocument();
            history.Load(Path.Combine(TestEnvironment.DataDir, "updateHistory.xml"));
            XmlNodeList installed = history.SelectNodes("//Update");
            Assert.Equal(3, installed.Count);
            Assert.Equal("Good update", ((XmlElement)installed[0]).GetAttribute("name"));
            Assert.Equal("101", ((XmlElement)installed[0]).GetAttribute("patchNumber"));

            Updates flags = new Updates();
            Assert.Equal("1", flags.GetProperty("NewlyInstalledUpdates"));
            Assert.Equal("0", flags.GetProperty("NewUpdates"));
            Assert.Equal("0", flags.GetProperty("CheckInProgress"));
            Assert.NotEqual("", flags.GetProperty("LastCheck"));
        }

        [Fact]
        public void AutoCheckOnlyFlagsTheNewUpdates()
        {
            PublishUpdates(false);

            bool shown;
            int exitCode = RunUpdateTool(new Options { NoUI = true, AutoCheck = true }, false, out shown);

            Assert.Equal(0, exitCode);
            Assert.Equal("1", new Updates().GetProperty("NewUpdates"));
            Assert.False(Directory.Exists(Path.Combine(downloads, "good")));
        }

        [Fact]
        public void InvalidLicenceListsButInstallsNothing()
        {
            PublishUpdates(false);

            bool shown;
            int exitCode = RunUpdateTool(new Options { NoUI = true }, true, out shown);

            Assert.Equal(1, exitCode);
            Assert.Equal("1", new Updates().GetProperty("NewUpdates"));
            Assert.False(Directory.Exists(Path.Combine(downloads, "good")));
            Assert.False(File.Exists(Path.Combine(TestEnvironment.DataDir, "updateHistory.xml")));
        }

        [Fact]
        public void SelfUpdateWhoseBatchCannotStartIsReportedAsFailed()
        {
            PublishSelfUpdate();

            bool shown;
            int exitCode = RunUpdateTool(new Options { NoUI = true }, false, out shown);

            // The batch is not executable here: its start fails, the update is reported and the run ends.
            Assert.Equal(1, exitCode);
            Assert.False(File.Exists(Path.Combine(downloads, "resume.dat")));
            Assert.Contains("Updater update The update failed.", Log());
        }

        [Fact]
        public void SilentSelfUpdateRestartsSilentlyThroughTheBatchInTheUpdatersFolder()
        {
            PublishSelfUpdate();
            string batch = Path.Combine(downloads, "update.bat");
            File.WriteAllText(batch, "");
            Process.Start("chmod", "+x \"" + batch + "\"").WaitForExit();

            bool shown;
            int exitCode = RunUpdateTool(new Options { NoUI = true }, false, out shown);

            Assert.False(shown);
            Assert.Equal(0, exitCode);
            Assert.True(File.Exists(Path.Combine(downloads, "resume.dat")));
            Assert.Contains("CALL \"update.exe\" --resume --noui", File.ReadAllText(batch));
            // the wait for the installed updater ends after a failed install
            Assert.Contains("IF %tries% GTR 120 GOTO :done", File.ReadAllText(batch));
            Assert.Contains("Restarting the updater through " + batch + " in " + TestEnvironment.BinDir + ".", Log());
        }

        [Fact]
        public void APackageSentWithoutAContentLengthIsDownloadedWhole()
        {
            string package = Path.Combine(served, "updates", "good.zip");
            MakePackage(Path.GetDirectoryName(package), "good.zip");
            string url = "http://127.0.0.1:" + TestEnvironment.FreePort() + "/updates/";
            using (HttpListener chunked = new HttpListener())
            {
                chunked.Prefixes.Add(url);
                chunked.Start();
                Thread reply = new Thread(delegate()
                {
                    HttpListenerContext context = chunked.GetContext();
                    context.Response.SendChunked = true;
                    byte[] body = File.ReadAllBytes(package);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                reply.Start();

                Assert.True(InUpdateDomain(Path.Combine(TestEnvironment.BinDir, "update.exe.config"),
                    runner => runner.Download(url, "good.zip", downloads)));
                reply.Join(10000);
            }

            Assert.Equal(File.ReadAllBytes(package), File.ReadAllBytes(Path.Combine(downloads, "good.zip")));
        }

        #region Helpers

        private void WaitForServer()
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new InvalidOperationException("the update server stand-in did not start");
        }

        /// <summary>
        /// Esecupdateinfo.xml with a good and (optionally) a badly checksummed package of this
        /// product's version, and one of another product's version.
        /// </summary>
        private void PublishUpdates(bool withBadChecksum)
        {
            string folder = Path.Combine(served, "updates");
            string good = MakePackage(folder, "good.zip");
            string second = MakePackage(folder, "second.zip");
            string third = MakePackage(folder, "third.zip");
            MakePackage(folder, "bad.zip");
            string other = MakePackage(folder, "other.zip");
            string xml =
                "<ProductUpdates>" +
                "<Product name=\"" + Product + "\">" +
                UpdateNode("Good update", "101", "good.zip", good, 0) +
                (withBadChecksum ? UpdateNode("Bad update", "102", "bad.zip", "0000000000000000000000000000000000000000", 0) : "") +
                UpdateNode("Second update", "103", "second.zip", second, 0) +
                UpdateNode("Third update", "104", "third.zip", third, 0) +
                "</Product>" +
                "<Product name=\"SEC5.0\">" + UpdateNode("Other update", "201", "other.zip", other, 0) + "</Product>" +
                "</ProductUpdates>";
            File.WriteAllText(Path.Combine(folder, "esecupdateinfo.xml"), xml);
        }

        private static string Log()
        {
            return string.Join("\n", Array.ConvertAll(Directory.GetFiles(TestEnvironment.LogDir, "*.log"), File.ReadAllText));
        }

        /// <summary>
        /// Esecupdateinfo.xml with one package that replaces the updater (RestartType 8).
        /// </summary>
        private void PublishSelfUpdate()
        {
            string folder = Path.Combine(served, "updates");
            string checksum = MakePackage(folder, "updater.zip");
            File.WriteAllText(Path.Combine(folder, "esecupdateinfo.xml"), "<ProductUpdates><Product name=\"" + Product + "\">" +
                UpdateNode("Updater update", "105", "updater.zip", checksum, 8) + "</Product></ProductUpdates>");
        }

        private static string UpdateNode(string name, string patch, string file, string checksum, int restartType)
        {
            return "<Update name=\"" + name + "\" patchNumber=\"" + patch + "\">" +
                   "<UpdateFileName>" + file + "</UpdateFileName><UpdateDate>12/01/2010</UpdateDate>" +
                   "<UpdateDescription>" + name + "</UpdateDescription><UpdateSize>12</UpdateSize>" +
                   "<RestartType>" + restartType + "</RestartType><Checksum>" + checksum + "</Checksum></Update>";
        }

        /// <summary>
        /// A zip holding setup.exe, which records its arguments beside itself; returns its SHA1.
        /// </summary>
        private static string MakePackage(string folder, string name)
        {
            string path = Path.Combine(folder, name);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(Installer, "");
                zip.Save(path);
            }
            using (SHA1 sha1 = SHA1.Create())
                return BitConverter.ToString(sha1.ComputeHash(File.ReadAllBytes(path))).Replace("-", "");
        }

        private static string installer;

        private static string Installer
        {
            get
            {
                if (installer == null)
                {
                    string folder = Path.Combine(TestEnvironment.Root, "installer");
                    Directory.CreateDirectory(folder);
                    CompilerParameters parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(folder, "setup.exe") };
                    CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters,
                        "class Setup { static int Main(string[] args) { System.IO.File.WriteAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, \"installed.txt\"), string.Join(\" \", args)); return 0; } }");
                    Assert.Empty(results.Errors);
                    installer = parameters.OutputAssembly;
                }
                return installer;
            }
        }

        /// <summary>
        /// Runs the update tool's window in an application domain configured like update.exe, with
        /// its debug URL pointing at the stand-in's esecupdateinfo.xml.
        /// </summary>
        private int RunUpdateTool(Options options, bool invalidLicence, out bool shown)
        {
            XmlDocument config = new XmlDocument();
            config.Load(Path.Combine(TestEnvironment.BinDir, "update.exe.config"));
            ((XmlElement)config.SelectSingleNode("//appSettings/add[@key='debug']")).SetAttribute("value", "true");
            ((XmlElement)config.SelectSingleNode("//appSettings/add[@key='debugUrl']")).SetAttribute("value",
                "http://127.0.0.1:" + port + "/updates/esecupdateinfo.xml");
            ((XmlElement)config.SelectSingleNode("//appSettings/add[@key='debugProductCode']")).SetAttribute("value", Product);
            string configFile = Path.Combine(downloads, "..", "update.exe.config");
            config.Save(configFile);

            bool wasShown = false;
            int exitCode = InUpdateDomain(configFile, runner => runner.Run(options.NoUI, options.AutoCheck, invalidLicence, out wasShown));
            shown = wasShown;
            return exitCode;
        }

        /// <summary>
        /// Calls a runner in an application domain configured like update.exe with configFile.
        /// </summary>
        private static T InUpdateDomain<T>(string configFile, Func<UpdateToolRunner, T> call)
        {
            AppDomain domain = AppDomain.CreateDomain("update", null,
                new AppDomainSetup { ApplicationBase = TestEnvironment.BinDir, ConfigurationFile = configFile });
            try
            {
                UpdateToolRunner runner = (UpdateToolRunner)domain.CreateInstanceAndUnwrap(
                    typeof(UpdateToolRunner).Assembly.FullName, typeof(UpdateToolRunner).FullName);
                return call(runner);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        #endregion
    }

    /// <summary>
    /// Runs MainForm as update.exe's Main does, in the domain it is created in.
    /// </summary>
    public class UpdateToolRunner : MarshalByRefObject
    {
        public int Run(bool noUI, bool autoCheck, bool invalidLicence, out bool shown)
        {
            bool wasShown = false;
            using (MainForm form = new MainForm(new Options { NoUI = noUI, AutoCheck = autoCheck }, invalidLicence))
            using (new System.Threading.Timer(delegate { form.BeginInvoke((MethodInvoker)form.Close); }, null, 60000, Timeout.Infinite))
            {
                form.VisibleChanged += delegate { wasShown |= form.Visible; };
                Application.Run(form);
            }
            shown = wasShown;
            return MainForm.ExitCode;
        }

        /// <summary>
        /// Downloads one package of the update list (read from url) into folder.
        /// </summary>
        public bool Download(string url, string file, string folder)
        {
            Update update = new Update { UpdateFileName = file };
            typeof(Update).GetProperty("UpdateUrl").SetValue(update, new Uri(url), null);
            return update.Download(folder).Succeeded;
        }
    }
}
