/*
 * Classifies and validates scan targets entered as text. GetItemType splits the text on the first
 * '-' and calls it an IP range only when both halves pass IsValidIP; text with a ',' is an
 * enumeration, and anything else is a single computer. TextValidAsComputerIp accepts only
 * single-computer text that is either a dotted IPv4 address or matches the host name pattern.
 * IsValidIP parses the four parts by hand, uses IsNumber on each, then range-checks them, handing
 * back the first three parts as a prefix and the last as a number.
 */
using System;
using System.Text.RegularExpressions;

using LandetroLogging;

namespace DeviceScan
{
    class DeviceScanUtilities
    {
        /// <summary>
        /// Ranges and enumerations return false. Example: "host-1" contains '-', but "host" is not
        /// an IP, so it is typed Computer, fails IsValidIP and then passes the name pattern, giving
        /// true.
        /// </summary>
        public static bool TextValidAsComputerIp(string text)
        {
            //  make sure the text is in a valid format
            if (DeviceScanUtilities.GetItemType(text) == DeviceScanUtilities.ItemType.Computer)
            {
                String ipBase;
                int lastByte;
                if (DeviceScanUtilities.IsValidIP(text, out ipBase, out lastByte, true))
                    return true;   
                if (DeviceScanUtilities.IsValidComputer(text))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Validate the IP
        /// </summary>
        public static bool IsValidIP(String strIp, out String ipBase, out int lastByte, bool logError)
        {
            // Outputs are reset first so every false return leaves ipBase empty and lastByte zero.
            strIp = strIp.Trim();
            ipBase = "";
            lastByte = 0;

            if (strIp.Equals(""))
                return false;

            int pos1 = 0, pos2;
            // Each part is the text between successive dots; the fourth is everything after the
            // third dot, so "1.2.3.4.5" gives "4.5", which fails IsNumber.
            pos2 = strIp.IndexOf(".", pos1);
            if (pos2 == -1)
            {
                if(logError)
                    LANDETROLog.LogWarning("Could not locate the first byte delimiter in IP:{0}", strIp);                  
                return false;
            }

            String firstByte = strIp.Substring(pos1, pos2 - pos1);
            // The Trim test rejects empty parts such as in "1..2.3"; IsNumber rejects letters and
            // values outside the Int16 range.
            if (firstByte.Trim() == "" || (!IsNumber(firstByte)))
            {
                if(logError)
                    LANDETROLog.LogWarning("The first byte is invalid in IP:{0}", strIp);                  
                return false;
            }

            pos1 = pos2 + 1;
            pos2 = strIp.IndexOf(".", pos1);
            if (pos2 == -1)
            {
                if(logError)
                    LANDETROLog.LogWarning("Could not locate the second byte delimiter in IP:{0}", strIp);                                      
                return false;
            }

            String secondByte = strIp.Substring(pos1, pos2 - pos1);
            if (secondByte.Trim() == "" || (!IsNumber(secondByte)))
            {
                if(logError)
                    LANDETROLog.LogWarning("The second byte is invalid in IP:{0}", strIp);                  
                return false;
            }


            pos1 = pos2 + 1;
            pos2 = strIp.IndexOf(".", pos1);
            if (pos2 == -1)
            {
                if(logError)
                    LANDETROLog.LogWarning("Could not locate the third byte delimiter in IP:{0}", strIp);                  
                return false;
            }

            String thirdByte = strIp.Substring(pos1, pos2 - pos1);
            if (thirdByte.Trim() == "" || (!IsNumber(thirdByte)))
            {
                if(logError)
                    LANDETROLog.LogWarning("The third byte is invalid in IP:{0}", strIp);                  
                return false;
            }



            pos1 = pos2 + 1;
            String forthByte = strIp.Substring(pos1);
            if (forthByte.Trim() == "" || (!IsNumber(forthByte)))
            {
                if(logError)
                    LANDETROLog.LogWarning("The forth byte is invalid in IP:{0}", strIp);                  
                return false;
            }

            // here we check the various bytes of the IP range
            if (Convert.ToInt16(firstByte) < 1 || Convert.ToInt16(firstByte) > 254)
            {
                if(logError)
                    LANDETROLog.LogWarning("The first byte is out of range in IP:{0}", strIp);                  
                return false;
            }


            if (Convert.ToInt16(secondByte) < 0 || Convert.ToInt16(secondByte) >255)
            {
                if(logError)
                    LANDETROLog.LogWarning("The second byte is out of range in IP:{0}", strIp);                  
                return false;
            }

            if (Convert.ToInt16(thirdByte) < 0 || Convert.ToInt16(thirdByte) >255)
            {
                if(logError)
                    LANDETROLog.LogWarning("The third byte is out of range in IP:{0}", strIp);                  
                return false;
            }

            if (Convert.ToInt16(forthByte) < 1 || Convert.ToInt16(forthByte) >254)
            {
                if(logError)
                    LANDETROLog.LogWarning("The forth byte is out of range in IP:{0}", strIp);                  
                return false;
            }
            ipBase = firstByte.Trim() + "." + secondByte.Trim() + "." + thirdByte.Trim() + ".";
            lastByte = Convert.ToInt16(forthByte);
            return true;
        }

        /// <summary>
        /// Convert.ToInt16 throws on non-numeric text or overflow, which is turned into false;
        /// surrounding spaces and a leading sign are accepted, so "-3" counts as a number and is
        /// left to the range checks.
        /// </summary>
        public static bool IsNumber(String strNumber)
        {
            try	
            {
                int number = Convert.ToInt16(strNumber);
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }

        /// <summary>
        /// This is to test if the given computer name is valid or not for the purposes
        /// of scanning. NETBIOS names can contain many symbols but just check them
        /// in terms of alpha numeric
        /// </summary>
        public static bool IsValidComputer(String computerName)
        {
            // Dot-separated labels of letters, digits and hyphens, none starting or ending with a
            // hyphen and none empty; "srv-01.lab" matches, while "-srv" and "a..b" do not.
            String pattern = "^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\\-]*[a-zA-Z0-9])\\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\\-]*[A-Za-z0-9])$";
            return Regex.IsMatch(computerName, pattern);
        }

        public enum ItemType
        {
            Computer,IPRange,Enumeration
        }

        public static ItemType GetItemType(String target)
        {         
            const String computerScanRange = "-";
            const String computerScanEnumeration = ",";

            // The range mark is tested before the comma, so text holding both is classified by the
            // range test alone.
            if (target.IndexOf(computerScanRange) >= 0)
            {
                String firstPart = target.Substring(0, target.IndexOf(computerScanRange));
                String firstIpBase, secondPart;
                int firstLastByte;
                // Logging is off here so probing a host name for a range does not write warnings.
                if (IsValidIP(firstPart, out firstIpBase, out firstLastByte, false))
                {
                    secondPart = target.Substring(target.IndexOf(computerScanRange) + 1);
                    String secondIpBase;
                    int secondLastByte;
                    if (IsValidIP(secondPart, out secondIpBase, out secondLastByte, false))
                        return ItemType.IPRange;
                }
                return ItemType.Computer;
            }
            else if (target.IndexOf(computerScanEnumeration) >= 0)
            {
                return ItemType.Enumeration;
            }
            else
            {
                return ItemType.Computer;
            }
        }
    }
}
