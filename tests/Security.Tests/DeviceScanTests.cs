using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DeviceScan;
using ESECCrmi.Settings;
using LandetroAppFramework;
using LandetroAppFramework.Interfaces;
using Xunit;
using static Security.Tests.ConsoleHost;

namespace Security.Tests
{
    /// <summary>
    /// The device scan page (idDeviceScan, part 014) as the console's framework loads it, with the
    /// requests of the Quick Start wizard and of the risk-assessment page; its dialogs are driven
    /// through their controls while they are shown modally.
    /// </summary>
    public class DeviceScanTests : IDisposable
    {
        public DeviceScanTests()
        {
            TestEnvironment.Ensure();
            RestoreDefaultScanSettings();
        }

        public void Dispose()
        {
            RestoreDefaultScanSettings();
        }

        [Fact]
        public void ScanOptionsSavedThroughThePropertyPageAreReadBackByThePageAndByANewScan()
        {
            string credentials = null, devices = null, ports = null;

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("idMonitorRiskAssessment", "idDeviceScan", "select", true);
                ColumnActionsPanel summary = Find<ColumnActionsPanel>(MainForm(), "columnActionsPanel");

                WhenShown<ScanDetailsProperties>(delegate(ScanDetailsProperties options)
                {
                    Find<CheckBox>(options, "cbLogon").Checked = true;
                    Find<TextBox>(options, "edUserName").Text = "scanner";
                    Find<TextBox>(options, "edPassword").Text = "secret";
                    Find<ListView>(options, "lvDeviceCategories").Items[0].Checked = false;
                    Find<ListView>(options, "lvPorts").Items[0].Checked = false;
                    Find<Button>(options, "btnOK").PerformClick();
                });
                summary.linkArea_LinkClicked(null, null);

                credentials = summary.linkCredentials.Text;
                devices = summary.linkDevices.Text;
                ports = summary.linkScanPorts.Text;
            });

            Assert.Equal("scanner", credentials);
            Assert.Equal("CD/DVDs, Storages, Printers, PDAs, Network Adapters, Modems, Image Acquisition, Mouse Devices, Other Devices", devices);
            Assert.Equal("Firewire, PCMCIA, Bluetooth, Serial & Parallel, Infrared, SD, Internal", ports);
            Scan scan = new Scan();
            Assert.True(scan.UseOtherCredentials);
            Assert.Equal("scanner", scan.Username);
            Assert.Equal("secret", scan.Password);
            Assert.Equal(new[] { false, true, true, true, true, true, true, true, true, true }, scan.SelectedDeviceScategories);
            Assert.Equal(new[] { false, true, true, true, true, true, true, true }, scan.SelectedPorts);
        }

        [Fact]
        public void ScanOptionsRequestEditsTheWizardsSettingsInMemoryAndRefreshShowsCommittedOnes()
        {
            Scan wizardSettings = new Scan();
            string beforeRefresh = null, afterRefresh = null;

            RunConsole(delegate(IFramework framework)
            {
                WhenShown<ScanDetailsProperties>(delegate(ScanDetailsProperties options)
                {
                    Find<CheckBox>(options, "cbLogon").Checked = true;
                    Find<TextBox>(options, "edUserName").Text = "wizard";
                    Find<Button>(options, "btnOK").PerformClick();
                });
                framework.SendRequest("initializer", "idDeviceScan", "ScanOptions", false, true, new object[] { wizardSettings });
                ColumnActionsPanel summary = Find<ColumnActionsPanel>(MainForm(), "columnActionsPanel");
                beforeRefresh = summary.linkCredentials.Text;

                // the wizard commits its settings at the end, then asks the page to reload them
                Scan scan = new Scan();
                scan.Begin();
                scan.UseOtherCredentials = wizardSettings.UseOtherCredentials;
                scan.Username = wizardSettings.Username;
                scan.Commit();
                framework.SendRequest("initializer", "idDeviceScan", "RefreshScanSettings", false, true, null);
                afterRefresh = summary.linkCredentials.Text;
            });

            Assert.True(wizardSettings.UseOtherCredentials);
            Assert.Equal("wizard", wizardSettings.Username);
            Assert.NotEqual("wizard", beforeRefresh);
            Assert.Equal("wizard", afterRefresh);
        }

        [Fact]
        public void AreaOfEachKindIsStoredAsTheCodeStoresIt()
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("idMonitorRiskAssessment", "idDeviceScan", "Select", true);
                ColumnActionsPanel summary = Find<ColumnActionsPanel>(MainForm(), "columnActionsPanel");

                WhenShown<ScanDetailsProperties>(delegate(ScanDetailsProperties options)
                {
                    AddArea(options, delegate(AreaDefinitionBuilder area)
                    {
                        Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.IPRange;
                        Find<TextBox>(area, "textBoxFrom").Text = "10.0.0.1";
                        Find<TextBox>(area, "textBoxTo").Text = "10.0.0.20";
                    });
                    AddArea(options, delegate(AreaDefinitionBuilder area)
                    {
                        Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.List;
                        foreach (string computer in new[] { "pc-01", "10.0.0.5" })
                        {
                            Find<TextBox>(area, "edTarget").Text = computer;
                            Find<Button>(area, "btnAdd").PerformClick();
                        }
                    });
                    AddArea(options, delegate(AreaDefinitionBuilder area)
                    {
                        Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.Domain;
                        Find<TextBox>(area, "textBoxDomain").Text = "CORP";
                    });
                    AddArea(options, delegate(AreaDefinitionBuilder area)
                    {
                        Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.IPRange;
                        Find<ComboBox>(area, "comboBoxAction").SelectedIndex = (int)Scan.AreaAction.Except;
                        Find<TextBox>(area, "textBoxFrom").Text = "10.0.0.7";
                        Find<TextBox>(area, "textBoxTo").Text = "10.0.0.9";
                    });
                    // an area added again with the other action takes that action
                    foreach (Scan.AreaAction action in new[] { Scan.AreaAction.Include, Scan.AreaAction.Except })
                        AddArea(options, delegate(AreaDefinitionBuilder area)
                        {
                            Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.Domain;
                            Find<ComboBox>(area, "comboBoxAction").SelectedIndex = (int)action;
                            Find<TextBox>(area, "textBoxDomain").Text = "LAB";
                        });
                    Find<Button>(options, "btnOK").PerformClick();
                });
                summary.linkArea_LinkClicked(null, null);
            });

            Assert.Equal(new[]
            {
                Area(Scan.AreaType.CurrentDomain, Scan.AreaAction.Include, ""),
                Area(Scan.AreaType.IPRange, Scan.AreaAction.Include, "10.0.0.1-10.0.0.20"),
                Area(Scan.AreaType.List, Scan.AreaAction.Include, "10.0.0.5,pc-01"),
                Area(Scan.AreaType.Domain, Scan.AreaAction.Include, "CORP"),
                Area(Scan.AreaType.IPRange, Scan.AreaAction.Except, "10.0.0.7-10.0.0.9"),
                Area(Scan.AreaType.Domain, Scan.AreaAction.Except, "LAB")
            }, new Scan().ScanArea.Select(a => Area(a.type, a.action, a.param)));
        }

        [Fact]
        public void MalformedRangeIsRefused()
        {
            bool refused = false, stayedOpen = false;

            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("idMonitorRiskAssessment", "idDeviceScan", "select", true);
                ColumnActionsPanel summary = Find<ColumnActionsPanel>(MainForm(), "columnActionsPanel");

                WhenShown<ScanDetailsProperties>(delegate(ScanDetailsProperties options)
                {
                    WhenShown<AreaDefinitionBuilder>(delegate(AreaDefinitionBuilder area)
                    {
                        Find<ComboBox>(area, "comboBoxAreaType").SelectedIndex = (int)Scan.AreaType.IPRange;
                        Find<TextBox>(area, "textBoxFrom").Text = "10.0.0.1";
                        Find<TextBox>(area, "textBoxTo").Text = "10.0.300.1";
                        WhenShown<Form>(delegate(Form message) { refused = true; message.Close(); }, "MessageBoxForm");
                        Find<Button>(area, "btnOK").PerformClick();
                        stayedOpen = area.Visible && area.DialogResult == DialogResult.None;
                        Find<Button>(area, "btnCancel").PerformClick();
                    });
                    Find<Button>(options, "buttonAdd").PerformClick();
                    Find<Button>(options, "btnOK").PerformClick();
                });
                summary.linkArea_LinkClicked(null, null);
            });

            Assert.True(refused);
            Assert.True(stayedOpen);
            Assert.Equal(new[] { Area(Scan.AreaType.CurrentDomain, Scan.AreaAction.Include, "") }, new Scan().ScanArea.Select(a => Area(a.type, a.action, a.param)));
        }

        [Fact]
        public void StartScanRecordsTheScanRequest()
        {
            RunConsole(delegate(IFramework framework)
            {
                framework.SendRequest("idMonitorRiskAssessment", "idDeviceScan", "StartScan", false, true, null);
            });

            Assert.Equal(Scan.ScanningState.scan_START, new Scan().ScanRequest);
        }

        #region Helpers

        /// <summary>
        /// Every test starts and leaves the default scan settings.
        /// </summary>
        private static void RestoreDefaultScanSettings()
        {
            File.Copy(Path.Combine(TestEnvironment.BinDir, "Data", "toolcfg_scanConfiguration.xml"),
                Path.Combine(TestEnvironment.DataDir, "toolcfg_scanConfiguration.xml"), true);
        }

        /// <summary>
        /// An area as stored: type and action by value (their names have aliases), and the parameter.
        /// </summary>
        private static string Area(Scan.AreaType type, Scan.AreaAction action, string param)
        {
            return (int)type + " " + (int)action + " " + param;
        }

        /// <summary>
        /// Adds a scan area through the area dialog, filled by fill, then closed with OK.
        /// </summary>
        private static void AddArea(ScanDetailsProperties options, Action<AreaDefinitionBuilder> fill)
        {
            WhenShown<AreaDefinitionBuilder>(delegate(AreaDefinitionBuilder area)
            {
                fill(area);
                Find<Button>(area, "btnOK").PerformClick();
            });
            Find<Button>(options, "buttonAdd").PerformClick();
        }

        #endregion
    }
}
