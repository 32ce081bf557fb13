using System;
using System.Windows.Forms;
using ESECCrmi;

namespace ProtectionPolicies
{
    /// <summary>
    /// An adapter for the <see cref="PolicySettingsVolumeEncryptionSettingsUser"/> class.
    /// </summary>
    [Serializable]
    public class UserAdapter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserAdapter"/> class.
        /// </summary>
        /// <param name="adaptedObject">The object being adapted.</param>
        public UserAdapter(PolicySettingsVolumeEncryptionSettingsUser adaptedObject)
        {
            // Rejecting null here means the cast and ToString can read AdaptedObject without a
            // check.
            if (adaptedObject == null)
                throw new ArgumentNullException("adaptedObject");
            AdaptedObject = adaptedObject;
        }

        #region Properties

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        /// <value>The adapted object.</value>
        public PolicySettingsVolumeEncryptionSettingsUser AdaptedObject
        { get; private set; }

        #endregion

        #region Implicit cast

        /// <summary>
        /// Implicit cast to a <see cref="ListViewItem"/> tagged with the adapter.
        /// </summary>
        /// <param name="adapter">The adapter instance.</param>
        /// <returns>A list view item showing the user name.</returns>
        public static implicit operator ListViewItem(UserAdapter adapter)
        {
            // Only the name reaches the item text, because the format has no slot for the second
            // argument. A null adapter throws here.
            string text = string.Format("{0}",adapter.AdaptedObject.Name,adapter.AdaptedObject.SID);
            // The tag holds the adapter so handlers can get back the wrapped user from a list
            // entry.
            return new ListViewItem(text) { Tag = adapter };
        }

        #endregion

        #region Overrides of Object

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        public override string ToString()
        { return string.Format("{0} - {1}", AdaptedObject.Name, AdaptedObject.SID); }

        #endregion
    }
}
