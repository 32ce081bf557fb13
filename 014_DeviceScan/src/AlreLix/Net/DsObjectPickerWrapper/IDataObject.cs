/*
 * Declares a managed view of the standard COM IDataObject interface so that a native data object
 * can be called through interop, along with the STGMEDIUM structure that GetData fills. The
 * methods must stay in native vtable order, because COM calls go by slot position, not by name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AlreLix.Net.DsObjectPickerWrapper
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("0000010E-0000-0000-C000-000000000046")]
    public interface IDataObject
    {
        /// <summary>
        /// PreserveSig returns the HRESULT as an int instead of throwing, so callers must check it.
        /// GetDataHere has no PreserveSig, so a failing HRESULT from it surfaces as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetData(ref FORMATETC pFormatEtc, ref STGMEDIUM b);
        void GetDataHere(
          ref FORMATETC pFormatEtc,
          ref STGMEDIUM b);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int QueryGetData(IntPtr a);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCanonicalFormatEtc(IntPtr a, IntPtr b);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetData(IntPtr a, IntPtr b, int c);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumFormatEtc(uint a, IntPtr b);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int DAdvise(IntPtr a, uint b, IntPtr c, ref uint d);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int DUnadvise(uint a);
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumDAdvise(IntPtr a);
    }

    public struct STGMEDIUM
    {
        public uint tymed;
        public IntPtr hGlobal;
        public object pUnkForRelease;
    }
}
