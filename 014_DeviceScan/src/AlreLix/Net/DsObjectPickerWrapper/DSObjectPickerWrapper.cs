/*
 * Holds the bit constants, HRESULT codes and clipboard format name that ObjectPickerWrapper uses
 * to fill the object picker's initialization structures and to ask the dialog for its selection
 * list. Within each flags class the values are distinct single bits, so callers combine them with
 * bitwise OR into one uint field.
 */
namespace AlreLix.Net.DsObjectPickerWrapper
{
    #region DSOP_SCOPE_TYPE_FLAGS
    /// <summary>
    /// Scope type bits, written into DSOP_SCOPE_INIT_INFO.flType to say which kinds of location a
    /// scope entry covers. ObjectPickerWrapper uses the global catalog bit for its first entry.
    /// </summary>
    public class DSOP_SCOPE_TYPE_FLAGS
	{
		public const uint DSOP_SCOPE_TYPE_TARGET_COMPUTER               = 0x00000001;
		public const uint DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN	        = 0x00000002;
		public const uint DSOP_SCOPE_TYPE_DOWNLEVEL_JOINED_DOMAIN       = 0x00000004;
		public const uint DSOP_SCOPE_TYPE_ENTERPRISE_DOMAIN             = 0x00000008;
		public const uint DSOP_SCOPE_TYPE_GLOBAL_CATALOG                = 0x00000010;
		public const uint DSOP_SCOPE_TYPE_EXTERNAL_UPLEVEL_DOMAIN       = 0x00000020;
		public const uint DSOP_SCOPE_TYPE_EXTERNAL_DOWNLEVEL_DOMAIN     = 0x00000040;
		public const uint DSOP_SCOPE_TYPE_WORKGROUP						= 0x00000080;
		public const uint DSOP_SCOPE_TYPE_USER_ENTERED_UPLEVEL_SCOPE	= 0x00000100;
		public const uint DSOP_SCOPE_TYPE_USER_ENTERED_DOWNLEVEL_SCOPE	= 0x00000200; 
	}
	#endregion
	
	#region DSOP_INIT_INFO_FLAGS
	/// <summary>
	/// Option bits for the init info's flOptions field. ObjectPickerWrapper ORs both of them
	/// together, and the multiselect bit lets the returned selection list hold more than one item.
	/// </summary>
	public class DSOP_INIT_INFO_FLAGS
	{
		public const uint DSOP_FLAG_MULTISELECT                  = 0x00000001;
		public const uint DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK = 0x00000002;
	}
	#endregion

	#region DSOP_SCOPE_FLAGS
	/// <summary>
	/// Per-scope bits for DSOP_SCOPE_INIT_INFO.flScope, such as marking which scope is shown first
	/// and which object kinds its filter preselects.
	/// </summary>
	public class DSOP_SCOPE_INIT_INFO_FLAGS
	{
		public const uint DSOP_SCOPE_FLAG_STARTING_SCOPE                    = 0x00000001;
		public const uint DSOP_SCOPE_FLAG_WANT_PROVIDER_WINNT               = 0x00000002;
		public const uint DSOP_SCOPE_FLAG_WANT_PROVIDER_LDAP                = 0x00000004;
		public const uint DSOP_SCOPE_FLAG_WANT_PROVIDER_GC                  = 0x00000008;
		public const uint DSOP_SCOPE_FLAG_WANT_SID_PATH                     = 0x00000010;
		public const uint DSOP_SCOPE_FLAG_WANT_DOWNLEVEL_BUILTIN_PATH       = 0x00000020;
		public const uint DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS              = 0x00000040;
		public const uint DSOP_SCOPE_FLAG_DEFAULT_FILTER_GROUPS             = 0x00000080;
		public const uint DSOP_SCOPE_FLAG_DEFAULT_FILTER_COMPUTERS          = 0x00000100;
		public const uint DSOP_SCOPE_FLAG_DEFAULT_FILTER_CONTACTS           = 0x00000200;
	}
	#endregion

	#region DSOP_FILTER_FLAGS
	/// <summary>
	/// Filter bits stored in FilterFlags.Uplevel.flBothModes, which select the object kinds a scope
	/// can show.
	/// </summary>
	public class DSOP_FILTER_FLAGS_FLAGS
	{
		public const uint DSOP_FILTER_INCLUDE_ADVANCED_VIEW        = 0x00000001;
		public const uint DSOP_FILTER_USERS                        = 0x00000002;
		public const uint DSOP_FILTER_BUILTIN_GROUPS               = 0x00000004;
		public const uint DSOP_FILTER_WELL_KNOWN_PRINCIPALS        = 0x00000008;
		public const uint DSOP_FILTER_UNIVERSAL_GROUPS_DL          = 0x00000010;
		public const uint DSOP_FILTER_UNIVERSAL_GROUPS_SE          = 0x00000020;
		public const uint DSOP_FILTER_GLOBAL_GROUPS_DL             = 0x00000040;
		public const uint DSOP_FILTER_GLOBAL_GROUPS_SE             = 0x00000080;
		public const uint DSOP_FILTER_DOMAIN_LOCAL_GROUPS_DL       = 0x00000100;
		public const uint DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE       = 0x00000200;
		public const uint DSOP_FILTER_CONTACTS                     = 0x00000400;
		public const uint DSOP_FILTER_COMPUTERS                    = 0x00000800;
	}
	#endregion
	
	public class HRESULT
	{
		public const int S_OK           = 0;
		public const int S_FALSE		= 1;
		/// <summary>
		/// HRESULT failure codes have the top bit set, so held as a signed int this value is
		/// negative.
		/// </summary>
		public const int E_NOTIMPL      =-2147467263;
	}

	public class CLIPBOARD_FORMAT
	{
		/// <summary>
		/// This name is registered through DataFormats.GetFormat to get the numeric format id that
		/// goes into FORMATETC.cfFormat.
		/// </summary>
		public const string CFSTR_DSOP_DS_SELECTION_LIST    = "CFSTR_DSOP_DS_SELECTION_LIST";
	}
}
