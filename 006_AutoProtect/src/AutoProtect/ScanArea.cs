/*
 * Expands scan-target definitions into concrete computers and converts scan targets between text
 * and AreaDefinition form. FromScanTarget parses a "|"-separated target string into Include
 * definitions of type Range or List, and GetAreaName renders definitions as localized display
 * text. An instance holds one definition: EnumerateComputers picks domain, IP-range or comma-list
 * enumeration by its type, and each candidate passes through EnumerateComputer, which resolves it
 * by DNS and then adds or removes it according to the definition's action. The caller's list is
 * changed in place, so an Except definition only removes computers an earlier call already added.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using ESECCrmi;
using static ESECCrmi.Settings.Scan;

namespace AutoProtect
{
    public class ScanArea
    {
        /// <summary>
        /// The single area (type, action and param text) this instance enumerates. Depending on
        /// type, param holds a domain name, a "start-end" IP range or a comma-separated list.
        /// </summary>
        private AreaDefinition definition;
        /// <summary>
        /// Backing field for LocalHost, null until first use.
        /// </summary>
        private IPHostEntry localhost;

        //LocalHost
        private IPHostEntry LocalHost
        {
            get
            {
                // The DNS lookup of this machine runs on first access only, and later calls on the
                // same instance reuse the entry.
                if (localhost == null)
                {
                    localhost = Dns.GetHostEntry(Dns.GetHostName());
                }

                return localhost;
            }
        }

        public ScanArea(AreaDefinition areaDefinition)
        {
            definition = areaDefinition;
        }

        /// <summary>
        /// Adds to or removes from computers the machines the definition describes. An unrecognized
        /// type leaves the list unchanged.
        /// </summary>
        public void EnumerateComputers(List<DiscoveredComputer> computers)
        {
            GfiLogging.GFILog.LogInfo(">>");

            OpCommon.Computers.Domains domains = null;

            //specified domain for enumeration
            switch (definition.type)
            {
                //Entire_Network 
                case AreaType.Entire_Network:

                    GfiLogging.GFILog.LogInfo("Enumerate domains from entire network...");

                    // This case calls Refresh on a new Domains object. The other two domain cases
                    // instead fill DomainsList by hand with one domain.
                    domains = new OpCommon.Computers.Domains();
                    domains.Refresh();
                    EnumerateComputersFromDomains(domains, computers);

                    break;

                //Current_Domain 
                case AreaType.Current_Domain:
                    
                    domains = new OpCommon.Computers.Domains();
                    // Builds a one-domain list named after the domain this machine is joined to.
                    OpCommon.Computers.Domain currentDomain = new OpCommon.Computers.Domain();
                    currentDomain.Name = OpCommon.Computers.EnumerateComputers.GetJoinedDomain();
                    domains.DomainsList.Add(currentDomain);
                    EnumerateComputersFromDomains(domains, computers);

                    break;

                //Domain 
                case AreaType.Domain:

                    domains = new OpCommon.Computers.Domains();
                    OpCommon.Computers.Domain specifiedDomain = new OpCommon.Computers.Domain();
                    // For the Domain type, param is used as the domain name.
                    specifiedDomain.Name = definition.param;
                    domains.DomainsList.Add(specifiedDomain);
                    EnumerateComputersFromDomains(domains, computers);

                    break;
                //Range 
                case AreaType.Range:

                    EnumerateRange(computers);
                    break;

                //List 
                case AreaType.List:

                    EnumerateList(computers);
                    break;

                default:
                break;
            }

            GfiLogging.GFILog.LogInfo("<<");
        }

        /// <summary>
        /// Joins the display text of every definition with ", ". Before the first Except item it
        /// inserts the localized Except word once and restarts the separator there. For example,
        /// [Domain A, Range r, Except List x] reads "&lt;Domain&gt; A, &lt;IP range&gt; r
        /// &lt;Except&gt; &lt;Computers list&gt; x". Appending stops after the first item that
        /// pushes the length past 1000, so the result can exceed 1000 characters by one item.
        /// </summary>
        public static string GetAreaName(List<AreaDefinition> scanArea)
        {
            ModuleStrings strings = new ModuleStrings();
            strings.SetModule("RiskScan");

            string areaName = "";

            bool bIsFirst = true;
            bool bIsException = false;

            foreach (AreaDefinition item in scanArea)
            {
                if ((item.action == AreaAction.Except) && (!bIsException))
                {
                    areaName += " " + strings.GetString("IDS_Except") + " ";
                    bIsException = true;
                    // Resetting bIsFirst keeps a comma from following the Except word.
                    bIsFirst = true;
                }

                if (bIsFirst)
                {
                    bIsFirst = false;
                }
                else
                {
                    areaName += ", ";
                }

                areaName += GetAreaDefinitionAsText(item, strings);
                if (areaName.Length > 1000)
                {
                    break;
                }
            }

            return areaName;
        }

        /// <summary>
        /// Returns the localized label followed by param. For a List, only the first three names
        /// are shown and " ..." marks more, so "a,b,c,d" gives "&lt;Computers list&gt; a, b, c
        /// ...". An empty list or an unhandled type gives "".
        /// </summary>
        private static string GetAreaDefinitionAsText(AreaDefinition def, ModuleStrings moduleStrings)
        {
            string areaType = "";

            switch (def.type)
            {
                case AreaType.Entire_Network:
                    areaType = moduleStrings.GetString("IDS_EntireNetwork");
                    break;
                case AreaType.Current_Domain:
                    areaType = moduleStrings.GetString("IDS_CurrentDomain");
                    break;
                case AreaType.Domain:
                    areaType = moduleStrings.GetString("IDS_Domain") + " " + def.param;
                    break;
                case AreaType.Range:
                    areaType = moduleStrings.GetString("IDS_IPRange") + " " + def.param;
                    break;
                case AreaType.List:
                    // RemoveEmptyEntries makes "a,,b" count as two names.
                    string[] computers = def.param.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    if (computers.Length > 0)
                    {
                        areaType = moduleStrings.GetString("IDS_ComputersList") + " " + computers[0];
                        if (computers.Length > 1)
                        {
                            areaType += ", " + computers[1];
                        }

                        if (computers.Length > 2)
                        {
                            areaType += ", " + computers[2];
                        }

                        if (computers.Length > 3)
                        {
                            areaType += " ...";
                        }
                    }
                    break;

            }
            
            return areaType;
        }

        /// <summary>
        /// Each comma-separated entry, whether a name or IP text, goes through EnumerateComputer as
        /// written.
        /// </summary>
        private void EnumerateList(List<DiscoveredComputer> computers)
        {
            string[] compList = definition.param.Split(',');
            foreach (string computerName in compList)
            {
                EnumerateComputer(new DiscoveredComputer(computerName), computers);
            }
        }

        /// <summary>
        /// Refreshes every domain before reading all their computers, and passes each computer on
        /// by name.
        /// </summary>
        private void EnumerateComputersFromDomains(OpCommon.Computers.Domains domains, List<DiscoveredComputer> computers)
        {
            if (null == domains)
            {
                GfiLogging.GFILog.LogInfo("Domain is null");
                return;
            }

            domains.DomainsList.ForEach(delegate(OpCommon.Computers.Domain domain)
            {
                GfiLogging.GFILog.LogInfo("Enumerate computers from {0}...", domain.Name);
                domain.Refresh();
            });

            domains.GetAllComputers().ForEach(delegate(OpCommon.Computers.Computer computer)
            {
                EnumerateComputer(new DiscoveredComputer(computer.Name), computers);
            });
        }

        private void EnumerateRange(List<DiscoveredComputer> computers)
        {
            try
            {
                string[] range = definition.param.Split('-');

                int[] startIp = GetIPParts(range[0]);
                int[] endIp = GetIPParts(range[1]);

                int[] currentIp = startIp;

                string ipAddress = GetIpAsString(currentIp);
                // An empty string is the end-of-range signal from GetNextIpInRange.
                while (ipAddress != "")
                {
                    EnumerateComputer(new DiscoveredComputer(ipAddress), computers);

                    ipAddress = GetNextIpInRange(currentIp, endIp);
                }
            }
            catch (Exception)
            {
                GfiLogging.GFILog.LogError("Failed to parse range: {0}", definition.param);
                //ignore exceptions
            }
        }

        /// <summary>
        /// Add or remove eumerated computer from list. Only if computer is not present is method add new item.
        /// parameter computer has only one name of ip adress, this method will try to resolve name. 
        /// i othis parameter is ip, tries to resolve computer name.
        /// </summary>
        /// <param name="computer"></param>
        /// <param name="computers"></param>
        private void EnumerateComputer(DiscoveredComputer computer, List<DiscoveredComputer> computers)
        {
            // Resolving first fills in name and addresses, so a computer given by IP can match an
            // entry given by name.
            GetComputerInfo(computer);

            int index = computers.FindIndex(delegate(DiscoveredComputer item)
            {
                try
                {

                    if (item.name.Equals(computer.name, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }

                    if (item.ips == null || computer.ips == null)
                        return false;

                    return (from string ip in item.ips
                            where computer.ips.Contains(ip) 
                            select ip).Any();
                }
                catch (Exception)
                {
                    //ignore
                }
                return false;
            });

            //add
            if (definition.action == AreaAction.Include)
            {
                if (index == -1)
                {
                    GfiLogging.GFILog.LogInfo("Add {0}({1}) to list",
                        computer.name, computer.ips == null ? string.Empty : computer.ips[0]);

                    computers.Add(computer);
                }
            }
            //remove
            else
            {
                if (index != -1)
                {
                    GfiLogging.GFILog.LogInfo("Remove {0}({1}) from list",
                        computer.name, computer.ips == null ? string.Empty : computer.ips[0]);
                    
                    computers.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns the address after currentIp as text and increments currentIp in place. Once
        /// currentIp is no longer below endIp, it returns "".
        /// </summary>
        private string GetNextIpInRange(int[] currentIp, int[] endIp)
        {
            bool bIsInRange = false;
            // Stops once the current address reaches the end, comparing the octets from the first
            // as the address's digits.
            for (int i = 0; i < endIp.Length; i++)
            {
                if (currentIp[i] < endIp[i])
                {
                    bIsInRange = true;
                    break;
                }
                if (currentIp[i] > endIp[i])
                {
                    break;
                }
            }

            if (!bIsInRange)
            {
                return "";
            }

            int index = endIp.Length;
            while (index > 0)
            {
                index--;
                currentIp[index]++;
                if (currentIp[index] <= 255)
                {
                    break;
                }

                currentIp[index] = 0;
            }

            return GetIpAsString(currentIp);
        }

        private static string GetIpAsString(int[] currentIp)
        {
            StringBuilder strIp = new StringBuilder();

            // A dot goes before every octet except the first.
            for (int i = 0; i < currentIp.Length; i++)
            {
                if (strIp.ToString() != "")
                {
                    strIp.Append(".");
                }
                strIp.Append(currentIp[i]);
            }
            return strIp.ToString();
        }

        /// <summary>
        /// Always returns four octets. Missing or non-numeric parts become 0 because TryParse sets
        /// its output to 0 on failure, so "10.1" gives [10, 1, 0, 0].
        /// </summary>
        private static int[] GetIPParts(string ip)
        {
            string[] parts = ip.Split('.');
            int[] ipParts = new int[4];
            for (int i = 0; i < parts.Length; i++)
            {
                int part = 0;
                int.TryParse(parts[i], out part);
                ipParts[i] = part;
            }
            return ipParts;
        }

        /// <summary>
        /// Resolve netBIOS name for given computer. This method is called once when
        /// we are about to add computer in found computer list thus result is not
        /// cached
        /// </summary>
        /// <param name="computer"></param>
        private void GetComputerInfo(DiscoveredComputer computer)
        {
            try
            {
                IPAddress addr;

                //parameter is IP
                if (IPAddress.TryParse(computer.name, out addr))
                {
                    //IP is local host, name is defined
                    if (LocalHost.AddressList.Contains(addr))
                    {
                        int pos = LocalHost.HostName.IndexOf('.');

                        computer.name = (pos != -1)
                            ? LocalHost.HostName.Substring(0, pos)
                            : LocalHost.HostName;

                        computer.ips = (
                            from item in LocalHost.AddressList
                            select item.ToString()).ToList();
                    }

                    //IP, no name
                    else
                    {
                        // Other addresses get no reverse lookup, so the name stays the IP text.
                        computer.ips = new List<string>();
                        computer.ips.Add(addr.ToString());
                    }
                }

                //parameter is computer name
                else
                {
                    // Only the exact lowercase "localhost" uses the cached local entry; any other
                    // name is resolved by DNS.
                    IPHostEntry computerIPHostEntry = computer.name == "localhost"
                        ? LocalHost
                        : Dns.GetHostEntry(computer.name);

                    if (computer.name == "localhost")
                    {
                        int position = LocalHost.HostName.IndexOf('.');

                        computer.name = (position != -1)
                            ? LocalHost.HostName.Substring(0, position)
                            : LocalHost.HostName;
                    }
                    

                    // If DNS returns no addresses, ips is left as it was.
                    if (computerIPHostEntry.AddressList.Length > 0)
                    {
                        computer.ips = (
                            from item in computerIPHostEntry.AddressList
                            select item.ToString()).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                GfiLogging.GFILog.LogInfo("Error getting computer info for {0}: {1}",
                    computer.name, ex.Message);
            }
        }


        internal static List<AreaDefinition> FromScanTarget(string target)
        {
            List<AreaDefinition> areaList = new List<AreaDefinition>();
            try
            {
                string useTarget = target.Trim();

                // The throws in this method only route to the catch, which returns an empty list.
                if (useTarget == "")
                {
                    throw new ArgumentNullException();
                }

                string[] targets = useTarget.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // Reached by targets made only of separators, such as "|||".
                if (targets.Length == 0)
                {
                    throw new ArgumentException();
                }

                foreach (string entry in targets)
                {
                    //file: case
                    if (entry.StartsWith("file:"))
                    {
                        string filename = entry.Substring("file:".Length);
                        // Quotes are stripped only when both ends have one.
                        if (filename.StartsWith("\"") && filename.EndsWith("\""))
                            filename = filename.Substring(1, filename.Length - 2);

                        if (!File.Exists(filename))
                        {
                            throw new FileNotFoundException();
                        }

                        List<string> computerNames = ImportComputerList(filename);
                        AreaDefinition def = new AreaDefinition();
                        def.type = AreaType.List;
                        def.action = AreaAction.Include;
                        // All names from the file go into one List definition, and a file with no
                        // valid lines gives an empty param.
                        def.param = string.Join(",", computerNames.ToArray());
                        areaList.Add(def);
                    }
                    else
                    {
                        //range
                        if (entry.IndexOf('-') != -1)
                        {
                            string[] range = entry.Split("-".ToCharArray());

                            System.Net.IPAddress ipStart, ipEnd;
                            if ((range.Length == 2)
                                && IPAddress.TryParse(range[0], out ipStart)
                                && IPAddress.TryParse(range[1], out ipEnd)
                                )
                            {
                                //start must be <= end
                                if (CompareIPs(range[0], range[1]) > 0)
                                {
                                    //error: bad IP range
                                    throw new ArgumentException();
                                }
                                //valid
                                AreaDefinition rangeDef = new AreaDefinition();
                                rangeDef.type = AreaType.Range;
                                rangeDef.action = AreaAction.Include;
                                rangeDef.param = entry;
                                areaList.Add(rangeDef);

                                continue;
                            }
                        }

                        //computer name (single) or IP address
                        IPAddress addr;
                        if (!IPAddress.TryParse(entry, out addr)
                            && !entry.Equals("localhost", StringComparison.CurrentCultureIgnoreCase)
                            && !IsValidComputer(entry)
                            )
                        {
                            //error: bad IP or computer name
                            throw new ArgumentException();
                        }

                        //valid
                        AreaDefinition def = new AreaDefinition();
                        def.type = AreaType.List;
                        def.action = AreaAction.Include;
                        def.param = entry;
                        areaList.Add(def);
                    }
                }

                return areaList;
            }
            catch (Exception)
            {
                return new List<AreaDefinition>();
            }
        }

        /// <summary>
        /// Reads one entry per line and trims each. Blank and invalid lines are skipped, and a line
        /// equal to an earlier one ignoring case is dropped, so the first spelling and the file
        /// order are kept.
        /// </summary>
        private static List<string> ImportComputerList(string fileName)
        {
            List<string> list = new List<string>();
            StreamReader sr = new StreamReader(fileName);
            string line = sr.ReadLine();
            while (null != line)
            {
                line = line.Trim();
                if ("" != line)
                {
                    IPAddress addr;
                    if (IPAddress.TryParse(line, out addr) || IsValidComputer(line))
                    {
                        if (!list.Any(s => s.Equals(line, StringComparison.CurrentCultureIgnoreCase)))
                        {
                            list.Add(line);
                        }
                    }
                }
                line = sr.ReadLine();
            }
            sr.Close();
            return list;
        }

        // < 0, when ip1 < ip2
        //   0, when ip1 == ip2
        // > 0, when ip1 > ip2
        private static int CompareIPs(string ip1, string ip2)
        {
            int[] ip1Parts = GetIPParts(ip1);
            int[] ip2Parts = GetIPParts(ip2);

            for (int i = 0; i < ip1Parts.Length; i++)
            {
                if (ip1Parts[i] < ip2Parts[i])
                {
                    return -1;
                }
                else if (ip1Parts[i] > ip2Parts[i])
                {
                    return 1;
                }
            }
            return 0;

        }

        /// <summary>
        /// Accepts dot-separated labels of letters, digits and hyphens, where each label starts and
        /// ends with a letter or digit. "web-01.corp" matches, while "-x", "a..b" and names with
        /// underscores do not. Label and total lengths are not checked.
        /// </summary>
        private static bool IsValidComputer(string computerName)
        {
            string pattern = @"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$";
            return Regex.IsMatch(computerName, pattern);

        }
    }
}
