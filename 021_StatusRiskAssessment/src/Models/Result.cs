/*
 * Pairs one computer with its devices, a deferred sequence when built by ScanResultHelper.
 */
using System.Collections.Generic;

namespace StatusRiskAssessment.Models
{
    public class Result
    {
        public Computer Computer { get; set; }
        public IEnumerable<Device> Devices { get; set; }
    }
}
