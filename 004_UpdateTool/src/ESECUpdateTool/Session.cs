/*
 * Shares one static list of updates across the application; the static constructor creates it, so
 * it is never null.
 */
using System.Collections.Generic;
using General;
using LandetroLogging;
using General.Constants;

namespace ESECUpdateTool
{
    public class Session
    {
        static Session() 
        {
            Updates = new List<Update>();
        }

        /// <summary>
        /// Current cumulative updates 
        /// </summary>
        public static List<Update> Updates { get; private set; }
    }
}
