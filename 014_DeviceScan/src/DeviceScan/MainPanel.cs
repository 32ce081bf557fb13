/*
 * Declares enums for a computer's protection state, the scan button's two modes, and the columns
 * of the computers and devices lists.
 */
using System;
using System.Windows.Forms;


namespace DeviceScan
{
    public enum ComputerState
    {
        Protected,
        Unprotected,
        Offline
    }
    public enum ScanButtonState
    {
        NewScan,
        Stop
    }
    /// <summary>
    /// Member order sets each value, so ComputerName is 0 and RiskLevel is 6.
    /// </summary>
    public enum ComputersColumn
    {
        ComputerName,
        User,
        Protected,
        Devices,
        ConnectedDevs,
        Version,
        RiskLevel
    }
    public enum DevicesColumn
    {
        DeviceName,
        DeviceInfo,
        Connected,
        DeviceCategory,
        Port,
        VendorId,
        ProductId,
        Serial,
        HardwareId,
        VendorName
    }
}
