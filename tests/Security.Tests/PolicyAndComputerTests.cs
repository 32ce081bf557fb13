using System;
using System.IO;
using System.Linq;
using ESECCrmi;
using OpCommon.Computers;
using Computer = ESECCrmi.Computer;
using Xunit;

namespace Security.Tests
{
    public class PolicyAndComputerTests
    {
        public PolicyAndComputerTests()
        {
            TestEnvironment.Ensure();
        }

        [Fact]
        public void PolicyNodesAndSubNodesAreReadBackByANewInstance()
        {
            string guid = Guid.NewGuid().ToString();
            PolicySettings policy = new PolicySettings(guid);
            Assert.True(policy.SelectNode("Logger"));
            policy.SetNodeProperty("logEventTypes", "111111");
            Assert.True(policy.AddSubNode("PowerUsers", "User"));
            policy.SetSubNodeProperty("name", "alice");
            policy.AddSubNode("PowerUsers", "User");
            policy.SetSubNodeProperty("name", "bob");
            policy.AddSubNode("EncryptionSupport/Users", "User");
            policy.SetSubNodeProperty("readAccess", "1");
            policy.Save();

            PolicySettings read = new PolicySettings(guid);
            Assert.True(read.SelectNode(""));
            Assert.Equal(guid, read.GetNodeProperty("guid"));
            Assert.True(read.SelectNode("Logger"));
            Assert.Equal("111111", read.GetNodeProperty("logEventTypes"));
            Assert.True(read.SelectNode("EncryptionSupport"));
            Assert.True(read.MoveFirstSubNode("Users/User"));
            Assert.Equal("1", read.GetSubNodeProperty("readAccess"));
            Assert.False(read.SelectNode("Shadowing"));

            // the removal loops of the policy pages rely on the next sibling becoming current
            Assert.True(read.SelectNode("PowerUsers"));
            Assert.Equal(2, read.ChildSubNodesCount("User"));
            Assert.True(read.MoveFirstSubNode("User"));
            read.RemoveSubNode();
            Assert.Equal("bob", read.GetSubNodeProperty("name"));
            Assert.False(read.MoveNextSubNode("User"));
            Assert.Equal(1, read.ChildSubNodesCount("User"));
        }

        [Fact]
        public void RemovingAUserRemovesHisCategoriesPortsAndDevices()
        {
            string guid = Guid.NewGuid().ToString();
            PolicySettings policy = new PolicySettings(guid);
            Assert.True(policy.AddNewUser("Everyone"));
            Assert.False(policy.AddNewUser("everyone"));
            policy.AddNewUserDeviceCategory("2");
            policy.SetUserDeviceCategoryProperty("readAccess", "1");
            policy.AddSubNode("Users/User", "Port");
            policy.SetSubNodeProperty("id", "0");
            policy.AddSubNode("Users/User", "Device");
            policy.SetSubNodeProperty("id", "dev-1");
            policy.SetSubNodeProperty("serial", "S1;S2");
            Assert.True(policy.AddNewUser("Operators"));
            policy.AddNewUserDeviceCategory("5");
            policy.Save();

            PolicySettings read = new PolicySettings(guid);
            Assert.True(read.MoveToUser(read.GetUserIndex("Everyone")));
            Assert.Equal(1, read.UserDeviceCategoriesNodesCount());
            Assert.Equal(1, read.UserPortNodesCount());
            var device = read.GetFirstUserDevice();
            Assert.Equal("S1;S2", device.Serial);
            device.WriteAccess = 1;
            read.UpdateUserDevice(device);
            Assert.Equal(1, read.GetUserDevice(0).WriteAccess);
            Assert.Null(read.GetNextUserDevice());

            read.RemoveUser("Everyone");
            read.Save();

            PolicySettings after = new PolicySettings(guid);
            Assert.Equal(-1, after.GetUserIndex("Everyone"));
            Assert.True(after.MoveFirstUser());
            Assert.Equal("Operators", after.GetUserProperty("name"));
            Assert.Equal(1, after.UserDeviceCategoriesNodesCount());
            Assert.Equal(0, after.UserPortNodesCount());
            Assert.Equal(0, after.UserDeviceNodesCount());
            Assert.False(after.MoveNextUser());
        }

        [Fact]
        public void RemovedPolicyLosesItsSettingsFileOnlyWhenCommitted()
        {
            Policies policies = new Policies();
            policies.Begin();
            policies.AddPolicy("Laptops");
            policies.Commit();
            Assert.True(policies.MoveToPolicy("laptops"));
            string guid = policies.GetProperty("PolicyGUID");
            Assert.Equal(guid, policies.PolicyNameExists("LAPTOPS"));
            Assert.Equal("Laptops", policies.PolicyIdExists(guid));
            new PolicySettings(guid).Save();
            string file = Path.Combine(TestEnvironment.DataDir, "Policies", guid.Replace("-", "") + ".xml");
            Assert.True(File.Exists(file));

            policies.Begin();
            policies.RemovePolicy("Laptops");
            policies.Cancel();
            Assert.True(File.Exists(file));
            Assert.NotEqual("", new Policies().PolicyNameExists("Laptops"));

            policies.Begin();
            policies.RemovePolicy("Laptops");
            policies.Commit();
            Assert.False(File.Exists(file));
            Assert.Equal("", new Policies().PolicyNameExists("Laptops"));
        }

        [Fact]
        public void ComputerChangesInsideBeginCommitAreSeenByAnotherInstance()
        {
            string guid = Guid.NewGuid().ToString();
            Computers console = new Computers("PolicyAndComputerTests.console");
            Computers service = new Computers();

            console.Begin("PolicyAndComputerTests.add");
            Assert.True(console.AddComputer(new Computer { ComputerGuid = guid, ComputerName = "PC-ADD", PendingDeployment = true, ScheduleDeployment = 43000.25 }) >= 0);
            Assert.True(console.AddComputer(new Computer { ComputerGuid = guid, ComputerName = "PC-TWIN" }) < 0);
            console.Commit();

            service.Begin();
            Assert.True(service.ComputerNameExists("pc-add"));
            Computer stored = service.GetComputerByGuid(guid);
            Assert.True(stored.PendingDeployment);
            Assert.Equal(43000.25, stored.ScheduleDeployment);
            // computers returned inside the transaction are live
            stored.PolicyGuid = "policy-1";
            Computer copy = (Computer)stored.Clone();
            copy.Alias = "reception";
            service.UpdateComputer(copy);
            service.Commit();

            console.Begin();
            Computer changed = console.GetComputerByName("PC-ADD");
            Assert.Equal("policy-1", changed.PolicyGuid);
            Assert.Equal("reception", changed.Alias);
            Assert.True(console.GetComputerCountWithAssignedPolicies() >= 1);
            console.RemoveComputer(guid);
            console.Commit();

            service.Begin();
            Assert.Null(service.GetComputerByGuid(guid));
            service.Cancel();
        }

        [Fact]
        public void GroupCursorWalksRenamesAndRemovesGroups()
        {
            ComputerGroups groups = new ComputerGroups();
            groups.Begin();
            string first = groups.AddGroup("Office");
            groups.AddGroup("Lab");
            groups.Commit();

            ComputerGroups other = new ComputerGroups();
            other.Begin();
            Assert.True(other.MoveFirstGroup());
            Assert.Equal("Office", other.GetProperty("groupName"));
            Assert.Equal(first, other.GetProperty("groupGUID"));
            Assert.True(other.MoveNextGroup());
            Assert.Equal("Lab", other.GetProperty("groupName"));
            Assert.False(other.MoveNextGroup());
            Assert.True(other.MoveToGroup("office"));
            other.SetProperty("groupName", "Front office");
            other.RemoveGroup("Lab");
            other.Commit();

            groups.Begin();
            Assert.True(groups.MoveFirstGroup());
            Assert.Equal("Front office", groups.GetProperty("groupName"));
            Assert.False(groups.MoveNextGroup());
            Assert.False(groups.MoveToGroup("Lab"));
            groups.Cancel();
        }

        [Fact]
        public void DomainsAreSavedAndLoadedWithTheJoinedDomainAndThisMachine()
        {
            string file = Path.Combine(TestEnvironment.DataDir, "toolcfg_StoredDomains.xml");
            Domains domains = new Domains();
            domains.Refresh();
            Domain joined = domains.DomainsList.Single();
            Assert.Equal(EnumerateComputers.GetJoinedDomain(), joined.Name);
            joined.Refresh();
            Assert.Contains(joined.Computers, c => c.Name == Environment.MachineName);
            Domain stored = new Domain { Name = "BRANCH" };
            stored.Computers.Add(new OpCommon.Computers.Computer("PC-BRANCH"));
            domains.DomainsList.Add(stored);
            domains.SaveToFile(file);

            Domains loaded = Domains.LoadFromFile(file);
            Assert.Equal(new[] { joined.Name, "BRANCH" }, loaded.DomainsList.Select(d => d.Name));
            loaded.Refresh();
            loaded.DomainsList[1].Refresh();
            Assert.Equal(2, loaded.DomainsList.Count);
            Assert.Equal(new[] { Environment.MachineName, "PC-BRANCH" }, loaded.GetAllComputers().Select(c => c.Name));
            Assert.Empty(Domains.LoadFromFile(file + ".missing").DomainsList);
        }
    }
}
