/*
 * Writes an XML command file that lists, in the order they run, the shell commands a remote agent
 * service runs to install or remove the agent. BuildCommandsFile starts from a fixed
 * deployment/commands skeleton and appends one cmd element per command through CreateCommand. It
 * then saves the document to the given path. An install may first queue an uninstall of an older
 * agent, then the MSI install, then an optional reboot prompt, all decided from RemoteInformation
 * and CommonInfo. Any failure surfaces as CommandsFileException with the original error inside.
 */
using System;
using System.Xml;
using Deployment.NetUtils;
using GfiLogging;
using ESECCrmi;

namespace Deployment
{
    /// <summary>
    /// Generate a command file that contains the shell 
    /// commans needed to execute a certain deployment type 
    /// on the remote computer.
    /// </summary>
    class AgentCommandFile
    {
        /// <summary>
        /// Generate a command file for the remote computer
        /// based on the specified type.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="type"></param>
        /// <param name="information"></param>
        public static void BuildCommandsFile(string path, ESECCrmi.DeploymentHistory.DeploymentType type, RemoteInformation information)
        {
            try
            {
                // create a command file used to communicate with the remote agent service
                string xmlData = "<deployment><commands></commands></deployment>";
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xmlData);

                // The skeleton literal always contains this path, so commands is not null here.
                XmlNode commands = doc.SelectSingleNode("/deployment/commands");
                if (type == ESECCrmi.DeploymentHistory.DeploymentType.AddAgent)
                {
                    // An installed agent at version 4.0 or later is uninstalled first when it is
                    // older than the server's version, or the same version with a lower build. For
                    // example, installed 5.0 build 100 against current 5.0 build 120 queues the
                    // uninstall. An agent below 4.0 gets no uninstall command.
                    if (information.IsAgentInstalled && DeploymentUtils.CompareVersions(information.AgentVersion, "4.0") >= 0)
                    {
                        if (DeploymentUtils.CompareVersions(information.AgentVersion, CommonInfo.CurrentVersion) < 0 ||
                            (DeploymentUtils.CompareVersions(information.AgentVersion, CommonInfo.CurrentVersion) == 0 && information.AgentBuildNumber < CommonInfo.CurrentAgentBuild))
                        {
                            string cmd = string.Format("MsiExec.exe /qn /X{0} /L*v \"%PATH%\\ESEC_v5_AgentInstallMSI.log\"", "{3FE28AA5-8140-47E4-A0D3-974F24831556}");
                            commands.AppendChild(CreateCommand(doc, cmd, ""));
                        }
                    }

                    // install the agent
                    commands.AppendChild(CreateCommand(doc, "MsiExec.exe /i EndPointSecurityAgent.msi /qn /L*v \"%PATH%\\ESEC_v5_AgentInstallMSI.log\"", "EndPointSecurityAgent.msi"));

                    // bring the reboot message
                    if (CommonInfo.RebootAfterInstall)
                    {
                        string rebootMessage = CommonInfo.RebootMessage;
                        if (rebootMessage != null)
                        {
                            // The message is embedded in a double-quoted /r argument, so its own
                            // double quotes become apostrophes. A null message formats as an empty
                            // string.
                            rebootMessage = rebootMessage.Replace("\"", "'");
                        }
                        string cmd = string.Format("snoozer.exe /r:\"{0}\" /t:1800", rebootMessage);
                        commands.AppendChild(CreateCommand(doc, cmd, "snoozer.exe"));
                        
                    }

                }
                else if (type == ESECCrmi.DeploymentHistory.DeploymentType.RemoveAgent)
                {
                    string cmd = string.Format("MsiExec.exe /qn /X{0} /L*v \"%PATH%\\ESEC_v5_AgentInstallMSI.log\"", "{3FE28AA5-8140-47E4-A0D3-974F24831556}");
                    commands.AppendChild(CreateCommand(doc, cmd, ""));
                }
                else
                {
                    // Any type other than AddAgent or RemoveAgent ends here; because it is inside
                    // the try, it is rethrown as CommandsFileException and no file is saved.
                    throw new Exception("Invalid deployment type");
                }

                // save the command file to disk
                doc.Save(path);
            }
            catch (Exception ex)
            {
                throw new CommandsFileException("Failed to build the temporary command file", ex);
            }
        }

        /// <summary>
        /// Builds a detached cmd element whose text is the command and whose file attribute names
        /// the file it uses, or is empty. The caller appends it. The logged copy has its braces
        /// stripped, and InnerText escapes XML special characters when the document is saved.
        /// </summary>
        private static XmlNode CreateCommand(XmlDocument doc, string command, string fileAttr)
        {
            //hide GUID for debug log
            GFILog.LogInfo(command.Replace("{", "").Replace("}", ""));
            XmlNode node = doc.CreateElement("cmd");
            XmlAttribute attr = doc.CreateAttribute("file");
            node.InnerText = command;
            attr.InnerText = fileAttr;
            node.Attributes.Append(attr);
            return node;
        }

    }
}
