namespace StatusComm
{
	/// <summary>
	/// Enum for Categories of Devices.
	/// </summary>
	public enum DeviceCategories
	{
		/// <summary>
		/// Represents Floppy Disk.
		/// </summary>
		FloppyDisk = 1,
		
		/// <summary>
		/// Represents CD-ROM and DVD ROM.
		/// </summary>
		CDDVD = 2,
		
		/// <summary>
		/// Represents Storage Devices.
		/// </summary>
		StorageDevices = 3,
		
		/// <summary>
		/// Represents Printer.
		/// </summary>
		Printers = 4,
		
		/// <summary>
		/// Represents PDA.
		/// </summary>
		PDA = 5,
		
		/// <summary>
		/// Represents Network Adapters.
		/// </summary>
		NetworkAdapters = 6,
		
		/// <summary>
		/// Represents Modems.
		/// </summary>
		Modems = 7,
		
		/// <summary>
		/// Represents Imaging Devices such as Web Cams.
		/// </summary>
		ImagingDevices = 8,
		
		/// <summary>
		/// Represents Human Interface Devices.
		/// </summary>
		HID = 9,
		
		/// <summary>
		/// Represents other devices.
		/// </summary>
		Others = 10
	} // End of Enum
} // End of NAmespace StatusComm
