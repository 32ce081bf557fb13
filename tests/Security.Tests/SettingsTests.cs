using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ESECCrmi;
using ESECCrmi.Settings;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The rules every settings class rests on (one XML file in the data folder that crmiini.xml
    /// beside the assemblies names), and the settings the service and the scan pages read through them.
    /// </summary>
    public class SettingsTests
    {
        public SettingsTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetData();
        }

        [Fact]
        public void CommittedValueIsReadBackByANewInstanceFromTheDataFolder()
        {
            Updates updates = new Updates();
            updates.Begin();
            updates.SetProperty("SettingsTestsCommitted", "2");
            updates.Commit();

            Assert.Equal(Path.Combine(TestEnvironment.DataDir, "toolcfg_updates.xml"), updates.FileName);
            Assert.Equal("2", new Updates().GetProperty("SettingsTestsCommitted"));
            Assert.Contains("<SettingsTestsCommitted>2</SettingsTestsCommitted>", File.ReadAllText(updates.FileName));
        }

        [Fact]
        public void CancelDropsTheChange()
        {
            AdvancedSettings settings = new AdvancedSettings();
            settings.Begin();
            settings.SetProperty("deploymentThreads", "99");
            settings.Cancel();

            Assert.Equal("5", settings.GetProperty("deploymentThreads"));
            Assert.Equal("5", new AdvancedSettings().GetProperty("deploymentThreads"));
        }

        [Fact]
        public void MissingKeyAttributeOrFileReadsEmpty()
        {
            CustomMessages messages = new CustomMessages();
            Assert.Equal("0", messages.GetProperty("RebootMessage", "show"));
            Assert.Equal("", messages.GetProperty("RebootMessage", "hide"));
            Assert.Equal("", messages.GetProperty("NoSuchMessage"));
            Assert.False(messages.PropertyExists("NoSuchMessage"));

            string file = Path.Combine(TestEnvironment.DataDir, "toolcfg_generalSettings.xml");
            string saved = File.ReadAllText(file);
            File.Delete(file);
            try
            {
                GeneralSettings general = new GeneralSettings();
                Assert.False(general.PropertyExists("ProductDisabled"));
                Assert.Equal("", general.GetProperty("ProductDisabled"));
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void SetModuleSelectsTheSection()
        {
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule("Initializer");
            Assert.Equal("1", misc.GetProperty("ShowQSD"));
            misc.SetModule("UpdateTool");
            Assert.Equal("", misc.GetProperty("ShowQSD"));

            misc.SetProperty("SettingsTestsModule", "update tool");
            misc.Save();

            Miscellaneous other = new Miscellaneous();
            other.SetModule("Autocheck");
            Assert.Equal("", other.GetProperty("SettingsTestsModule"));
            other.SetModule("UpdateTool");
            Assert.Equal("update tool", other.GetProperty("SettingsTestsModule"));
        }

        [Fact]
        public void LockKeepsTwoWritersOfOneProcessApart()
        {
            ThreadStart writer = () =>
            {
                for (int i = 0; i < 20; i++)
                {
                    Updates updates = new Updates();
                    updates.Begin("SettingsTests.writer");
                    string text = updates.GetProperty("SettingsTestsCounter");
                    int count = text.Length == 0 ? 0 : int.Parse(text);
                    Thread.Sleep(2);
                    updates.SetProperty("SettingsTestsCounter", (count + 1).ToString());
                    updates.Commit();
                }
            };
            Thread first = new Thread(writer);
            Thread second = new Thread(writer);
            first.Start();
            second.Start();
            first.Join();
            second.Join();

            Assert.Equal("40", new Updates().GetProperty("SettingsTestsCounter"));
        }

        [Fact]
        public void BeginWaitsWhileAnotherProcessHoldsTheLock()
        {
            // another process takes the same record lock on <file>.lock that Begin takes, for one second
            Licensing licensing = new Licensing();
            ProcessStartInfo info = new ProcessStartInfo("python3",
                "-c \"import fcntl,sys,time; f=open(sys.argv[1],'a+'); fcntl.lockf(f,fcntl.LOCK_EX,1,0); print('locked'); sys.stdout.flush(); time.sleep(1)\" \"" + licensing.FileName + ".lock\"");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            using (Process other = Process.Start(info))
            {
                Assert.Equal("locked", other.StandardOutput.ReadLine());
                Stopwatch watch = Stopwatch.StartNew();
                licensing.Begin();
                watch.Stop();
                licensing.Cancel();
                other.WaitForExit();
                Assert.True(watch.ElapsedMilliseconds >= 700, "Begin returned after " + watch.ElapsedMilliseconds + " ms");
            }
        }

        [Fact]
        public void ScanSettingsKeepAreasSelectionsAndRequestAndFeedTheScanAgentConfiguration()
        {
            string file = Config.ScanXml;
            string saved = File.ReadAllText(file);
            try
            {
                Scan scan = new Scan();
                Assert.Equal(Scan.ScanningState.scan_IDLE, scan.ScanRequest);
                Assert.Equal(10, scan.SelectedDeviceScategories.Count);
                scan.Begin();
                scan.ScanArea = new List<Scan.AreaDefinition>
                {
                    new Scan.AreaDefinition { type = Scan.AreaType.Entire_Network, action = Scan.AreaAction.Include, param = "" },
                    new Scan.AreaDefinition { type = Scan.AreaType.at_ip_range, action = Scan.AreaAction.aa_dontscan, param = "10.0.0.1-10.0.0.9" }
                };
                scan.SelectedPorts[1] = false;
                scan.ScanRequest = Scan.ScanningState.Rejected;
                scan.Commit();

                Scan read = new Scan();
                Assert.Equal(Scan.ScanningState.Rejected, read.ScanRequest);
                Assert.Equal(2, read.ScanArea.Count);
                Assert.Equal(Scan.AreaType.IPRange, read.ScanArea[1].type);
                Assert.Equal(Scan.AreaAction.Except, read.ScanArea[1].action);
                Assert.Equal("10.0.0.1-10.0.0.9", read.ScanArea[1].param);
                Assert.False(read.SelectedPorts[1]);

                System.Xml.XmlDocument agentConfiguration = new System.Xml.XmlDocument();
                agentConfiguration.Load(Config.ScanXml);
                Assert.Equal("10111111", agentConfiguration.SelectSingleNode("ESECConfiguration/SelectedPorts").InnerText);
                Assert.Equal("1111111111", agentConfiguration.SelectSingleNode("ESECConfiguration/SelectedDeviceCategories").InnerText);
            }
            finally
            {
                File.WriteAllText(file, saved);
            }
        }

        [Fact]
        public void StoredPasswordsComeBackFromTheirCipherText()
        {
            StockEx stock = new StockEx();
            string cipher = stock.SetData("p@ss wörd", "<PASS_PHRASE>", "<SALT>", "SHA1", 5, "0123456789012345", 256);
            Assert.NotEqual("p@ss wörd", cipher);
            Assert.Equal("p@ss wörd", stock.GetData(cipher, "<PASS_PHRASE>", "<SALT>", "SHA1", 5, "0123456789012345", 256));

            Assert.Equal(0.0, Utils.SafeConvertToDouble("not a date"));
            Assert.Equal(43000.5, "43000.5".SafeConvertToDouble());
        }
    }
}
