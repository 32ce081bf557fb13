/*
 * Outcome codes for starting a service, with explicit values from 0 to 3.
 */
namespace UpdateTool.Models {
	public enum StartServiceStatus
	{
		Success=0, 
		StartFailed=1, 
		NotFound=2, 
		RunningAlready=3
	}
}
