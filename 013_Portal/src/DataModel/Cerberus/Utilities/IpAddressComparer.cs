/*
 * Orders IP addresses numerically by comparing their bytes from the most significant one first.
 * Both addresses must be non-null and of the same address family, otherwise it throws.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Portal.DataModel.Cerberus.Utilities
{
    internal class IpAddressComparer : IComparer<IPAddress>
    {
        public static IpAddressComparer Instance = new IpAddressComparer();

        public int Compare(IPAddress firstAddress, IPAddress secondAddress)
        {
            if (firstAddress == null)
                throw new ArgumentNullException(nameof(firstAddress));
            if (secondAddress == null)
                throw new ArgumentNullException(nameof(secondAddress));
            if (firstAddress.AddressFamily != secondAddress.AddressFamily)
                throw new ArgumentException("AddressFamily mismatch");

            var firstBytes = firstAddress.GetAddressBytes();
            var secondBytes = secondAddress.GetAddressBytes();

            for (var i = 0; i < firstBytes.Length; i++)
            {
                if(firstBytes[i] < secondBytes[i])
                    return -1;
                
                if(firstBytes[i] > secondBytes[i])
                    return 1;
            }

            return 0;
        }
    }
}
