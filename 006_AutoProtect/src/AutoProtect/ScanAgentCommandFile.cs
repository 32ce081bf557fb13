using System;
using System.Xml;
using Deployment;
using Deployment.NetUtils;
using LandetroLogging;

namespace AutoProtect
{
    /// <summary>
    /// Generates the command file that tells the agent installer service on the remote computer
    /// to run the scan agent (the same format as the agent deployment's commands.xml).
    /// </summary>
    internal class ScanAgentCommandFile
    {
        private const string ScanAgentApp = "scanagent.exe";

        /// <summary>
        /// Generates the command file for the remote computer.
        /// </summary>
        /// <param name="path">The temporary file to write.</param>
        /// <param name="information">The remote computer's information.</param>
        /// <param name="commandLineParams">The scan agent's options (device categories, ports, policy).</param>
        public static void BuildCommandsFile(string path, RemoteInformation information, string commandLineParams)
        {
            try
            {
                // create a command file used to communicate with the remote agent installer service
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<deployment><commands></commands></deployment>");
                XmlNode commands = doc.SelectSingleNode("/deployment/commands");

                // run the scan agent; it leaves scanResult.xml and logScanAgent.csv in its folder
                string cmd = String.Format("{0} {1}", ScanAgentApp, commandLineParams);
                LANDETROLog.LogInfo("Scan agent command for {0} ({1}): {2}", information.WindowsVersion, information.IsX64System ? "x64" : "x86", cmd);

                XmlNode node = doc.CreateElement("cmd");
                XmlAttribute attr = doc.CreateAttribute("file");
                node.InnerText = cmd;
                attr.InnerText = ScanAgentApp;
                node.Attributes.Append(attr);
                commands.AppendChild(node);

                // save the command file to disk
                doc.Save(path);
            }
            catch (Exception ex)
            {
                throw new CommandsFileException("Failed to build the temporary command file", ex);
            }
        }
    }
}
