/*
 * Holds an IPv4 address as four bytes parsed from dotted text, and steps through addresses for a
 * scan. IsValidIP checks text before it reaches the parsing constructor or setter, which throw on
 * malformed input. Equality, hashing and the ordering operators all compare the four bytes. NextIP
 * yields the following address and never produces an octet of 255 or a final octet of 0.
 */
using System;

namespace DeviceScan
{
    class ScanIPAddress
    {
        /// <summary>
        /// The first octet is stored first. The parameterless constructor leaves all four bytes
        /// zero, so Address reads 0.0.0.0.
        /// </summary>
        private byte[] parts = new byte[partsCount];
        static private int partsCount = 4;

        public ScanIPAddress() { }

        public ScanIPAddress(string ip)
        {
            SetAddress(ip);
        }

        /// <summary>
        ///		The dotted form of this address.
        /// </summary>
        public string Address
        {
            get
            {
                string address = "";
                for (int i = 0; i < partsCount; i++)
                {
                    address += parts[i].ToString();
                    if (i < partsCount - 1)
                    {
                        address += ".";
                    }
                }
                return address;
            }
            set
            {
                SetAddress(value);
            }
        }

        public static bool IsValidIP(string ip, bool logError)
        {
            ip = ip.Trim();
            // Blank input is rejected without logging, unlike every other failure below.
            if (ip == "")
            {
                return false;
            }
            string[] strips = ip.Split('.');
            if (strips.GetLength(0) != partsCount)
            {
                if (logError)
                {
                    GfiLogging.GFILog.LogWarning("Invalid IP:{0}", ip);
                }
                return false;
            }
            byte val;
            for (int i = 0; i < ScanIPAddress.partsCount; i++)
            {
                try
                {
                    // byte.Parse throws on non-numeric text, on negatives and on values above 255,
                    // and any such exception rejects the address.
                    val = byte.Parse(strips[i]);
                }
                catch (Exception)
                {
                    if (logError)
                    {
                        GfiLogging.GFILog.LogWarning("Invalid IP:{0}", ip);
                    }
                    return false;
                }
                if (i == ScanIPAddress.partsCount - 1 && val == 0)
                {
                    if (logError)
                    {
                        GfiLogging.GFILog.LogWarning("Invalid IP:{0}", ip);
                    }
                    return false;
                }
                // The upper bound of 254 rejects 255 in any position, for example 192.168.1.255.
                if (val < 0 || val > 254)
                {
                    if (logError)
                    {
                        GfiLogging.GFILog.LogWarning("Invalid IP:{0}", ip);
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        ///		Use IP as hash code
        /// </summary>
        public override int GetHashCode()
        {
            int uid = 0;
            for (int i = 0; i < partsCount; ++i)
            {
                uid = (uid << 1) + parts[i];
            }
            return uid;
        }

        public override bool Equals(Object obj)
        {
            // Types must match exactly, so an instance of a derived type never equals a base
            // instance.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            ScanIPAddress targetObj = (ScanIPAddress)obj;
            for (int i = 0; i < partsCount; i++)
            {
                if (parts[i] != targetObj.parts[i])
                {
                    return false;
                }
            }
            return true;
        }

        public static bool operator ==(ScanIPAddress ip1, ScanIPAddress ip2)
        {
            // Two nulls are equal; otherwise calls Equals on ip1.
            if (ReferenceEquals(ip1, null))
            {
                return ReferenceEquals(ip2, null);
            }
            return (ip1.Equals(ip2));
        }
        public static bool operator !=(ScanIPAddress ip1, ScanIPAddress ip2)
        {
            return (!(ip1 == ip2));
        }
        /// <summary>
        /// Compares octets left to right, and the first octet that differs decides. Identical
        /// addresses return false.
        /// </summary>
        public static bool operator <(ScanIPAddress ip1, ScanIPAddress ip2)
        {
            for (int i = 0; i < partsCount; i++)
            {
                if (ip1.parts[i] < ip2.parts[i])
                {
                    return true;
                }
                else if (ip1.parts[i] > ip2.parts[i])
                {
                    return false;
                }
            }
            return false;
        }

        public static bool operator >(ScanIPAddress ip1, ScanIPAddress ip2)
        {
            // Greater means neither less nor equal.
            return ((!(ip1 < ip2)) && (!(ip1 == ip2)));
        }

        public ScanIPAddress NextIP()
        {
            byte[] nextParts = new byte[partsCount];
            for (int i = 0; i < partsCount; i++)
            {
                nextParts[i] = parts[i];
            }
            int checkPos;
            for (checkPos = partsCount - 1; checkPos >= 0; checkPos--)
            {
                if (nextParts[checkPos] < 254)
                {
                    nextParts[checkPos]++;
                    break;
                }
                else
                {
                    if (checkPos == 0)
                    {
                        return null;
                    }
                    nextParts[checkPos] = 0;
                    if (checkPos == ScanIPAddress.partsCount - 1)
                    {
                        // The last octet restarts at 1 rather than 0, matching IsValidIP's
                        // rejection of a zero final octet.
                        nextParts[checkPos] = 1;
                    }
                }
            }
            string nextAddress = "";
            for (int i = 0; i < partsCount; i++)
            {
                nextAddress += nextParts[i].ToString();
                if (i < partsCount - 1)
                {
                    nextAddress += ".";
                }
            }
            // Rebuilds dotted text and parses it back through the string constructor.
            return new ScanIPAddress(nextAddress);
        }

        private void SetAddress(string ip)
        {
            // Throws if there are fewer than four dotted parts or a part is not a byte. Parts
            // after the fourth are ignored. Octets are written as they are parsed, so a failure
            // partway leaves the earlier octets already changed.
            string[] strips = ip.Split('.');
            for (int i = 0; i < partsCount; i++)
            {
                parts[i] = byte.Parse(strips[i]);
            }
        }
    }
}
