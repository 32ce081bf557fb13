using System;

namespace Deployment
{
    /// <summary>
    /// Holds version helpers.
    /// </summary>
    public class DeploymentUtils
    {
        /// <summary>
        /// Compares two versions of Executeables of type X.Y
        /// </summary>
        /// <param name="version1">major.minor version string for preferred version</param>
        /// <param name="version2">major.minor version string for comparison version</param>
        /// <returns> -1 if first version is preferred, 0 if versions are equal and 1 if second version is preferred</returns>
        public static int CompareVersions(String version1, String version2)
        {
            // This list sets the order of the versions. An index lower in the list counts as
            // preferred.
            String[] versions = { "3.0", "4.0", "4.1", "4.2", "4.3", "5.0" };
            for (int iCur = 0; iCur < versions.GetLength(0); ++iCur)
            {
                if (version1 == versions[iCur])
                {
                    for (int iComp = 0; iComp < versions.GetLength(0); ++iComp)
                    {
                        if (version2 == versions[iComp])
                        {
                            // Example: "4.0" compared with "5.0" gives -1, and "5.0" compared with
                            // "4.0" gives 1.
                            if (iCur < iComp)
                            {
                                //comparing version is higher
                                return -1;
                            }
                            if (iCur == iComp)
                            {
                                //comparing version is the same
                                return 0;
                            }
                            if (iCur > iComp)
                            {
                                //comparing version is lower
                                return 1;
                            }
                        }
                    }
                }
            }
            //return equal versions if comparing versions are not within known versions
            return 0;
        }

    }
}
