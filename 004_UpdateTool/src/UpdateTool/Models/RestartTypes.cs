/*
 * Combinable restart flags, each a power of two, so Platform|Service equals 5.
 */
using System;
namespace UpdateTool.Models {
	[Serializable]
	[Flags]
	public enum RestartTypes 
	{
		None=0,
		Platform=1,
		Application=2,
		Service=4,
		Updater=8
	}
}
