namespace StatusRiskAssessment
{
    /// <summary>
    /// The device categories of a scan result, 0-based: a device's Category (1 to 10) is the value
    /// plus one. The names are the keys of their texts, "DeviceCategory" + name.
    /// </summary>
    public enum DeviceCategories
    {
        FloppyDisks = 0,
        CDDVDs = 1,
        Storages = 2,
        Printers = 3,
        PDAs = 4,
        NetworkAdapters = 5,
        Modems = 6,
        Imaging = 7,
        HIDs = 8,
        Other = 9
    }
}
