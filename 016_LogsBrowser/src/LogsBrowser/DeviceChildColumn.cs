/*
 * Numbers sixteen detail columns by position, from EventType at 0 to FileSize at 15, with no gaps,
 * so each value can serve as a zero-based column index.
 */
using System.Resources;
using System.Windows.Forms;

namespace LogsBrowser
{
    /// <summary>
    /// Describes the activity log passed detail window 
    /// </summary>
    public enum DeviceChildColumn
    {
        EventType = 0,
        Device = 1,
        Time = 2,
        DeviceCategory = 3,
        Computer = 4,
        Username = 5,
        DevicePath = 6,
        AppName = 7,
        ProcessId= 8,
        ConnPort = 9,
        ProductId = 10,
        ProductName=11,
        ProductSerial=12,
        Vendor=13,
        RealFileType=14,
        FileSize=15
    }
}
