using System;
using System.Globalization;
using System.Text;

namespace ESECCrmi
{
    /// <summary>
    /// Small helpers of the settings layer: new ids, the scrambled passwords of the settings files
    /// and the culture-invariant numbers the settings hold.
    /// </summary>
    public class Utils
    {
        #region Public Methods

        /// <summary>
        /// A new id for a computer, a query or a device.
        /// </summary>
        public string GenerateGUID()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Reads a password stored scrambled with a key (the mail server's PasswordE, the agent
        /// password of the advanced settings): Base64 of the UTF-8 text XOR-ed with the key's bytes.
        /// </summary>
        public string DecryptStr(string key, string cipher)
        {
            if (String.IsNullOrEmpty(cipher))
                return String.Empty;
            byte[] data = Convert.FromBase64String(cipher);
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            for (int i = 0; i < data.Length && keyBytes.Length > 0; i++)
                data[i] ^= keyBytes[i % keyBytes.Length];
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>
        /// A number stored as culture-invariant text (OLE dates, heart-beats); 0 when it is no number.
        /// </summary>
        public static double SafeConvertToDouble(string value)
        {
            double result;
            if (!Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return 0;
            return result;
        }

        #endregion
    }

    /// <summary>
    /// The helpers of Utils that the callers also write as extension methods.
    /// </summary>
    public static class UtilsExtensions
    {
        /// <summary>
        /// Value.SafeConvertToDouble(): the same as Utils.SafeConvertToDouble(value).
        /// </summary>
        public static double SafeConvertToDouble(this string value)
        {
            return Utils.SafeConvertToDouble(value);
        }
    }
}
