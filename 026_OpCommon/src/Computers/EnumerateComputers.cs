using System;
using System.Net.NetworkInformation;

namespace OpCommon.Computers
{
    /// <summary>
    /// The machine's place in the network.
    /// </summary>
    public static class EnumerateComputers
    {
        /// <summary>
        /// The domain the machine belongs to: its domain name, else (no domain set, which Linux
        /// reports as "(none)") the domain of its accounts.
        /// </summary>
        public static string GetJoinedDomain()
        {
            string domain = String.Empty;
            try
            {
                domain = IPGlobalProperties.GetIPGlobalProperties().DomainName ?? String.Empty;
            }
            catch (Exception)
            {
            }
            return domain.Length > 0 && domain != "(none)" ? domain : Environment.UserDomainName;
        }
    }

    /// <summary>
    /// What a scan target names.
    /// </summary>
    public enum ResolveType
    {
        /// <summary>
        /// An IPv4 address.
        /// </summary>
        IPv4
    }
}
