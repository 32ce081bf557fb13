/*
 * Shows the Windows directory object picker dialog for users and groups or for computers, and
 * turns what the user picks into arrays of UserGroupData or ComputerData. Each browse method
 * builds six scope descriptions with SetUsersScope or SetComputersScope, copies them into
 * unmanaged memory, initializes the picker and runs its dialog against a parent window handle. It
 * then passes the returned data object to a processing method. That method fetches the selection
 * list as an HGLOBAL and walks the DS_SELECTION records after its header. For users and groups it
 * also builds a domain-qualified name from each ADsPath and looks up a string SID through
 * LookupAccountName and ConvertSidToStringSid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AlreLix.Net.DsObjectPickerWrapper;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ControlModelingEntities;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace DeviceScan
{
    public class ObjectPickerUtilities
    {
        const int NO_ERROR = 0;
        /// <summary>
        /// Win32 error code LookupAccountName reports when the SID or domain-name buffer is too
        /// small; GetSidForUser takes it as the signal to allocate buffers of the reported sizes
        /// and call again.
        /// </summary>
        const int ERROR_INSUFFICIENT_BUFFER = 122;

        #region [Get SID]

        // Definition of Structures and constants

        enum SID_NAME_USE
        {
            /// <summary>
            /// Numbering starts at 1 and the rest follow one by one, so the values run from 1 to 9
            /// (SidTypeComputer = 9), matching the Win32 SID_NAME_USE values that LookupAccountName
            /// writes into peUse.
            /// </summary>
            SidTypeUser = 1,
            SidTypeGroup,
            SidTypeDomain,
            SidTypeAlias,
            SidTypeWellKnownGroup,
            SidTypeDeletedAccount,
            SidTypeInvalid,
            SidTypeUnknown,
            SidTypeComputer
        }

        /// <summary>
        /// The binary SID goes in as a byte array, and the out pointer receives a string the system
        /// allocates; it has to be released with LocalFree, which GetSid does in its finally block.
        /// </summary>
        [DllImport("advapi32", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool ConvertSidToStringSid([MarshalAs(UnmanagedType.LPArray)]
	      byte[] pSID, out IntPtr ptrSid);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr LocalFree(IntPtr hMem);

        /// <summary>
        /// A null lpSystemName makes the lookup start on the local computer; cbSid and
        /// cchReferencedDomainName are in/out, giving the buffer sizes on entry and the needed or
        /// used sizes on return.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool LookupAccountName(string lpSystemName, string lpAccountName, [MarshalAs(UnmanagedType.LPArray)]
	byte[] Sid, ref uint cbSid, StringBuilder ReferencedDomainName, ref uint cchReferencedDomainName, out SID_NAME_USE peUse);

        /// <summary>
        /// To get Sid of the give user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="strSid"></param>
        /// <returns></returns>
        static Boolean GetSidForUser(string user, ref string strSid)
        {
            // Starting with no SID buffer and a size of zero makes the first LookupAccountName
            // call fail on purpose, reporting the sizes the real call needs.
            byte[] Sid = null;
            uint cbSid = 0;
            StringBuilder referencedDomainName = new StringBuilder();
            // The domain-name size passed in is the builder's current default capacity; the first
            // call overwrites it with the length the account's domain actually needs.
            uint cchReferencedDomainName = (uint)referencedDomainName.Capacity;
            SID_NAME_USE sidUse;
            int err = 0;

            // Invoke the function once to get SID2 and cchReferencedDomainName size information.
            if (!LookupAccountName(null, user, Sid, ref cbSid,
		      referencedDomainName, ref cchReferencedDomainName, out sidUse))
            {
                // The error code has to be read at once, right after the failing P/Invoke, because
                // later calls can overwrite the thread's last Win32 error.
                err = Marshal.GetLastWin32Error();
                if (err == ERROR_INSUFFICIENT_BUFFER)
                {
                    // Both buffers are sized from the counts the first call returned, so the
                    // second call with the same arguments can fill them.
                    Sid = new byte[cbSid];
                    referencedDomainName.EnsureCapacity((int)cchReferencedDomainName);
                    err = 0;
                    if (!LookupAccountName(null, user, Sid, ref cbSid,
				  referencedDomainName, ref cchReferencedDomainName, out sidUse))
                    {
                        err = Marshal.GetLastWin32Error();
                        // A failure on the retry returns false straight away without logging, so
                        // only errors from the first call reach the log below.
                        return false;
                    }
                }
            }

            // err is non-zero here only when the first call failed with an error other than
            // ERROR_INSUFFICIENT_BUFFER; this path logs that code and returns false.
            if (err != 0)
            {
                LandetroLogging.LANDETROLog.LogError("GetSidForUser - LookupAccountName returned error code: {0} ", err);
                return false;
            }

            // strSid is assigned only on this success path, so on any false return the caller's
            // string keeps the value it had before the call.
            strSid = GetSid(Sid);
            return true;
        }

        /// <summary>
        /// Turns a binary SID into its S-1-... text form; a conversion failure throws
        /// Win32Exception, which picks up the last Win32 error from the failed call.
        /// </summary>
        static string GetSid(byte[] sidPtr)
        {
            IntPtr strSidPtr;
            if (!ConvertSidToStringSid(sidPtr, out strSidPtr))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            else
            {
                try
                {

                    // The unmanaged text is copied into a managed string before the finally block
                    // frees it, so the returned value stays valid after LocalFree.
                    return Marshal.PtrToStringAuto(strSidPtr);
                }
                finally
                {
                    LocalFree(strSidPtr);
                }
            }
        }
        #endregion

        #region [ Process the user and group selections made by the requestr ]

        /// <summary>
        /// To Process User Group
        /// </summary>
        /// <param name="dataObj"></param>
        /// <returns></returns>
        UserGroupData[] ProcessSelections(AlreLix.Net.DsObjectPickerWrapper.IDataObject dataObj)
        {
            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.ProcessSelections>>");

            // A null data object returns null instead of an empty array; callers have to handle
            // null both here and when the list holds no items.
            if (dataObj == null)
                return null;

            UserGroupData[] arrUserGroup = null;

            STGMEDIUM stgm = new STGMEDIUM();

            stgm.tymed = (uint)TYMED.TYMED_HGLOBAL;
            stgm.hGlobal = IntPtr.Zero;
            stgm.pUnkForRelease = null;

            FORMATETC fmt_ = new FORMATETC();
            // DataFormats.GetFormat registers the selection-list clipboard format by name and
            // returns its id; lindex -1 asks for all of the data and TYMED_HGLOBAL asks for it as
            // a global memory handle.
            fmt_.cfFormat = DataFormats.GetFormat("CFSTR_DSOP_DS_SELECTION_LIST").Id;
            fmt_.ptd = IntPtr.Zero;
            fmt_.dwAspect = (uint)(DVASPECT.DVASPECT_CONTENT);
            fmt_.lindex = -1;
            fmt_.tymed = (uint)TYMED.TYMED_HGLOBAL;

            // Get all User and Group select by user
            dataObj.GetData(ref fmt_, ref stgm);

            // Locking the HGLOBAL gives a readable pointer to the DS_SELECTION_LIST block: a
            // 32-bit item count, a 32-bit fetched-attribute count, then the array of DS_SELECTION
            // records.
            IntPtr dsSelectionListPtr = PInvoke.GlobalLock(stgm.hGlobal);

            try
            {
                IntPtr tempPtr = dsSelectionListPtr;

                // retrive total users and groups selected.
                int nTotalUsersAndGroups = Marshal.ReadInt32(tempPtr);

                // A count of zero or less leaves arrUserGroup null, so an empty selection also
                // returns null.
                if (nTotalUsersAndGroups > 0)
                {
                    String strCompName = System.Environment.MachineName;
                    // The result array has one slot per reported item. The pointer then skips the
                    // two 32-bit header fields (2 × 4 = 8 bytes) to reach the first DS_SELECTION
                    // record.
                    arrUserGroup = new UserGroupData[nTotalUsersAndGroups];

                    // Skip past cItems
                    // Point to aDsSelection[] Array
                    tempPtr = (IntPtr)((long)tempPtr + Marshal.SizeOf((uint)0) * 2);

                    LandetroLogging.LANDETROLog.LogInfo("UserGroupObjectPicker.ProcessSelections - total selected users & groups : {0}", nTotalUsersAndGroups);
                    // Process for each selected user and group
                    for (int i = 0; i < nTotalUsersAndGroups; i++)
                    {
                        // Get user details in DS_SELECTION format
                        // The strings are copied into dsSelect; their unmanaged text lies in the
                        // picker's block, which is not the caller's to free piece by piece.
                        DS_SELECTION dsSelect = (DS_SELECTION)(Marshal.PtrToStructure(tempPtr, typeof(DS_SELECTION)));

                        // Move to next selected user or group
                        tempPtr = (IntPtr)((long)tempPtr + Marshal.SizeOf(typeof(DS_SELECTION)));

                        // Each record is copied out before the pointer moves on by the marshalled
                        // size of DS_SELECTION, so record i is read at 8 + i × that size past the
                        // block start.
                        arrUserGroup[i] = new UserGroupData();

                        //Get computer/domain name from ADsPath
                        string domainName = dsSelect.pwzADsPath;

                        List<string> listOUs = new List<string>();

                        // Collects every OU= component in the order it appears, innermost first;
                        // for a path ending in CN=Ann,OU=Sales,OU=East,DC=x, the list becomes
                        // Sales and then East.
                        int startIndex = domainName.IndexOf("OU=");
                        int ouEnd;
                        string poppedOU;
                        while (startIndex != -1)
                        {
                            ouEnd = domainName.IndexOf(',', startIndex);
                            if (ouEnd != -1)
                            {
                                poppedOU = domainName.Substring(startIndex, ouEnd - startIndex);
                                // The OU= prefix is stripped only when text follows it, so a
                                // segment that is just "OU=" is kept as it stands.
                                if (poppedOU.Length > 3)
                                    poppedOU = poppedOU.Substring(3);

                                listOUs.Add(poppedOU);
                                startIndex = domainName.IndexOf("OU=", ouEnd + 1);
                            }
                            else
                            {
                                // The last OU component, with no comma after it, is taken from
                                // startIndex to the end of the string, with its OU= prefix, and
                                // the scan stops there.
                                listOUs.Add(domainName.Substring(startIndex));
                                break;
                            }
                        }
                        string sOUs = "";
                        int iOUindex;
                        if (listOUs.Count > 0)
                        {
                            // Walking the list backwards gives an outermost-first path with a
                            // trailing backslash after each part: [Sales, East] becomes
                            // "East\Sales\", and no OUs give "".
                            for (iOUindex = listOUs.Count - 1; iOUindex >= 0; iOUindex--)
                            {
                                sOUs = sOUs + listOUs[iOUindex] + "\\";
                            }
                        }


                        //.... random text added due to an ADsPath deviation
                        if (domainName.LastIndexOf('/') != -1)
                            domainName = domainName.Substring(0, domainName.LastIndexOf('/'));

                        //.... locate the last colon => if found grab everything after it
                        if (domainName.LastIndexOf(':') != -1)
                            domainName = domainName.Substring(domainName.LastIndexOf(':') + 1);

                        //.... locate the last slash => if found grab everything after it
                        if (domainName.LastIndexOf('/') != -1)
                            domainName = domainName.Substring(domainName.LastIndexOf('/') + 1);

                        //.... if the domain name is the computer name => blank out the name
                        if (domainName.Equals(strCompName))
                            domainName = "";

                        //.... stuff the backslash
                        if (!domainName.Equals(""))
                            domainName += "\\";

                        // The steps above cut the path at its last '/', then keep what follows the
                        // last ':' and after that the last '/'. For a path ending in
                        // ://WG/PC1/Ann, this leaves ://WG/PC1, then //WG/PC1, then PC1. PC1 is
                        // blanked if it equals the machine name; otherwise it becomes "PC1\". A
                        // class of "group" in any letter case marks the entry as a group.
                        arrUserGroup[i].IsGroup = dsSelect.pwzClass.ToLower().Equals("group");

                        // The display name joins the domain prefix, the OU path and the object
                        // name, for example "PC1\" + "" + "Ann" = "PC1\Ann", or just "Ann" for an
                        // account on this machine.
                        arrUserGroup[i].UserName = domainName + sOUs + dsSelect.pwzName;

                        string SID = "";
                        // The return value is ignored, so an account whose SID lookup fails gets
                        // an empty Sid rather than stopping the loop. Groups and local or downlevel
                        // accounts have no UPN and are looked up as domain\name.
                        GetSidForUser(String.IsNullOrEmpty(dsSelect.pwzUPN) ? domainName + dsSelect.pwzName : dsSelect.pwzUPN, ref SID);
                        arrUserGroup[i].Sid = SID;
                    }
                }
            }
            finally
            {
                // The unlock runs in finally, so the block is unlocked even if reading a record
                // throws part way through the loop.
                PInvoke.GlobalUnlock(dsSelectionListPtr);
            }

            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.ProcessSelections<<");

            // The result is null for a missing data object or an empty list; otherwise it has
            // exactly one entry per selected object, in the picker's order.
            return arrUserGroup;
        }


        /// <summary>
        /// To pass multiple attributes in pwzAttributeNames
        /// </summary>
        /// <param name="InputStrArray"></param>
        /// <returns></returns>
        public static IntPtr StringArrayToIntPtr<GenChar>(string[] InputStrArray) where GenChar : struct
        {
            // Returns an unmanaged array of pointers to copied strings. The pointer block and each
            // string come from the COM task allocator and are not freed here, so the caller owns
            // all of them.
            int nSize = InputStrArray.Length;
            IntPtr[] pIntPtrsArray = new IntPtr[nSize];

            // The block holds one pointer per string; for example, three names on a 64-bit process
            // take 3 × 8 = 24 bytes.
            int MemSize = IntPtr.Size * nSize;
            IntPtr pUnManArray = Marshal.AllocCoTaskMem(MemSize);

            for (int i = 0; i < nSize; ++i)
            {
                // GenChar picks the encoding: char gives UTF-16 copies, byte gives ANSI copies,
                // and any other struct type leaves that slot as IntPtr.Zero.
                if (typeof(GenChar) == typeof(char))
                    pIntPtrsArray[i] = Marshal.StringToCoTaskMemUni(InputStrArray[i]);
                else if (typeof(GenChar) == typeof(byte))
                    pIntPtrsArray[i] = Marshal.StringToCoTaskMemAnsi(InputStrArray[i]);
            }

            // The filled managed pointer array is copied into the unmanaged block in one call, so
            // the returned address points straight at nSize string pointers.
            Marshal.Copy(pIntPtrsArray, 0, pUnManArray, nSize);
            return pUnManArray;
        }

        #endregion

        #region [ Initialize the InitInfo to define the Objectpicker Dialog and Browse ]

        /// <summary>
        /// To Initialize Object Browser
        /// </summary>
        /// <returns></returns>
        public IDsObjectPicker InitializeObjectPickerForUsers()
        {
            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.InitializeObjectPickerForUsers>>");

            // Creating the picker object and casting it to IDsObjectPicker goes through COM
            // interop; this interface is used for both Initialize and InvokeDialog.
            DSObjectPicker objPicker = new DSObjectPicker();
            IDsObjectPicker idsObjPicker = (IDsObjectPicker)objPicker;

            // Giving six scopes.
            DSOP_SCOPE_INIT_INFO[] scopeInfos = new DSOP_SCOPE_INIT_INFO[6];

            // Of the six scopes, only the uplevel joined domain (index 1) and the downlevel joined
            // domain (index 3) get the starting-scope flag; the others are offered without it.
            SetUsersScope(ref scopeInfos[0],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_TARGET_COMPUTER),
                          false);

            SetUsersScope(ref scopeInfos[1],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN),
                          true);

            SetUsersScope(ref scopeInfos[2],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_GLOBAL_CATALOG),
                          false);

            SetUsersScope(ref scopeInfos[3],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN),
                          true);

            SetUsersScope(ref scopeInfos[4],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN),
                          false);

            SetUsersScope(ref scopeInfos[5],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN),
                          false);

            // The six structures are written one after another into an unmanaged block, the i-th
            // at i × the structure size; fDeleteOld is false because the block has never held a
            // structure.
            IntPtr scopeInfosPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)) * 6);
            Marshal.StructureToPtr(scopeInfos[0], scopeInfosPtr, false);
            Marshal.StructureToPtr(scopeInfos[1], (IntPtr)(scopeInfosPtr + Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);
            Marshal.StructureToPtr(scopeInfos[2], (IntPtr)(scopeInfosPtr + 2 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);
            Marshal.StructureToPtr(scopeInfos[3], (IntPtr)(scopeInfosPtr + 3 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);
            Marshal.StructureToPtr(scopeInfos[4], (IntPtr)(scopeInfosPtr + 4 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);
            Marshal.StructureToPtr(scopeInfos[5], (IntPtr)(scopeInfosPtr + 5 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);

            DSOP_INIT_INFO rInitInfo = new DSOP_INIT_INFO();
            // cbSize has to carry the marshalled size of the structure, as it does for each scope
            // in SetUsersScope.
            rInitInfo.cbSize = (uint)Marshal.SizeOf(rInitInfo);

            // A null target computer makes the picker work relative to the local computer.
            rInitInfo.pwzTargetComputer = null;
            // The scope count has to match the number of structures written into scopeInfosPtr;
            // the six writes above fill indices 0 to 5.
            rInitInfo.cDsScopeInfos = 6;
            rInitInfo.aDsScopeInfos = scopeInfosPtr;
            // Multiselect lets one dialog return several users and groups, which is why
            // ProcessSelections loops over a count.
            rInitInfo.flOptions = (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_MULTISELECT | (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK;

            //To retrieve the attribute values
            rInitInfo.cAttributesToFetch = 0;
            rInitInfo.apwzAttributeNames = IntPtr.Zero;

            // Initialize has to run before InvokeDialog, because the dialog uses the scopes and
            // options set up here.
            idsObjPicker.Initialize(ref rInitInfo);

            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.InitializeObjectPickerForUsers<<");

            return idsObjPicker;
        }

        /// <summary>
        /// To Inovke Userdialog Browser
        /// </summary>
        /// <param name="parentHandle"></param>
        /// <returns></returns>
        public UserGroupData[] BrowseForUsers(IntPtr parentHandle)
        {
            AlreLix.Net.DsObjectPickerWrapper.IDataObject dataObject = null;

            IDsObjectPicker idsObjPicker = InitializeObjectPickerForUsers();

            // The dialog runs modally over parentHandle; the data object it hands back goes on to
            // ProcessSelections, which returns null when that object is null.
            idsObjPicker.InvokeDialog(parentHandle, out dataObject);

            return ProcessSelections(dataObject
                );
        }

        /// <summary>
        /// To Set User Scope
        /// </summary>
        /// <param name="scope"></param>
        /// <param name="nScope"></param>
        /// <param name="bDefault"></param>
        void SetUsersScope(ref DSOP_SCOPE_INIT_INFO scope, uint nScope, bool bDefault)
        {
            // Each scope structure states its own marshalled size, which the picker needs to read
            // the array of scopes.
            scope.cbSize = (uint)Marshal.SizeOf(scope);
            scope.flType = nScope;

            // In uplevel scopes the picker shows users plus universal, global and domain-local
            // groups, each in both security and distribution kinds.
            scope.FilterFlags.Uplevel.flBothModes = (uint)(
                DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_USERS |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_UNIVERSAL_GROUPS_SE |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_UNIVERSAL_GROUPS_DL |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_GLOBAL_GROUPS_SE |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_GLOBAL_GROUPS_DL |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE |
                      DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_DL);

            // In downlevel scopes the picker shows users, the World principal, global and local
            // groups, and all well-known SIDs.
            scope.FilterFlags.flDownlevel = (uint)(
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_USERS |
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_WORLD |
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS |
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS |
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS);

            // Users and groups are both turned on in the picker's default filter, so neither has
            // to be picked from the filter list before it appears.
            scope.flScope = (uint)(DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS |
                                   DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_GROUPS);

            // bDefault adds the starting-scope flag, which makes this scope the one shown first
            // when the dialog opens.
            if (bDefault)
                scope.flScope |= (uint)DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_STARTING_SCOPE;
        }

        /// <summary>
        /// Sets up a scope the same way as SetUsersScope but limits it to computer objects, both in
        /// uplevel and downlevel modes and in the default filter.
        /// </summary>
        void SetComputersScope(ref DSOP_SCOPE_INIT_INFO scope, uint nScope, bool bDefault)
        {
            scope.cbSize = (uint)Marshal.SizeOf(scope);
            scope.flType = nScope;

            scope.FilterFlags.Uplevel.flBothModes = (uint)(
                DSOP_FILTER_FLAGS_FOR_SELECT_USERS.DSOP_FILTER_COMPUTERS);

            scope.FilterFlags.flDownlevel = (uint)(
                DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_COMPUTERS);

            scope.flScope = (uint)(DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_COMPUTERS);

            if (bDefault)
                scope.flScope |= (uint)DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_STARTING_SCOPE;
        }


        /// <summary>
        /// Builds the computer picker like the user picker but with the global catalog first, a
        /// workgroup scope and no target-computer scope; both joined-domain scopes are marked as
        /// starting scopes.
        /// </summary>
        public IDsObjectPicker InitializeObjectPickerForComputers()
        {
            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.InitializeObjectPickerForComputers>>");

            DSObjectPicker objPicker = new DSObjectPicker();
            IDsObjectPicker idsObjPicker = (IDsObjectPicker)objPicker;

            // Giving six scopes.
            DSOP_SCOPE_INIT_INFO[] scopeInfos = new DSOP_SCOPE_INIT_INFO[6];

            SetComputersScope(ref scopeInfos[0],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_GLOBAL_CATALOG),
                          false);

            SetComputersScope(ref scopeInfos[1],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN),
                          true);

            SetComputersScope(ref scopeInfos[2],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN),
                          true);

            SetComputersScope(ref scopeInfos[3],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN),
                          false);

            SetComputersScope(ref scopeInfos[4],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN),
                          false);

            SetComputersScope(ref scopeInfos[5],
                          (uint)(DSOP_SCOPE_TYPE.DSOP_SCOPE_TYPE_WORKGROUP),
                          false);

            // Here the scope array lives in a pinned managed byte buffer, so its address stays
            // fixed while the structures are written and Initialize runs.
            GCHandle gch = GCHandle.Alloc(new byte[ Marshal.SizeOf( typeof(DSOP_SCOPE_INIT_INFO)) * 6], 
                                      GCHandleType.Pinned);

            IntPtr scopeInfosPtr = gch.AddrOfPinnedObject();
  
            // Each structure is written at an offset of i × the structure size from the pinned
            // buffer's start, the same layout the user picker uses.
            Marshal.StructureToPtr(scopeInfos[0], scopeInfosPtr, true);
            Marshal.StructureToPtr(scopeInfos[1], (IntPtr)((long)scopeInfosPtr + Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), true);
            Marshal.StructureToPtr(scopeInfos[2], (IntPtr)((long)scopeInfosPtr + (2 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)))), true);
            Marshal.StructureToPtr(scopeInfos[3], (IntPtr)((long)scopeInfosPtr + (3 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)))), true);
            Marshal.StructureToPtr(scopeInfos[4], (IntPtr)((long)scopeInfosPtr + (4 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)))), true);
            Marshal.StructureToPtr(scopeInfos[5], (IntPtr)((long)scopeInfosPtr + (5 * Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)))), true);

            DSOP_INIT_INFO rInitInfo = new DSOP_INIT_INFO();
            rInitInfo.cbSize = (uint)Marshal.SizeOf(rInitInfo);

            rInitInfo.pwzTargetComputer = null;
            rInitInfo.cDsScopeInfos = 6;
            rInitInfo.aDsScopeInfos = scopeInfosPtr;
            rInitInfo.flOptions = (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_MULTISELECT | (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK;

            //To retrieve the attribute values
            rInitInfo.cAttributesToFetch = 0;
            rInitInfo.apwzAttributeNames = IntPtr.Zero;

            idsObjPicker.Initialize(ref rInitInfo);

            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.InitializeObjectPickerForComputers<<");

            // The pin is released after Initialize has returned, once the scopes have been handed
            // to the picker.
            gch.Free();

            return idsObjPicker;
        }

        /// <summary>
        /// Shows the computer picker modally over parentHandle and returns the chosen computers, or
        /// null when no data object or no selection comes back.
        /// </summary>
        public ComputerData[] BrowseForComputers(IntPtr parentHandle)
        {
            AlreLix.Net.DsObjectPickerWrapper.IDataObject dataObject = null;

            IDsObjectPicker idsObjPicker = InitializeObjectPickerForComputers();

            idsObjPicker.InvokeDialog(parentHandle, out dataObject);

            return ProcessComputerSelections(dataObject);
        }

        /// <summary>
        /// Reads the selection list the same way as ProcessSelections but keeps only the name of
        /// each record; its log text reuses the ProcessSelections and users-and-groups wording.
        /// </summary>
        private ComputerData[] ProcessComputerSelections(AlreLix.Net.DsObjectPickerWrapper.IDataObject dataObj)
        {
            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.ProcessSelections>>");

            if (dataObj == null)
                return null;

            ComputerData[] arrComputer = null;

            STGMEDIUM stgm = new STGMEDIUM();

            stgm.tymed = (uint)TYMED.TYMED_HGLOBAL;
            stgm.hGlobal = IntPtr.Zero;
            stgm.pUnkForRelease = null;

            FORMATETC fmt_ = new FORMATETC();
            fmt_.cfFormat = DataFormats.GetFormat("CFSTR_DSOP_DS_SELECTION_LIST").Id;
            fmt_.ptd = IntPtr.Zero;
            fmt_.dwAspect = (uint)(DVASPECT.DVASPECT_CONTENT);
            fmt_.lindex = -1;
            fmt_.tymed = (uint)TYMED.TYMED_HGLOBAL;

            // Get all computers selected by user
            dataObj.GetData(ref fmt_, ref stgm);

            IntPtr dsSelectionListPtr = PInvoke.GlobalLock(stgm.hGlobal);

            try
            {
                IntPtr tempPtr = dsSelectionListPtr;

                // retrive total computers selected.
                int nTotalComputers = Marshal.ReadInt32(tempPtr);

                if (nTotalComputers > 0)
                {
                    // The array has one slot per reported computer; the pointer then skips the
                    // same 8-byte header to reach the first record.
                    arrComputer = new ComputerData[nTotalComputers];

                    // Skip past cItems
                    // Point to aDsSelection[] Array
                    tempPtr = (IntPtr)((long)tempPtr + Marshal.SizeOf(typeof(UInt32)) * 2);

                    LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.ProcessSelections - total selected users & groups : {0}", nTotalComputers);
                    // Process for each selected computer
                    for (int i = 0; i < nTotalComputers; i++)
                    {
                        // Get computer details in DS_SELECTION format
                        DS_SELECTION dsSelect = (DS_SELECTION)(Marshal.PtrToStructure(tempPtr, typeof(DS_SELECTION)));

                        // Move to next selected computer
                        tempPtr = (IntPtr)((long)tempPtr + Marshal.SizeOf(typeof(DS_SELECTION)));

                        arrComputer[i] = new ComputerData();
                        // Only pwzName is kept, so a computer entry carries no domain prefix, OU
                        // path or SID.
                        arrComputer[i].ComputerName = dsSelect.pwzName;
                    }
                }
            }
            finally
            {
                // Unlocking in finally keeps the HGLOBAL from staying locked if reading a record
                // throws.
                PInvoke.GlobalUnlock(dsSelectionListPtr);
            }

            LandetroLogging.LANDETROLog.LogInfo("ObjectPickerUtilities.ProcessSelections<<");

            return arrComputer;
        }
    }
        #endregion
}
