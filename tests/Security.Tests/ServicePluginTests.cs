using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using AutoProtect;
using DeploymentComm;
using ESECCrmi;
using ESECCrmi.Settings;
using OpCommon;
using Remote;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The service's deployment (OpDeployment) and auto-protect (OpAutoProtect) plug-ins as the
    /// host loads them from the install folder, with a console connected to the status monitor
    /// over IPC. Their timers refresh every 3 seconds. Computers that cannot be reached have
    /// names under ".invalid"; the local computer is reached but lacks the agent's files.
    /// </summary>
    public class ServicePluginTests : IDisposable
    {
        private const string DefaultPolicy = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";

        private readonly string backup = Path.Combine(Path.GetTempPath(), "esec-plugins-backup-" + Guid.NewGuid().ToString("N"));
        private readonly ServiceProvider.ServiceProvider host = new ServiceProvider.ServiceProvider();
        private readonly List<TransferAction> received = new List<TransferAction>();
        private UIStatusMonitorComm console;

        public ServicePluginTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.ResetData();
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, backup);
        }

        public void Dispose()
        {
            try
            {
                if (console != null)
                    console.SendUIStop();
            }
            finally
            {
                host.StopSp();
            }
            Directory.Delete(TestEnvironment.DataDir, true);
            TestEnvironment.CopyFolder(backup, TestEnvironment.DataDir);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void DueDeploymentIsRunAndAnUnreachableComputerIsRescheduledWhileAFutureOneWaits()
        {
            string due = AddComputer("unreachable-pc.invalid", "", DateTime.Now.AddMinutes(-1));
            string future = AddComputer("later-pc.invalid", "", DateTime.Now.AddDays(1));
            double futureSchedule = new Computers().GetComputerByGuid(future).ScheduleDeployment;
            host.StartSp(true);
            ConnectConsole();

            DeploymentStatusArgs offline = WaitForDeployment(s => s.ComputerId == due && s.Message == "StatusComputerOffline");
            Assert.Equal(DeploymentHistory.StatusType.ST_ERROR, offline.Type);
            Assert.Equal(DeploymentStatus.Failed, offline.Status);
            Assert.Equal(DeploymentHistory.DeploymentType.DT_INSTALL, offline.DeploymentType);
            Assert.Contains(Deployments(), s => s.ComputerId == due && s.Type == DeploymentHistory.StatusType.Waiting);

            Computer rescheduled = new Computers().GetComputerByGuid(due);
            Assert.True(rescheduled.PendingDeployment);
            Assert.InRange(DateTime.FromOADate(rescheduled.ScheduleDeployment), DateTime.Now.AddMinutes(55), DateTime.Now.AddMinutes(61));

            Assert.DoesNotContain(Deployments(), s => s.ComputerId == future);
            Computer waiting = new Computers().GetComputerByGuid(future);
            Assert.True(waiting.PendingDeployment);
            Assert.Equal(futureSchedule, waiting.ScheduleDeployment);
        }

        [Fact]
        public void UpdateNoticeIsRelayedAndTheDueUpdateCheckStartsTheUpdateTool()
        {
            Updates updates = new Updates();
            updates.Begin();
            updates.SetProperty("NewlyInstalledUpdates", "1");
            updates.SetProperty("UpdateAtInterval", "1");
            updates.SetProperty("UpdateInterval", "Daily");
            updates.SetProperty("UpdateTime", "0");
            updates.SetProperty("LastCheck", "");
            updates.Commit();
            host.StartSp(true);
            ConnectConsole();

            WaitFor("UpdatesInstalled", a => true);
            Assert.Equal("0", new Updates().GetProperty("NewlyInstalledUpdates"));

            // update.exe, started with the options it accepts, records its check
            DateTime until = DateTime.Now.AddSeconds(60);
            DateTime lastCheck;
            while (!DateTime.TryParse(new Updates().GetProperty("LastCheck"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out lastCheck) && DateTime.Now < until)
                Thread.Sleep(200);
            Assert.Equal(DateTime.Today, lastCheck.Date);
        }

        [Fact]
        public void DiscoveryEnumeratesTheDomainsOfItsAreaAndNotTheScanArea()
        {
            string id = Guid.NewGuid().ToString("N").Substring(0, 8);
            SetScanArea(Area(Scan.AreaType.List, Scan.AreaAction.Include, "scanonly-" + id + ".invalid"));
            SetAutoProtect("AutoDiscovery", "1", "AutoDeploy", "1", "DiscoveryArea", "1", "DiscoveryDomains", "CORPA" + id + ";CORPB" + id);
            host.StartSp(true);
            ConnectConsole();

            Assert.Empty(WaitForDiscovery(DiscoveryStatus.dstPerformed).data);
            string log = ReadLog();
            Assert.Contains("Enumerate computers from CORPA" + id + "...", log);
            Assert.Contains("Enumerate computers from CORPB" + id + "...", log);
            Assert.DoesNotContain("scanonly-" + id, log);
            Assert.Equal(0, new Computers().GetComputerCount());
        }

        [Fact]
        public void DiscoveryOfTheCurrentDomainAddsNoComputerWithoutAValidLicenceKey()
        {
            SetAutoProtect("AutoDiscovery", "1", "AutoDeploy", "1", "DiscoveryArea", "0");
            int before = ReadLog().Split('\n').Length;
            host.StartSp(true);
            ConnectConsole();

            Assert.Empty(WaitForDiscovery(DiscoveryStatus.dstPerformed).data);
            string[] lines = ReadLog().Split('\n');
            // the machine itself is the computer these machines list in their domain
            Assert.Contains(lines.Skip(before), l => l.EndsWith("Enumerate computers from " + OpCommon.Computers.EnumerateComputers.GetJoinedDomain() + "...", StringComparison.Ordinal));
            Assert.Contains(lines.Skip(before), l => l.EndsWith("The licence key is not valid: the 1 discovered computer(s) are not added.", StringComparison.Ordinal));
            Assert.Equal(0, new Computers().GetComputerCount());
        }

        [Fact]
        public void RequestedScanOfARangeAListAndAnExceptAreaEndsIdleWhenTheScanEngineIsMissing()
        {
            SetScanArea(
                Area(Scan.AreaType.Range, Scan.AreaAction.Include, "192.0.2.254-192.0.3.1"),
                Area(Scan.AreaType.List, Scan.AreaAction.Include, "list-a.invalid,list-b.invalid"),
                Area(Scan.AreaType.List, Scan.AreaAction.Except, "192.0.3.0,list-b.invalid"));
            host.StartSp(true);
            Scan request = new Scan();
            request.Begin();
            request.ScanRequest = Scan.ScanningState.scan_START;
            request.Commit();

            // the native engine is not on this machine: the scan ends at once and the page stops waiting
            DateTime until = DateTime.Now.AddSeconds(30);
            while (new Scan().ScanRequest != Scan.ScanningState.scan_IDLE && DateTime.Now < until)
                Thread.Sleep(200);
            Assert.Equal(Scan.ScanningState.scan_IDLE, new Scan().ScanRequest);
            Assert.Contains("Starting the scan of 192.0.2.254|192.0.2.255|192.0.3.1|list-a.invalid...", ReadLog());
        }

        [Fact]
        public void ScanTargetGivesItsAreasAndAMalformedTargetNone()
        {
            MethodInfo fromScanTarget = typeof(ScanArea).GetMethod("FromScanTarget", BindingFlags.NonPublic | BindingFlags.Static);
            Func<string, List<Scan.AreaDefinition>> parse = t => (List<Scan.AreaDefinition>)fromScanTarget.Invoke(null, new object[] { t });

            List<Scan.AreaDefinition> areas = parse("pc-one|192.0.2.1-192.0.2.9");
            Assert.Equal(2, areas.Count);
            Assert.Equal(Scan.AreaType.List, areas[0].type);
            Assert.Equal("pc-one", areas[0].param);
            Assert.Equal(Scan.AreaType.Range, areas[1].type);
            Assert.Equal(Scan.AreaAction.Include, areas[1].action);

            Assert.Empty(parse("pc-one|192.0.2.9-192.0.2.1"));
            Assert.Empty(parse("pc-one|bad name!"));
            Assert.Empty(parse("file:\"" + Path.Combine(TestEnvironment.Root, "missing.txt") + "\""));
        }

        private static string AddComputer(string name, string policyGuid, DateTime? schedule)
        {
            Computer computer = new Computer();
            computer.ComputerGuid = Guid.NewGuid().ToString();
            computer.ComputerName = name;
            computer.PolicyGuid = policyGuid;
            computer.InheritLogonCredentials = "1";
            computer.DeploymentType = (int)DeploymentType.dtInstall;
            computer.PendingDeployment = schedule.HasValue;
            computer.ScheduleDeployment = schedule.HasValue ? schedule.Value.ToOADate() : 0;
            Computers computers = new Computers();
            computers.Begin();
            computers.AddComputer(computer);
            computers.Commit();
            return computer.ComputerGuid;
        }

        private static Scan.AreaDefinition Area(Scan.AreaType type, Scan.AreaAction action, string param)
        {
            Scan.AreaDefinition area = new Scan.AreaDefinition();
            area.type = type;
            area.action = action;
            area.param = param;
            return area;
        }

        private static void SetScanArea(params Scan.AreaDefinition[] areas)
        {
            Scan scan = new Scan();
            scan.Begin();
            scan.ScanArea = new List<Scan.AreaDefinition>(areas);
            scan.Commit();
        }

        private static void SetAutoProtect(params string[] keysAndValues)
        {
            AutoProtectSettings settings = new AutoProtectSettings();
            settings.Begin();
            for (int i = 0; i < keysAndValues.Length; i += 2)
                settings.SetProperty(keysAndValues[i], keysAndValues[i + 1]);
            settings.Commit();
        }

        private static string ReadLog()
        {
            return String.Join("\n", Directory.GetFiles(TestEnvironment.LogDir, "*.log").Select(File.ReadAllText));
        }

        private void ConnectConsole()
        {
            console = new UIStatusMonitorComm();
            console.eventServerCall += action =>
            {
                lock (received)
                    received.Add(action);
            };
        }

        private List<DeploymentStatusArgs> Deployments()
        {
            lock (received)
                return received.FindAll(a => a.protocolName == "DeploymentEvent").ConvertAll(a => (DeploymentStatusArgs)a.data);
        }

        private DeploymentStatusArgs WaitForDeployment(Predicate<DeploymentStatusArgs> match)
        {
            return (DeploymentStatusArgs)WaitFor("DeploymentEvent", a => match((DeploymentStatusArgs)a.data)).data;
        }

        private DiscoveryEntry WaitForDiscovery(DiscoveryStatus status)
        {
            return (DiscoveryEntry)WaitFor("DiscoveryStatusEvent", a => ((DiscoveryEntry)a.data).discoveryStatus == status).data;
        }

        private TransferAction WaitFor(string protocolName, Predicate<TransferAction> match)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < until)
            {
                lock (received)
                {
                    TransferAction found = received.Find(a => a.protocolName == protocolName && match(a));
                    if (found.protocolName != null)
                        return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The console got no matching " + protocolName);
        }
    }
}
