using System;

namespace ESECCrmi
{
    /// <summary>
    /// What an import does with a policy that already exists.
    /// </summary>
    public enum Action
    {
        ACTION_OVERWRITE,
        ACTION_KEEPEXISTING,
        ACTION_MERGE
    }

    /// <summary>
    /// An imported policy whose name clashes with an existing one, and the action chosen for it.
    /// </summary>
    [Serializable]
    public class PolicyChoices
    {
        public PolicyChoices(string policyName)
        {
            PolicyName = policyName;
            Action = Action.ACTION_KEEPEXISTING;
        }

        public string PolicyName { get; private set; }

        public Action Action { get; set; }
    }
}
