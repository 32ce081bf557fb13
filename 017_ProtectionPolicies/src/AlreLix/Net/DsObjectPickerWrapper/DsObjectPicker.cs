/*
 * Declares COM interop types for reading selections through an IDataObject. The structs use plain
 * or sequential layout so the marshaler keeps their field order. The interface is bound to its COM
 * GUID and derives directly from IUnknown. Callers fill FORMATETC, call GetData, and read the
 * result from STGMEDIUM.hGlobal.
 */
using System;
using System.Runtime.InteropServices;

namespace AlreLix.Net.DsObjectPickerWrapper
{
  /// <summary>
  /// The values are distinct powers of two, so they can be OR-ed together into FORMATETC.dwAspect.
  /// </summary>
  public enum DVASPECT
  {
    DVASPECT_CONTENT = 1,
    DVASPECT_THUMBNAIL = 2,
    DVASPECT_ICON = 4,
    DVASPECT_DOCPRINT = 8
  }

  /// <summary>
  /// Each LPWStr field marshals as a pointer to a null-terminated UTF-16 string, whatever CharSet
  /// says.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  public struct DS_SELECTION
  {
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzName;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzADsPath;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzClass;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzUPN;
    /// <summary>
    /// This is a raw pointer and is not marshaled; the caller must read whatever it points to.
    /// </summary>
    public IntPtr pvarFetchedAttributes;
    public uint flScopeType;
  }

  public struct FORMATETC
  {
    public int cfFormat;
    public IntPtr ptd;
    public uint dwAspect;
    public int lindex;
    public uint tymed;
  }

  public struct STGMEDIUM
  {
    public uint tymed;
    public IntPtr hGlobal;
    public object pUnkForRelease;
  }
  
  [Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  public struct DSOP_SCOPE_INIT_INFO
  {
    public uint cbSize;
    public uint flType;
    public uint flScope;
    [MarshalAs(UnmanagedType.Struct)]
    public DSOP_FILTER_FLAGS FilterFlags;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzDcName;
    [MarshalAs(UnmanagedType.LPWStr)]
    public string pwzADsPath;
    public uint hr;
  }

  [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010e-0000-0000-C000-000000000046")]
  public interface IDataObject
  {
    /// <summary>
    /// With PreserveSig, the HRESULT comes back as an int and is not thrown. GetDataHere lacks it,
    /// so a failing HRESULT there raises an exception.
    /// </summary>
    [PreserveSig]
    int GetData(ref FORMATETC pFormatEtc, ref STGMEDIUM b);
    void GetDataHere(ref FORMATETC pFormatEtc, ref STGMEDIUM b);
    [PreserveSig]
    int QueryGetData(IntPtr a);
    [PreserveSig]
    int GetCanonicalFormatEtc(IntPtr a, IntPtr b);
    [PreserveSig]
    int SetData(IntPtr a, IntPtr b, int c);
    [PreserveSig]
    int EnumFormatEtc(uint a, IntPtr b);
    [PreserveSig]
    int DAdvise(IntPtr a, uint b, IntPtr c, ref uint d);
    [PreserveSig]
    int DUnadvise(uint a);
    [PreserveSig]
    int EnumDAdvise(IntPtr a);
  }
}
