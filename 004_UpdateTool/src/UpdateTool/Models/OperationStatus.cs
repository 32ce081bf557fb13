using System;
using System.Collections.Generic;

namespace UpdateTool.Models
{
    /// <summary>
    /// A base class to report status of any operation executed.
    /// </summary>
    public class OperationStatus
    {
        /// <summary>
        /// List of reason for the operation to be successful.
        /// </summary>
        private List<String> reason;
        /// <summary>
        /// List of exceptions encountered during the process.
        /// </summary>
        private List<Exception> exception;

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationStatus" /> class.
        /// </summary>
        public OperationStatus()
        {
            // Starts as successful so that merging into a fresh status leaves only the merged
            // results' outcome, since success is combined with a logical AND.
            this.Succeeded = true;
            this.reason = new List<String>();
            this.exception = new List<Exception>();
            this.Updates = new List<Update>();
        }

        /// <summary>
        /// Gets or sets a value indicating whether process was successful or not.
        /// </summary>
        public Boolean Succeeded { get; set; }
        /// <summary>
        /// Gets the list of reasons reported by the operation.
        /// </summary>
        public List<String> Reason { get { return this.reason; } private set { this.reason = value; } }
        /// <summary>
        /// Gets the list of errors/exceptions occurred.
        /// </summary>
        public List<Exception> Exception { get { return this.exception; } private set { this.exception = value; } }
        /// <summary>
        /// Gets the available update list.
        /// </summary>
        public List<Update> Updates { get; private set; }
        /// <summary>
        /// Gets or sets the name of the target module or class that ran the operation.
        /// </summary>
        public String Target { get; set; }
        /// <summary>
        /// Merges the specified OperationStatus into this one.
        /// </summary>
        /// <param name="status">The target OperationStatus.</param>
        public void Merge(OperationStatus status)
        {
            // A null status adds nothing and leaves this instance unchanged.
            if (status == null)
            {
                return;
            }
            // Any single failed merge makes the combined result fail for good; later successes
            // never set it back to true.
            this.Succeeded = this.Succeeded && status.Succeeded;
            this.Reason.AddRange(status.Reason);
            this.Exception.AddRange(status.Exception);
            // Target is overwritten rather than combined, so after several merges it names the
            // last merged operation.
            this.Target = status.Target;
            // Updates are appended without removing duplicates, so merging the same status twice
            // lists its updates twice.
            this.Updates.AddRange(status.Updates);
            //Successfully copied. Return
            return;
        }
    }
}
