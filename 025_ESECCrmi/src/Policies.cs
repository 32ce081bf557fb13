using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ESECCrmi
{
    /// <summary>
    /// The list of protection policies (toolcfg_policies.xml): one Policy element per policy with
    /// the keys policyGUID and policyName (keys match ignoring case). The settings of each policy
    /// are a <see cref="PolicySettings"/> file; removing a policy deletes its file when the list
    /// is written.
    /// </summary>
    public class Policies : SettingsFile
    {
        #region Private Members

        private const string PolicyTag = "Policy";
        private const string GuidKey = "policyGUID";
        private const string NameKey = "policyName";

        private XmlElement current;
        private List<string> removedPolicyGuids = new List<string>();

        #endregion

        #region Constructors

        public Policies() : base("toolcfg_policies.xml")
        {
        }

        #endregion

        #region Public Methods

        public bool MoveFirstPolicy()
        {
            List<XmlElement> policies = PolicyElements();
            current = policies.Count > 0 ? policies[0] : null;
            return current != null;
        }

        public bool MoveNextPolicy()
        {
            current = StoreXml.NextSibling(current);
            return current != null;
        }

        /// <summary>
        /// Moves to the policy with a name (ignoring case).
        /// </summary>
        public bool MoveToPolicy(string policyName)
        {
            XmlElement policy = FindPolicy(NameKey, policyName);
            if (policy == null)
                return false;
            current = policy;
            return true;
        }

        /// <summary>
        /// A key of the current policy, "" when missing.
        /// </summary>
        public new string GetProperty(string key)
        {
            return StoreXml.GetAttribute(current, key);
        }

        /// <summary>
        /// Sets a key of the current policy.
        /// </summary>
        public new void SetProperty(string key, string value)
        {
            StoreXml.SetAttribute(current, key, value);
        }

        /// <summary>
        /// Adds a policy with a new guid; it becomes the current policy.
        /// </summary>
        public void AddPolicy(string policyName)
        {
            XmlElement policy = document.CreateElement(PolicyTag);
            policy.SetAttribute(GuidKey, Guid.NewGuid().ToString());
            policy.SetAttribute(NameKey, policyName);
            document.DocumentElement.AppendChild(policy);
            current = policy;
        }

        /// <summary>
        /// Removes the policy with a name; its settings file goes when the list is written.
        /// </summary>
        public void RemovePolicy(string policyName)
        {
            XmlElement policy = FindPolicy(NameKey, policyName);
            if (policy == null)
                return;
            removedPolicyGuids.Add(StoreXml.GetAttribute(policy, GuidKey));
            policy.ParentNode.RemoveChild(policy);
            if (policy == current)
                current = null;
        }

        /// <summary>
        /// The name of the policy with a guid, "" when there is none.
        /// </summary>
        public string PolicyIdExists(string policyGuid)
        {
            return StoreXml.GetAttribute(FindPolicy(GuidKey, policyGuid), NameKey);
        }

        /// <summary>
        /// The guid of the policy with a name (ignoring case), "" when the name is free.
        /// </summary>
        public string PolicyNameExists(string policyName)
        {
            return StoreXml.GetAttribute(FindPolicy(NameKey, policyName), GuidKey);
        }

        /// <summary>
        /// Writes the list and deletes the settings files of the removed policies.
        /// </summary>
        public override void Save()
        {
            base.Save();
            foreach (string guid in removedPolicyGuids)
            {
                if (String.IsNullOrEmpty(guid) || FindPolicy(GuidKey, guid) != null)
                    continue;
                string file = ResolvePath(Path.Combine(Path.Combine(CRMIIni.DataDir, "Policies"), guid.Replace("-", "") + ".xml"));
                if (File.Exists(file))
                    File.Delete(file);
            }
            removedPolicyGuids.Clear();
        }

        public override void Reload()
        {
            base.Reload();
            current = null;
            removedPolicyGuids.Clear();
        }

        #endregion

        #region Protected Methods

        protected override string RootName
        {
            get { return "Policies"; }
        }

        #endregion

        #region Private Methods

        private List<XmlElement> PolicyElements()
        {
            return StoreXml.Children(document.DocumentElement, PolicyTag);
        }

        private XmlElement FindPolicy(string key, string value)
        {
            if (String.IsNullOrEmpty(value))
                return null;
            return PolicyElements().Find(p => String.Equals(StoreXml.GetAttribute(p, key), value, StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
