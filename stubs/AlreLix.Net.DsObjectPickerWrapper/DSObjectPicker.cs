// Stand-in for the Windows directory object picker (the DSObjectPicker COM class behind
// IDsObjectPicker), which these machines lack: a managed picker whose dialog lets the user type the
// names of users, groups or computers, handing them back as a CFSTR_DSOP_DS_SELECTION_LIST block in
// global memory, laid out as the product's parsing code (ObjectPickerUtilities, ObjectPickerWrapper)
// reads it.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlreLix.Net.DsObjectPickerWrapper
{
    #region DSObjectPicker
    /// <summary>
    /// The object picker. Initialize reads which object kinds the scopes ask for and whether
    /// several objects may be picked; InvokeDialog shows the dialog.
    /// </summary>
    public class DSObjectPicker : IDsObjectPicker
    {
        /// <summary>
        /// Downlevel filter values carry this bit besides the kinds they name.
        /// </summary>
        private const uint DownlevelFlag = 0x80000000;

        private const uint UplevelGroups = DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_BUILTIN_GROUPS
            | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_WELL_KNOWN_PRINCIPALS
            | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_UNIVERSAL_GROUPS_DL | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_UNIVERSAL_GROUPS_SE
            | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_GLOBAL_GROUPS_DL | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_GLOBAL_GROUPS_SE
            | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_DL | DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_DOMAIN_LOCAL_GROUPS_SE;

        private const uint DownlevelGroups = ((uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_LOCAL_GROUPS
            | (uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_GLOBAL_GROUPS
            | (uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_WORLD
            | (uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_ALL_WELLKNOWN_SIDS) & ~DownlevelFlag;

        private bool users;
        private bool groups;
        private bool computers;
        private bool multiSelect;

        public DSObjectPicker()
        {
        }

        /// <summary>
        /// Takes what it needs from the settings at once: the caller may release the scope array
        /// as soon as this returns.
        /// </summary>
        public int Initialize(ref DSOP_INIT_INFO pInitInfo)
        {
            users = groups = computers = false;
            multiSelect = (pInitInfo.flOptions & DSOP_INIT_INFO_FLAGS.DSOP_FLAG_MULTISELECT) != 0;
            int size = Marshal.SizeOf(typeof(DSOP_SCOPE_INIT_INFO));
            for (uint i = 0; i < pInitInfo.cDsScopeInfos; i++)
            {
                DSOP_SCOPE_INIT_INFO scope = (DSOP_SCOPE_INIT_INFO)Marshal.PtrToStructure(new IntPtr(pInitInfo.aDsScopeInfos.ToInt64() + i * size), typeof(DSOP_SCOPE_INIT_INFO));
                uint uplevel = scope.FilterFlags.Uplevel.flBothModes;
                uint downlevel = scope.FilterFlags.flDownlevel & ~DownlevelFlag;
                users |= (uplevel & DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_USERS) != 0
                    || (downlevel & (uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_USERS & ~DownlevelFlag) != 0;
                groups |= (uplevel & UplevelGroups) != 0 || (downlevel & DownlevelGroups) != 0;
                computers |= (uplevel & DSOP_FILTER_FLAGS_FLAGS.DSOP_FILTER_COMPUTERS) != 0
                    || (downlevel & (uint)DSOP_DOWNLEVEL_FILTER_FLAGS.DSOP_DOWNLEVEL_FILTER_COMPUTERS & ~DownlevelFlag) != 0;
            }
            return HRESULT.S_OK;
        }

        /// <summary>
        /// Shows the dialog over the parent window. Cancel gives a null data object and S_FALSE.
        /// </summary>
        public int InvokeDialog(IntPtr hwndParent, out IDataObject lpDataObject)
        {
            lpDataObject = null;
            using (ObjectPickerDialog dialog = new ObjectPickerDialog(users, groups, computers, multiSelect))
            {
                IWin32Window owner = hwndParent == IntPtr.Zero ? null : Control.FromHandle(hwndParent);
                if (dialog.ShowDialog(owner) != DialogResult.OK || dialog.Selection.Count == 0)
                {
                    return HRESULT.S_FALSE;
                }
                lpDataObject = new SelectionDataObject(dialog.Selection);
                return HRESULT.S_OK;
            }
        }
    }
    #endregion

    #region PickedObject
    /// <summary>
    /// One object entered in the dialog. Domain is "" when none was typed.
    /// </summary>
    internal class PickedObject
    {
        public string Domain;
        public string Name;
        /// <summary>
        /// "user", "group" or "computer".
        /// </summary>
        public string ClassName;
    }
    #endregion

    #region SelectionDataObject
    /// <summary>
    /// The picker's result. GetData puts the selection list in a new global memory block:
    /// cItems (int32), cFetchedAttributes (int32, 0), cItems DS_SELECTION records, then the records'
    /// strings, which point into the same block. The block belongs to the reader.
    /// </summary>
    internal class SelectionDataObject : IDataObject
    {
        /// <summary>
        /// GMEM_FIXED | GMEM_ZEROINIT: the handle is the block's address.
        /// </summary>
        private const uint GPTR = 0x0040;

        private readonly List<PickedObject> selection;

        public SelectionDataObject(List<PickedObject> selection)
        {
            this.selection = new List<PickedObject>(selection);
        }

        [DllImport("Kernel32.dll", EntryPoint = "GlobalAlloc")]
        private static extern IntPtr GlobalAlloc(uint uFlags, UIntPtr dwBytes);

        /// <summary>
        /// The selection list, whatever format is asked for (the picker offers only one).
        /// </summary>
        public int GetData(ref FORMATETC pFormatEtc, ref STGMEDIUM b)
        {
            int recordSize = Marshal.SizeOf(typeof(DS_SELECTION));
            int headerSize = Marshal.SizeOf(typeof(uint)) * 2;
            List<DS_SELECTION> records = selection.ConvertAll(ToSelection);
            int textSize = 0;
            foreach (DS_SELECTION record in records)
            {
                foreach (string text in Texts(record))
                    textSize += (text.Length + 1) * 2;
            }
            IntPtr block = GlobalAlloc(GPTR, new UIntPtr((uint)(headerSize + recordSize * records.Count + textSize)));
            Marshal.WriteInt32(block, 0, records.Count);
            Marshal.WriteInt32(block, 4, 0);
            long textAt = block.ToInt64() + headerSize + recordSize * records.Count;
            for (int i = 0; i < records.Count; i++)
            {
                // the four string pointers lead the record; the zeroed block ends each text
                IntPtr recordAt = new IntPtr(block.ToInt64() + headerSize + i * recordSize);
                string[] texts = Texts(records[i]);
                for (int field = 0; field < texts.Length; field++)
                {
                    Marshal.WriteIntPtr(recordAt, field * IntPtr.Size, new IntPtr(textAt));
                    Marshal.Copy(texts[field].ToCharArray(), 0, new IntPtr(textAt), texts[field].Length);
                    textAt += (texts[field].Length + 1) * 2;
                }
                Marshal.WriteInt32(recordAt, (int)Marshal.OffsetOf(typeof(DS_SELECTION), "flScopeType"), (int)records[i].flScopeType);
            }
            b.tymed = (uint)TYMED.TYMED_HGLOBAL;
            b.hGlobal = block;
            b.pUnkForRelease = null;
            return HRESULT.S_OK;
        }

        /// <summary>
        /// The record of one object as the picker gives it for a Windows NT scope: the ADsPath
        /// WinNT://DOMAIN/name, with this computer's name as the domain of local accounts; the UPN
        /// name@DOMAIN when a domain was typed.
        /// </summary>
        private static DS_SELECTION ToSelection(PickedObject picked)
        {
            bool local = picked.Domain.Length == 0;
            DS_SELECTION record = new DS_SELECTION();
            record.pwzName = picked.Name;
            record.pwzADsPath = "WinNT://" + (local ? Environment.MachineName : picked.Domain) + "/" + picked.Name;
            record.pwzClass = picked.ClassName;
            record.pwzUPN = local ? "" : picked.Name + "@" + picked.Domain;
            record.pvarFetchedAttributes = IntPtr.Zero;
            record.flScopeType = local ? DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_TARGET_COMPUTER : DSOP_SCOPE_TYPE_FLAGS.DSOP_SCOPE_TYPE_UPLEVEL_JOINED_DOMAIN;
            return record;
        }

        /// <summary>
        /// The strings of a record, in the order of its fields.
        /// </summary>
        private static string[] Texts(DS_SELECTION record)
        {
            return new string[] { record.pwzName, record.pwzADsPath, record.pwzClass, record.pwzUPN };
        }

        public void GetDataHere(ref FORMATETC pFormatEtc, ref STGMEDIUM b)
        {
            throw new COMException("GetDataHere is not supported by the picker's data object", HRESULT.E_NOTIMPL);
        }

        public int QueryGetData(IntPtr a)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int GetCanonicalFormatEtc(IntPtr a, IntPtr b)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int SetData(IntPtr a, IntPtr b, int c)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int EnumFormatEtc(uint a, IntPtr b)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int DAdvise(IntPtr a, uint b, IntPtr c, ref uint d)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int DUnadvise(uint a)
        {
            return HRESULT.E_NOTIMPL;
        }

        public int EnumDAdvise(IntPtr a)
        {
            return HRESULT.E_NOTIMPL;
        }
    }
    #endregion
}
