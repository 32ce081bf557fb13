using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using ESECCrmi;

namespace Security.Tests
{
    /// <summary>
    /// Puts crmiini.xml beside the test assemblies, naming a fresh temporary data and log folder,
    /// the way the programs find their own install folder.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string BinDir = Path.GetDirectoryName(typeof(TestEnvironment).Assembly.Location);
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "esec-tests-" + Guid.NewGuid().ToString("N"));
        public static readonly string DataDir = Path.Combine(Root, "Data") + Path.DirectorySeparatorChar;
        public static readonly string LogDir = Path.Combine(Root, "Logs") + Path.DirectorySeparatorChar;

        static TestEnvironment()
        {
            Directory.CreateDirectory(LogDir);
            CopyFolder(Path.Combine(BinDir, "Data"), DataDir);
            File.WriteAllText(Path.Combine(BinDir, "crmiini.xml"),
                "<Settings><Configuration section=\"CRMI\">" +
                "<DataDir>" + DataDir + "</DataDir><LogDir>" + LogDir + "</LogDir><Path>" + BinDir + Path.DirectorySeparatorChar + "</Path>" +
                "<Build>100</Build><AgentBuild>100</AgentBuild><LanguageID>1033</LanguageID><RegistryPath>SOFTWARE\\Security</RegistryPath>" +
                "</Configuration></Settings>");
        }

        /// <summary>
        /// Copies a folder of data with its sub-folders, less the lock files a running thread may hold.
        /// </summary>
        public static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
                return;
            foreach (string file in Directory.GetFiles(from))
                if (!file.EndsWith(".lock"))
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary>
        /// Puts the default data back, for tests that start from it whatever others left behind.
        /// </summary>
        public static void ResetData()
        {
            CopyFolder(Path.Combine(BinDir, "Data"), DataDir);
        }

        /// <summary>
        /// Adds a computer to the store, as the computers page does.
        /// </summary>
        public static Computer AddComputer(string name, string policyGuid, bool pending)
        {
            Computer computer = new Computer();
            computer.ComputerGuid = Guid.NewGuid().ToString();
            computer.ComputerName = name;
            computer.PolicyGuid = policyGuid;
            computer.PendingDeployment = pending;
            computer.ScheduleDeployment = pending ? DateTime.Now.ToOADate() : 0;
            Computers computers = new Computers();
            computers.Begin();
            computers.AddComputer(computer);
            computers.Commit();
            return computer;
        }

        /// <summary>
        /// Touches the static constructor before a test uses the product's classes.
        /// </summary>
        public static void Ensure() { }

        /// <summary>
        /// A loopback port that nothing listens on at the moment.
        /// </summary>
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
