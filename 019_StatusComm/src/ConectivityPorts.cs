namespace StatusComm
{
	/// <summary>
	/// Enum for Network Ports.
	/// </summary>
	public enum ConectivityPorts
	{
		/// <summary>
		/// Represents USB.
		/// </summary>
		USB = 1,
		
		/// <summary>
		/// Represents Firewire.
		/// </summary>
		Firewire = 2,
		
		/// <summary>
		/// Represents PCMCIA.
		/// </summary>
		PCMCIA = 3,
		
		/// <summary>
		/// Represents Bluetooth.
		/// </summary>
		Bluetooth = 4,
		
		/// <summary>
		/// Represents Serial port.
		/// </summary>
		SerialParallel = 5,
		
		/// <summary>
		/// Represents Infrared port.
		/// </summary>
		Infrared = 6,
		
		/// <summary>
		/// Represents SD Multimedia card port.
		/// </summary>
		SD = 7,
		
		/// <summary>
		/// Represents Internal port.
		/// </summary>
		Internal = 8
	} // End of enum ConectivityPorts
} // End of Namespace StatusComm
