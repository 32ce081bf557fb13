/*
 * Outcome codes for stopping a service, implicitly numbered 0 (CannotStop) to 5 (StoppedAlready).
 */
namespace UpdateTool.Models {
	public enum StopServiceStatus
	{
		CannotStop,
		StopFailed,
		Success,
		NotFound,
		Canceled,
		StoppedAlready
	}
}
