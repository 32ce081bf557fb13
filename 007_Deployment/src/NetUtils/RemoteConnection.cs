using System;
using System.Net;
using System.Runtime.InteropServices;
using LandetroLogging;

namespace Deployment.NetUtils
{
    /// <summary>
    /// Provides an authenticated connection to a remote computer (its IPC$ share), through which
    /// the remote registry, shares and services are reached with the given account.
    /// </summary>
    internal class RemoteConnection
    {
        #region External Method Declarations

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetAddConnection2(ref NETRESOURCE lpNetResource, string lpPassword, string lpUserName, int dwFlags);

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        private static extern int WNetCancelConnection2(string lpName, int dwFlags, bool fForce);

        #endregion

        private const int RESOURCETYPE_ANY = 0x00000000;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NETRESOURCE
        {
            public int dwScope;
            public int dwType;
            public int dwDisplayType;
            public int dwUsage;
            public string lpLocalName;
            public string lpRemoteName;
            public string lpComment;
            public string lpProvider;
        }

        /// <summary>
        /// The remote name of the open connection, null when none is open.
        /// </summary>
        private string remoteName;

        /// <summary>
        /// Determines whether the name denotes this computer ("localhost", ".", the loopback
        /// address or this computer's name).
        /// </summary>
        /// <param name="computer">Computer name or address.</param>
        public static bool IsLocalComputer(string computer)
        {
            if (String.IsNullOrEmpty(computer))
                return false;

            string name = computer.Trim();
            if (name == "." ||
                String.Compare(name, "localhost", true) == 0 ||
                String.Compare(name, Environment.MachineName, true) == 0 ||
                String.Compare(name, Dns.GetHostName(), true) == 0)
            {
                return true;
            }

            IPAddress address;
            return IPAddress.TryParse(name, out address) && IPAddress.IsLoopback(address);
        }

        /// <summary>
        /// Opens a connection to the remote computer.
        /// </summary>
        /// <param name="computer">The remote computer name.</param>
        /// <param name="inheritSecContext">True if the account of this process is used; the user and password are then ignored.</param>
        /// <param name="user">Account used to authenticate to the remote computer.</param>
        /// <param name="plainPassword">The account's password.</param>
        public void OpenConnection(string computer, bool inheritSecContext, string user, string plainPassword)
        {
            // Just in case a connection is already open, close it first.
            CloseConnection();

            NETRESOURCE resource = new NETRESOURCE();
            resource.dwType = RESOURCETYPE_ANY;
            resource.lpRemoteName = String.Format(@"\\{0}\IPC$", computer);

            LANDETROLog.LogInfo("Connecting to {0}...", resource.lpRemoteName);

            int result = inheritSecContext
                ? WNetAddConnection2(ref resource, null, null, 0)
                : WNetAddConnection2(ref resource, plainPassword, user, 0);

            if (result != (int)ErrorCodes.NO_ERROR && result != (int)ErrorCodes.ERROR_DEVICE_ALREADY_REMEMBERED)
            {
                throw new System.ComponentModel.Win32Exception(result);
            }

            remoteName = resource.lpRemoteName;
        }

        /// <summary>
        /// Closes the connection opened by OpenConnection; nothing happens when none is open.
        /// </summary>
        public void CloseConnection()
        {
            if (remoteName == null)
                return;

            try
            {
                WNetCancelConnection2(remoteName, 0, true);
            }
            catch (Exception e)
            {
                LANDETROLog.LogError("Failed to close the connection to {0}: {1}", remoteName, e.Message);
            }
            remoteName = null;
        }
    }
}
