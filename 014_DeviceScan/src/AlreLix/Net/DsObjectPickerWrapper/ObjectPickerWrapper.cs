/*
 * Shows the directory object picker dialog and turns the user's selections into an ADObject array.
 * ShowObjectPicker gets a configured picker from Initialize, runs the dialog, and hands the
 * returned data object to ProcessSelections. Initialize fills two scope descriptions, copies them
 * into one unmanaged block, and passes that block with the option flags to the picker.
 * ProcessSelections asks for the selection list as an HGLOBAL and walks it as a count header
 * followed by DS_SELECTION records. The struct layouts here must match the native ones, because
 * they are copied byte for byte.
 */
using System;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlreLix.Net.DsObjectPickerWrapper
{
	/// <summary>
	/// Sequential layout keeps the fields in declared order, so Marshal.StructureToPtr writes each
	/// entry in the layout the native picker reads. cbSize must hold the marshalled size of this
	/// struct.
	/// </summary>
	[Serializable]
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct DSOP_SCOPE_INIT_INFO
	{
		public uint cbSize;
		public uint flType;
		public uint flScope;
		[MarshalAs(UnmanagedType.Struct)]
		public DSOP_FILTER_FLAGS FilterFlags;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string	pwzDcName;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string	pwzADsPath;
		public uint hr;			
	}

	/// <summary>
	/// One entry of the returned selection list. PtrToStructure copies its LPWStr fields into
	/// managed strings, and its marshalled size is the stride between consecutive entries.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public struct DS_SELECTION
	{
		[MarshalAs(UnmanagedType.LPWStr)]
		public string pwzName;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string	pwzADsPath;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string	pwzClass;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string	pwzUPN;
		public IntPtr pvarFetchedAttributes;
		public uint flScopeType;
	}

	public class ObjectPickerWrapper
	{
		
		/// <summary>
		/// Returns null when the dialog yields no data object or an empty list; otherwise it
		/// returns one ADObject per selected item.
		/// </summary>
		public ADObject[] ShowObjectPicker(IntPtr parentHandle)
		{    
			IDataObject dataObj = null;
			IDsObjectPicker objPicker = this.Initialize();

			objPicker.InvokeDialog(parentHandle, out dataObj);
			return this.ProcessSelections(dataObj);
		}

		private IDsObjectPicker Initialize()
		{
			DSObjectPicker objPicker = new DSObjectPicker();
			IDsObjectPicker dsObjectPicker = (IDsObjectPicker)objPicker;

			DSOP_SCOPE_INIT_INFO[] siis = new DSOP_SCOPE_INIT_INFO[2];
			
			siis[0].cbSize = (uint)Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO));

			siis[0].flType = DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_GLOBAL_CATALOG;
			siis[0].flScope = DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_STARTING_SCOPE | 
				DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_COMPUTERS;

			siis[0].FilterFlags.Uplevel.flBothModes = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_INCLUDE_ADVANCED_VIEW | 
				DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_COMPUTERS; 
			siis[0].FilterFlags.flDownlevel = 0x80000008;
			siis[0].pwzADsPath = null;
			siis[0].pwzDcName = null;
			siis[0].hr = HRESULT.S_OK;

			siis[1].cbSize = (uint)Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO));

			siis[1].flType = Convert.ToUInt32("37F", 16);
			siis[1].flScope = DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_USERS | 
				DSOP_SCOPE_INIT_INFO_FLAGS.DSOP_SCOPE_FLAG_DEFAULT_FILTER_GROUPS;
			siis[1].FilterFlags.Uplevel.flBothModes = Convert.ToUInt32("3FF", 16);
			siis[1].FilterFlags.flDownlevel = 0x80020007;
			siis[1].pwzADsPath = null;
			siis[1].pwzDcName = null;
			siis[1].hr = HRESULT.S_OK;
			
			// One contiguous unmanaged block holds both scope structs back to back, because the
			// init info takes them as a single pointer plus a count.
			IntPtr pScopeInit = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO)) * 2);
			Marshal.StructureToPtr(siis[0], pScopeInit, false);
			// The second struct starts one struct-size past the first. Doing the arithmetic
			// through ToInt64 keeps the pointer correct in 64-bit processes.
			Marshal.StructureToPtr(siis[1], new IntPtr(pScopeInit.ToInt64() + Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO))), false);
						
			DSOP_INIT_INFO initInfo = new DSOP_INIT_INFO();
			initInfo.cbSize = (uint)Marshal.SizeOf(initInfo);
			initInfo.pwzTargetComputer = null;
			// Must equal the number of structs written into pScopeInit.
			initInfo.cDsScopeInfos = 2;
			initInfo.aDsScopeInfos = pScopeInit;
			initInfo.flOptions = (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_MULTISELECT | (uint)DSOP_INIT_INFO_FLAGS.DSOP_FLAG_SKIP_TARGET_COMPUTER_DC_CHECK;			
			// No extra attributes are requested, so ProcessSelections never reads
			// DS_SELECTION.pvarFetchedAttributes.
			initInfo.cAttributesToFetch = 0;
			initInfo.apwzAttributeNames = IntPtr.Zero;
			dsObjectPicker.Initialize(ref initInfo);
			return dsObjectPicker;
		}

		private ADObject[] ProcessSelections(IDataObject dataObj)
		{
			if(dataObj == null)
				return null;

			ADObject[] retObjs = null; 

			STGMEDIUM stg = new STGMEDIUM();
			stg.tymed = (uint)TYMED.TYMED_HGLOBAL;
			stg.hGlobal = IntPtr.Zero;
			stg.pUnkForRelease = null;
			
			FORMATETC formatetc = new FORMATETC();
			// Together, this format id, lindex -1 and TYMED_HGLOBAL ask for the whole selection
			// list as one global memory block, returned in stg.hGlobal.
			formatetc.cfFormat = DataFormats.GetFormat(CLIPBOARD_FORMAT.CFSTR_DSOP_DS_SELECTION_LIST).Id;
			formatetc.ptd = (IntPtr)0;
			formatetc.dwAspect = (uint)DVASPECT.DVASPECT_CONTENT;
			formatetc.lindex = -1;
			formatetc.tymed = (uint)TYMED.TYMED_HGLOBAL;
			
			dataObj.GetData(ref formatetc, ref stg);
			// GlobalLock turns the handle into a readable pointer. The finally block below unlocks
			// it even if reading an entry throws.
			IntPtr pStg = PInvoke.GlobalLock(stg.hGlobal);
			
			try 
			{
				IntPtr pTmpStg = pStg;
				int cItems = Marshal.ReadInt32(pTmpStg);

				if(cItems > 0)
				{
					retObjs = new ADObject[cItems];
					// Skips the header's two 32-bit fields. With a count of 2, the first
					// DS_SELECTION is read at pStg + 8 and the second at pStg + 8 +
					// Marshal.SizeOf(DS_SELECTION).
					pTmpStg = new IntPtr(pTmpStg.ToInt64() + Marshal.SizeOf(typeof(uint)) * 2);
					for(int i=0; i< cItems; i++)
					{						
						DS_SELECTION ds_Selection = (DS_SELECTION) Marshal.PtrToStructure(pTmpStg, typeof(DS_SELECTION) );       
						pTmpStg = new IntPtr(pTmpStg.ToInt64() + Marshal.SizeOf(typeof(DS_SELECTION)));

						retObjs[i] = new ADObject();
						retObjs[i].Name = ds_Selection.pwzName;
						// The UPN property receives the ADs path rather than pwzUPN.
						retObjs[i].UPN = ds_Selection.pwzADsPath;
						retObjs[i].ClassName = ds_Selection.pwzClass.ToLower();
					}					
				}
			}
			finally 
			{
				PInvoke.GlobalUnlock(pStg);
			}
			// Stays null when the count is zero or negative.
			return retObjs;
		}
	}
}
