/*
 * Names one stop target, numbered 0 to 3 in sequence rather than as combinable flags.
 */
namespace UpdateTool.Models {
	public enum StopTarget
	{
		Service=0,
		Application=1,
		Platform=2,
		Updater=3
	}
}
