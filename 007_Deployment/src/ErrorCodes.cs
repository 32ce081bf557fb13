/*
 * Maps named error conditions to fixed integer codes.
 */
namespace Deployment
{
    internal enum ErrorCodes
    {
        /// <summary>
        /// Zero is the enum's default value, so an unassigned ErrorCodes reads as NO_ERROR.
        /// </summary>
        NO_ERROR = 0,
        ERROR_ACCESS_DENIED = 5,
        ERROR_BAD_NET_NAME = 67,
        ERROR_DEVICE_ALREADY_REMEMBERED = 1202,
        ERROR_INVALID_PASSWORD = 86,
        ERROR_NO_NET_OR_BAD_PATH = 1203,
        ERROR_NO_NETWORK = 1222,
        ERROR_OPEN_FILES = 2401
    }
}
