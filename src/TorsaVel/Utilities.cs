using System;
using System.Net.NetworkInformation;

namespace TorsaVel
{
    public static class Utilities
    {
        /// <summary>
        /// The hardware address of the first network adapter that has one (loopback excluded), as
        /// hex digits with no separators, e.g. "0011223344AA". Empty when there is none.
        /// </summary>
        public static string GetMacAddress()
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                string mac = adapter.GetPhysicalAddress().ToString();
                if (mac.Length > 0)
                    return mac;
            }
            return string.Empty;
        }

        /// <summary>
        /// Rounds to the nearest half cent, so the third decimal place is 0 or 5: 12.342 gives
        /// 12.34, 12.343 gives 12.345 and 12.348 gives 12.35. A value halfway rounds away from
        /// zero.
        /// </summary>
        public static decimal RoundThirdDecimalPlaceToZeroOrFive(decimal value)
        {
            return Math.Round(value * 200, MidpointRounding.AwayFromZero) / 200;
        }
    }
}
