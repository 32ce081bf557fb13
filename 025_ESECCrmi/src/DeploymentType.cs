namespace ESECCrmi
{
    /// <summary>
    /// What the next deployment does to a computer (Computer.DeploymentType, stored as int); the
    /// numbers equal those of DeploymentHistory.DeploymentType.
    /// </summary>
    public enum DeploymentType
    {
        dtInstall = 0,
        dtUninstall = 1,
        dtUpdate = 2
    }
}
