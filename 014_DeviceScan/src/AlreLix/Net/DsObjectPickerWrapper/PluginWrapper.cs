/*
 * Declares the Kernel32 GlobalLock and GlobalUnlock imports, along with the FORMATETC and DVASPECT
 * types, that ObjectPickerWrapper uses to request and read the picker's HGLOBAL selection data.
 */
namespace AlreLix.Net.DsObjectPickerWrapper
{
    using System.Runtime.InteropServices;

    public class PInvoke 
    {
        [DllImport("Kernel32.dll", EntryPoint = "GlobalLock")]
        public static extern System.IntPtr GlobalLock(System.IntPtr hMem);

        [DllImport("Kernel32.dll", EntryPoint = "GlobalUnlock")]
        public static extern bool GlobalUnlock(System.IntPtr hMem);
    }

	public enum DVASPECT
	{
		DVASPECT_CONTENT = 1,
		DVASPECT_THUMBNAIL = 2,
		DVASPECT_ICON = 4,
		DVASPECT_DOCPRINT = 8
	}
	
	public struct FORMATETC 
	{
		public int cfFormat;
		public System.IntPtr ptd;
		public uint dwAspect;
		public int lindex;
		public uint tymed;
	}
}
