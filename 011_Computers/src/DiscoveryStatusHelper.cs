/*
 * Holds one mutable OpCommon.DiscoveryStatus value inside a reference-type wrapper.
 */
namespace Computers
{
    public class DiscoveryStatusHelper
    {
        public OpCommon.DiscoveryStatus status;
    }
}
