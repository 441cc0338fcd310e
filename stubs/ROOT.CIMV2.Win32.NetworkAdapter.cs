// Stand-in for the typed wrapper of the Windows management class Win32_NetworkAdapter (ROOT\CIMV2).
// There is no WMI here, so it reads the machine's adapters through System.Net.NetworkInformation,
// with only the members that RegistrationForm calls.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace ROOT.CIMV2.Win32
{
    public class NetworkAdapter
    {
        private readonly NetworkInterface _adapter;

        private NetworkAdapter(NetworkInterface adapter)
        {
            _adapter = adapter;
        }

        /// <summary>Every network adapter of this machine.</summary>
        public static IEnumerable<NetworkAdapter> GetInstances()
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                yield return new NetworkAdapter(adapter);
        }

        /// <summary>Six upper-case hex pairs joined by colons, or null for an adapter without an address.</summary>
        public string MACAddress
        {
            get
            {
                byte[] address = _adapter.GetPhysicalAddress().GetAddressBytes();
                if (address.Length == 0 || Array.TrueForAll(address, b => b == 0))
                    return null;
                return BitConverter.ToString(address).Replace('-', ':');
            }
        }
    }
}
