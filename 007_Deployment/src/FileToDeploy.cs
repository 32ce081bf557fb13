namespace Deployment
{
    /// <summary>
    /// Pairs a local file with the name it is given on the remote machine.
    /// </summary>
    internal struct FileToDeploy
    {
        public string LocalPath;
        public string RemoteFileName;

        public FileToDeploy(string path, string remoteName)
        {
            LocalPath = path;
            RemoteFileName = remoteName;
        }
    }
}
