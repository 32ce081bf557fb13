/*
 * Pairs a file type id with a string of its types.
 */
namespace ProtectionPolicies
{
    public struct KnownFileType
    {
        public string id;
        public string types;
    }
}
