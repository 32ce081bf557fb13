namespace Computers
{
    /// <summary>
    /// A protection policy as the add-computers wizard lists it.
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
