/*
 * Holds one discovered computer's name, its IP list, which starts null rather than empty, and a
 * deployment result text that starts empty.
 */
using System.Collections.Generic;
using ESECCrmi;
using General;
using LandetroLogging;

namespace AutoProtect
{
    public class DiscoveredComputer
    {
        public DiscoveredComputer(string name)
        {
            this.name = name;
            this.deploymentResult = "";
            this.ips = null;
        }

        internal string name;
        internal List<string> ips;
        internal string deploymentResult;
    }
}
