namespace ProtectionPolicies
{
	/// <summary>
	/// Holds a policy's GUID string and its description, with no validation.
	/// </summary>
	class PolicyEntry
	{
		public string PolicyGuid;
		public string Description;

		public PolicyEntry()
		{
		}
	}
}
