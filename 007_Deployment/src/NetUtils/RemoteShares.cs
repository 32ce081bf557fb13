/*
 * Manages network shares on a named computer through the Netapi32 share functions, using the level
 * 502 share record both to list and to create shares. EnumerateShares lets the API allocate one
 * buffer for all entries, copies each record into a managed list and frees the buffer. AddShare
 * builds a disk-tree record and DeleteShare removes a share by name. Each method throws
 * SharesException with the nonzero status code when its native call fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Deployment.NetUtils
{
    /// <summary>
    /// Provides methods for managing remote shares.
    /// </summary>
    internal class RemoteShares
    {
        #region External Method Declarations

        /// <summary>
        /// Returns records in a buffer that the API allocates and writes to bufPtr; that buffer has
        /// to be released with NetApiBufferFree.
        /// </summary>
        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetShareEnum(
            [MarshalAs(UnmanagedType.LPWStr)]   string ServerName,
            int level,
            ref IntPtr bufPtr,
            int prefmaxlen,
            ref int entriesread,
            ref int totalentries,
            ref int resume_handle);

        [DllImport("Netapi32.dll")]
        private static extern int NetApiBufferFree(IntPtr Buffer);


        [DllImport("Netapi32.dll")]
        private static extern int NetShareAdd(
	        [MarshalAs(UnmanagedType.LPWStr)]
	        string server,
	        int dwLevel,
	        ref SHARE_INFO_502 buf,
	        out int parm_err
	    );

		[DllImport("netapi32.dll")]
        private static extern int NetShareDel(
            [MarshalAs(UnmanagedType.LPWStr)]
            string server,
            [MarshalAs(UnmanagedType.LPWStr)]
            string netName,
            int reserved
        );

        #endregion

        /// <summary>
        /// STYPE_SPECIAL is a bit combined with a base value, so an administrative disk share reads
        /// as STYPE_DISKTREE | STYPE_SPECIAL and fails an equality test against STYPE_DISKTREE.
        /// </summary>
        public enum SHARE_TYPE : uint
        {
            STYPE_DISKTREE = 0,
            STYPE_PRINTQ = 1,
            STYPE_DEVICE = 2,
            STYPE_IPC = 3,
            STYPE_SPECIAL = 0x80000000,
        }

        /// <summary>
        /// Field order and widths follow the native level 502 share record, so the same layout is
        /// read from NetShareEnum and passed to NetShareAdd.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SHARE_INFO_502
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_netname;
            public SHARE_TYPE shi502_type;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_remark;
            public int shi502_permissions;
            public int shi502_max_uses;
            public int shi502_current_uses;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_path;
            [MarshalAs(UnmanagedType.LPWStr)]
            public string shi502_passwd;
            public int shi502_reserved;
            public IntPtr shi502_security_descriptor;
        }; 

        /// <summary>
        /// Gets the list of shares that exists in the specified computer.
        /// </summary>
        /// <param name="server">Remote computer to query.</param>
        /// <returns>A list of the available shares.</returns>
        public static List<SHARE_INFO_502> EnumerateShares(string server)
        {
            IntPtr ptrSIStruct = IntPtr.Zero;
            // Used as the stride between records: 72 bytes in a 64-bit process and 40 in a 32-bit
            // one, given this field layout and padding.
            int dwStructSize = Marshal.SizeOf(typeof(SHARE_INFO_502));

            int dwEntriesread = 0;
            int dwTotalentries = 0;
            int dwResumehandle = 0;

            List<SHARE_INFO_502> shareInfoList = new List<SHARE_INFO_502>();

            // A preferred maximum of -1 asks the API to allocate room for every entry at once, so
            // only one call is made and the resume handle is not passed back.
            int retVal = NetShareEnum(server, 502, ref ptrSIStruct,
                -1, ref dwEntriesread, ref dwTotalentries, ref dwResumehandle);

            if (retVal == 0)
            {
                IntPtr currentPtr = ptrSIStruct;
                for (int i = 0; i < dwEntriesread; i++)
                {
                    SHARE_INFO_502 shinfo502;

                    // With three entries in a 64-bit process, records are read at offsets 0, 72
                    // and 144. Each LPWStr field is copied into a managed string, so names and
                    // paths remain valid after the buffer is freed.
                    shinfo502 = (SHARE_INFO_502)Marshal.PtrToStructure(currentPtr, typeof(SHARE_INFO_502));
                    shareInfoList.Add(shinfo502);
                    // Steps through the buffer by the managed struct size.
                    currentPtr = new IntPtr(currentPtr.ToInt64() + dwStructSize);
                }

                NetApiBufferFree(ptrSIStruct);
            }
            else
            {
                throw new SharesException("Failed to enumerate shares", retVal);
            }

            return shareInfoList;
        }

        /// <summary>
        /// Adds a new share to the remote computer.
        /// </summary>
        /// <param name="server">Remote computer to add the share to.</param>
        /// <param name="shareName">Name of the share.</param>
        /// <param name="sharePath">Path on the remote computer to share.</param>
        public static void AddShare(string server, string shareName, string sharePath)
        {
            SHARE_INFO_502 shinfo502;

            shinfo502 = new SHARE_INFO_502();

            shinfo502.shi502_netname = shareName;
            shinfo502.shi502_type = SHARE_TYPE.STYPE_DISKTREE;
            shinfo502.shi502_remark = "";
            shinfo502.shi502_permissions = 0;
            // A value of -1 places no limit on concurrent connections.
            shinfo502.shi502_max_uses = -1;
            shinfo502.shi502_current_uses = 0;
            shinfo502.shi502_path = sharePath;
            shinfo502.shi502_passwd = null;
            shinfo502.shi502_reserved = 0;
            shinfo502.shi502_security_descriptor = IntPtr.Zero;

            int dwParmErr = 0;
			int iRetVal = NetShareAdd(server, 502, ref shinfo502, out dwParmErr);

			if (iRetVal != 0) 
            {
                throw new SharesException("Failed to add share", iRetVal);
            }
        }

        /// <summary>
        /// Deletes the specified share in the remote computer.
        /// </summary>
        /// <param name="server">Remote computer.</param>
        /// <param name="shareName">The share to delete.</param>
        public static void DeleteShare(string server, string shareName)
        {
		    // The third argument is reserved and passed as zero; any nonzero status, such as for a
		    // share name that does not exist, becomes a SharesException.
		    int iRetVal = NetShareDel(server, shareName, 0);
			
			if (iRetVal != 0)
			{
                throw new SharesException("Failed to delete share", iRetVal);
			}
        }
    }
}
