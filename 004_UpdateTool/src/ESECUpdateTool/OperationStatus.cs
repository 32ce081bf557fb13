/*
 * Records whether operations succeeded, plus their reasons and exceptions; Merge folds another
 * result in, so one failure anywhere leaves the combined result failed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Principal;
using System.Security.AccessControl;

namespace ESECUpdateTool
{
    public class OperationStatus
    {
        public OperationStatus()
        {
            Succeded = true;
            Reason = new List<string>();
            Exception = new List<Exception>();
        }

        public bool Succeded { set; get; }
        public List<string> Reason { private set; get; }
        public List<Exception> Exception { private set; get; }

        public void Merge(OperationStatus status)
        {
            // Logical AND, so a result that failed once stays failed whatever is merged after it.
            Succeded = (Succeded && status.Succeded);
            Reason.AddRange(status.Reason);
            Exception.AddRange(status.Exception);
        }
    }
}
