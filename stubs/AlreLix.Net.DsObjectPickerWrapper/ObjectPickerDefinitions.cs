// Stand-in for the object-picker definitions that the AlreLix.Net.DsObjectPickerWrapper files in
// 014 and ObjectPickerUtilities use but the repository lacks (the Windows SDK's DSOP_* types, the
// picker interface and ADObject). Values are the Windows SDK ones.
using System;
using System.Runtime.InteropServices;

namespace AlreLix.Net.DsObjectPickerWrapper
{
    #region TYMED
    /// <summary>
    /// Storage medium of a data transfer; the picker hands its selection in global memory.
    /// </summary>
    public enum TYMED
    {
        TYMED_HGLOBAL = 1
    }
    #endregion

    #region DSOP_SCOPE_TYPE
    /// <summary>
    /// Where the picker looks for objects; the same values as DSOP_SCOPE_TYPE_FLAGS.
    /// </summary>
    public enum DSOP_SCOPE_TYPE : uint
    {
        DSOP_SCOPE_TYPE_TARGET_COMPUTER = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_TARGET_COMPUTER,
        DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN,
        DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN,
        DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN,
        DSOP_SCOPE_TYPE_GLOBAL_CATALOG = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_GLOBAL_CATALOG,
        DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN,
        DSOP_SCOPE_TYPE_WORKGROUP = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_WORKGROUP
    }
    #endregion

    #region DSOP_FILTER_FLAGS_FOR_SELECT_USERS
    /// <summary>
    /// Object kinds shown in uplevel (Active Directory) scopes; the same values as
    /// DSOP_FILTER_FLAGS_FLAGS.
    /// </summary>
    public enum DSOP_FILTER_FLAGS_FOR_SELECT_USERS : uint
    {
        DSOP_FILTER_USERS = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_USERS,
        DSOP_FILTER_UNIVERSAL_GROUPS_DL = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_UNIVERSAL_GROUPS_DL,
        DSOP_FILTER_UNIVERSAL_GROUPS_SE = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_UNIVERSAL_GROUPS_SE,
        DSOP_FILTER_GLOBAL_GROUPS_DL = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_GLOBAL_GROUPS_DL,
        DSOP_FILTER_GLOBAL_GROUPS_SE = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_GLOBAL_GROUPS_SE,
        DSOP_FILTER_DOMAIN_LOCAL_GROUPS_DL = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_DL,
        DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE,
        DSOP_FILTER_COMPUTERS = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_COMPUTERS
    }
    #endregion

    #region DSOP_DOWNLEVEL_FILTER_FLAGS
    /// <summary>
    /// Object kinds shown in downlevel (Windows NT) scopes. Every value has the high bit set.
    /// </summary>
    public enum DSOP_DOWNLEVEL_FILTER_FLAGS : uint
    {
        DSOP_DOWNLEVEL_FILTER_USERS = 0x80000001,
        DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS = 0x80000002,
        DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS = 0x80000004,
        DSOP_DOWNLEVEL_FILTER_COMPUTERS = 0x80000008,
        DSOP_DOWNLEVEL_FILTER_WORLD = 0x80000010,
        DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS = 0x80020000
    }
    #endregion

    #region DSOP_FILTER_FLAGS
    /// <summary>
    /// Uplevel filter of a scope.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_UPLEVEL_FILTER_FLAGS
    {
        public uint flBothModes;
    }

    /// <summary>
    /// The object kinds a scope shows: uplevel flags (DSOP_FILTER_FLAGS_FOR_SELECT_USERS) and
    /// downlevel flags (DSOP_DOWNLEVEL_FILTER_FLAGS).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DSOP_FILTER_FLAGS
    {
        public DSOP_UPLEVEL_FILTER_FLAGS Uplevel;
        public uint flDownlevel;
    }
    #endregion

    #region DSOP_INIT_INFO
    /// <summary>
    /// Picker settings: the scopes (an array of DSOP_SCOPE_INIT_INFO at aDsScopeInfos) and the
    /// options (DSOP_INIT_INFO_FLAGS).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct DSOP_INIT_INFO
    {
        public uint cbSize;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pwzTargetComputer;
        public uint cDsScopeInfos;
        public IntPtr aDsScopeInfos;
        public uint flOptions;
        public uint cAttributesToFetch;
        public IntPtr apwzAttributeNames;
    }
    #endregion

    #region IDsObjectPicker
    /// <summary>
    /// The directory object picker: Initialize with the settings, then InvokeDialog. The data
    /// object is null when the user cancels; otherwise it gives the selection list
    /// (CFSTR_DSOP_DS_SELECTION_LIST) in global memory.
    /// </summary>
    public interface IDsObjectPicker
    {
        int Initialize(ref DSOP_INIT_INFO pInitInfo);

        int InvokeDialog(IntPtr hwndParent, out IDataObject lpDataObject);
    }
    #endregion

    #region ADObject
    /// <summary>
    /// One object picked through ObjectPickerWrapper.
    /// </summary>
    public class ADObject
    {
        private string name;
        private string upn;
        private string className;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string UPN
        {
            get { return upn; }
            set { upn = value; }
        }

        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }
    }
    #endregion
}
