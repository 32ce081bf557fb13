using System;

namespace StatusAgents
{
	using System;

	using ESECCrmi;

	using OpCommon;

	/// <summary>
	/// Plain record of public fields with no validation. Before anything is set, every bool is
	/// false, the strings are null and both DateTime fields hold DateTime.MinValue, so LastBeep and
	/// Schedule cannot be told apart from an unset value.
	/// </summary>
	internal class AgentStatus
	{

		/// <summary>
		/// Gets or sets the computer id
		/// </summary>
		public string ComputerId;

		/// <summary>
		/// Gets or sets the computer name
		/// </summary>
		public string ComputerName;

		/// <summary>
		/// Gets or sets the policy id
		/// </summary>
		public string PolicyId;

		/// <summary>
		/// Gets or sets the policy name
		/// </summary>
		public string PolicyName;

		/// <summary>
		/// Gets or sets whether the deployment has been done to the agent
		/// </summary>
		public bool UpToDate;

		/// <summary>
		/// Gets or sets whether the license has expired for the agent
		/// </summary>
		public bool LicenseExpired;

		/// <summary>
		/// Gets or sets whether this entry has an agent
		/// </summary>
		public bool NoAgent;

		/// <summary>
		/// Gets or sets the deployment type
		/// </summary>
		public DeploymentHistory.DeploymentType DeploymentType;

		/// <summary>
		/// Gets or sets the last beep time for the agent
		/// </summary>
		public DateTime LastBeep;

		/// <summary>
		/// Gets or sets the currently scheduled deployment
		/// </summary>
		public DateTime Schedule;

		/// <summary>
		/// Gets or sets the agent state
		/// </summary>
		public AgentState state;
	}
}
