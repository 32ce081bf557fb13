using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DeploymentComm;
using ESECCrmi;
using OpCommon;
using Remote;
using Xunit;

namespace Security.Tests
{
    /// <summary>
    /// The service's plug-in host as OpService starts it (StartSp(true) loads the plug-ins of the
    /// install folder), with the status monitor plug-in and a console connected over IPC. The
    /// agents' messages are sent through the host as the agent-communication side would.
    /// </summary>
    public class ServiceHostTests : IDisposable
    {
        private const string DefaultPolicy = "a5c1f9d2-3b4e-4f60-8d7a-1e2b3c4d5e6f";

        private readonly string backup = Path.Combine(Path.GetTempPath(), "esec-host-backup-" + Guid.NewGuid().ToString("N"));
        private readonly ServiceProvider.ServiceProvider host = new ServiceProvider.ServiceProvider();
        private readonly List<TransferAction> received = new List<TransferAction>();
        private UIStatusMonitorComm console;

        public ServiceHostTests()
        {
            TestEnvironment.Ensure();
            TestEnvironment.CopyFolder(TestEnvironment.DataDir, backup);
        }

        public void Dispose()
        {
            if (console != null)
                console.SendUIStop();
            host.StopSp();
            Directory.Delete(TestEnvironment.DataDir, true);
            TestEnvironment.CopyFolder(backup, TestEnvironment.DataDir);
            Directory.Delete(backup, true);
        }

        [Fact]
        public void PluginsRegisterTheirProtocolsAndAnswersComeBackThroughTheHost()
        {
            host.StartSp(true);

            // "Rollover" is the status monitor's: it answers whether a console is connected
            Assert.Equal(false, host.SendData("Rollover", null, false));
            Assert.Null(host.SendData("NoPluginHandlesThis", "data", false));

            ConnectConsole();
            Assert.Equal(true, host.SendData("Rollover", null, false));
            WaitFor("Rollover");

            // sent without waiting (as the deployment plug-in sends its progress), it still reaches the console
            DeploymentStatusArgs progress = new DeploymentStatusArgs();
            progress.ComputerName = "progress-pc";
            Assert.Null(host.SendData("DeploymentEvent", progress, true));
            Assert.Equal("progress-pc", ((DeploymentStatusArgs)WaitFor("DeploymentEvent").data).ComputerName);

            // the host keeps the objects the plug-ins share: the status monitor's computer store is there
            Assert.IsType<Computers>(host.SendData("GetSharedObject", "CrmiComputers", false));
        }

        [Fact]
        public void HeartbeatOfAKnownComputerIsRecordedAndPassedToTheConsoles()
        {
            string guid = TestEnvironment.AddComputer("known-pc", DefaultPolicy, false).ComputerGuid;
            host.StartSp(true);
            ConnectConsole();

            host.SendData("BeeperEvent", Beep(guid, "known-pc", DefaultPolicy), false);

            Assert.Equal(guid, ((BeeperData)WaitFor("BeeperEvent").data).ComputerGUID);
            double beep = Utils.SafeConvertToDouble(new Beeping().GetBeep(guid));
            Assert.InRange(DateTime.FromOADate(beep), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.False(new Computers().GetComputerByGuid(guid).PendingDeployment);
            Assert.DoesNotContain(received, a => a.protocolName == "UpdateComputerEvent");
        }

        [Fact]
        public void HeartbeatWithAnotherPolicyOrNameSchedulesAnUpdate()
        {
            string guid = TestEnvironment.AddComputer("old-name", DefaultPolicy, false).ComputerGuid;
            host.StartSp(true);
            ConnectConsole();

            host.SendData("BeeperEvent", Beep(guid, "new-name", Guid.NewGuid().ToString()), false);

            Computer sent = (Computer)WaitFor("UpdateComputerEvent").data;
            Assert.Equal("new-name", sent.ComputerName);
            Computer stored = new Computers().GetComputerByGuid(guid);
            Assert.Equal("new-name", stored.ComputerName);
            Assert.True(stored.PendingDeployment);
            Assert.Equal((int)DeploymentType.dtUpdate, stored.DeploymentType);
            Assert.InRange(DateTime.FromOADate(stored.ScheduleDeployment), DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Equal(DefaultPolicy, stored.PolicyGuid);
        }

        [Fact]
        public void HeartbeatOfAnUnknownComputerAddsIt()
        {
            string guid = Guid.NewGuid().ToString();
            host.StartSp(true);
            ConnectConsole();

            host.SendData("BeeperEvent", Beep(guid, "found-pc", DefaultPolicy), false);

            Assert.Equal(guid, ((Computer)WaitFor("AddComputerEvent").data).ComputerGuid);
            Computer added = new Computers().GetComputerByGuid(guid);
            Assert.Equal("found-pc", added.ComputerName);
            Assert.Equal(DefaultPolicy, added.PolicyGuid);
            Assert.False(added.PendingDeployment);
            Assert.NotEqual("", new Beeping().GetBeep(guid));
        }

        [Fact]
        public void InvalidLicenceReportFlagsTheComputer()
        {
            string guid = TestEnvironment.AddComputer("unlicensed-pc", DefaultPolicy, false).ComputerGuid;
            host.StartSp(true);
            ConnectConsole();

            InvalidLicense report = new InvalidLicense();
            report.ComputerGuid = guid;
            host.SendData("InvalidLicense", report, false);

            Assert.Equal(guid, ((Computer)WaitFor("UpdateComputerEvent").data).ComputerGuid);
            Assert.Equal("1", new Computers().GetComputerByGuid(guid).InvalidLicense);
        }

        [Fact]
        public void FinishedDeploymentIsRecordedInComputers()
        {
            string guid = TestEnvironment.AddComputer("deployed-pc", DefaultPolicy, true).ComputerGuid;
            host.StartSp(true);

            Computer deployed = (Computer)new Computers().GetComputerByGuid(guid).Clone();
            deployed.PendingDeployment = false;
            deployed.ScheduleDeployment = 0;
            deployed.LastDeployment = DateTime.Now.ToOADate();
            host.SendData("ComputerDeployedEvent", deployed, false);

            Computer stored = new Computers().GetComputerByGuid(guid);
            Assert.False(stored.PendingDeployment);
            Assert.Equal(0, stored.ScheduleDeployment);
            Assert.Equal(deployed.LastDeployment, stored.LastDeployment, 6);
            Assert.NotEqual("", new Beeping().GetBeep(guid));
        }

        [Fact]
        public void PolicyFileWithAWrongGuidIsRepairedAndOnlyItsComputersFollow()
        {
            Policies policies = new Policies();
            policies.Begin();
            policies.AddPolicy("Repaired policy");
            string repaired = policies.GetProperty("policyGUID");
            policies.Commit();

            string wrongGuid = Guid.NewGuid().ToString();
            PolicySettings policy = new PolicySettings(repaired);
            policy.SelectNode("");
            policy.SetNodeProperty("guid", wrongGuid);
            policy.Save();

            string follower = TestEnvironment.AddComputer("follower-pc", wrongGuid.ToUpper(), false).ComputerGuid;
            string other = TestEnvironment.AddComputer("other-pc", DefaultPolicy, false).ComputerGuid;
            string none = TestEnvironment.AddComputer("no-policy-pc", "", false).ComputerGuid;

            host.StartSp(true);

            PolicySettings read = new PolicySettings(repaired);
            Assert.True(read.SelectNode(""));
            Assert.Equal(repaired, read.GetNodeProperty("guid"));
            Computers computers = new Computers();
            Assert.Equal(repaired, computers.GetComputerByGuid(follower).PolicyGuid);
            Assert.Equal(DefaultPolicy, computers.GetComputerByGuid(other).PolicyGuid);
            Assert.Equal("", computers.GetComputerByGuid(none).PolicyGuid);
        }

        private static BeeperData Beep(string guid, string name, string policyGuid)
        {
            BeeperData beep = new BeeperData();
            beep.ComputerGUID = guid;
            beep.ComputerName = name;
            beep.PolicyGUID = policyGuid;
            beep.PolicyCheckSum = "";
            return beep;
        }

        /// <summary>
        /// A console as 019 starts it: it announces itself to the status monitor over IPC.
        /// </summary>
        private void ConnectConsole()
        {
            console = new UIStatusMonitorComm();
            console.eventServerCall += action =>
            {
                lock (received)
                    received.Add(action);
            };
        }

        private TransferAction WaitFor(string protocolName)
        {
            DateTime until = DateTime.Now.AddSeconds(15);
            while (DateTime.Now < until)
            {
                lock (received)
                {
                    TransferAction found = received.Find(a => a.protocolName == protocolName);
                    if (found.protocolName != null)
                        return found;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("The console got no " + protocolName);
        }
    }
}
