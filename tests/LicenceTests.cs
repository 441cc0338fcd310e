/*
 * Tests the licence side of RegistrationForm against the saved settings, which SettingsTest resets
 * to defaults before each test. The tests cover refusing an activation code, choosing and keeping
 * the machine's MAC address, and creating the install instance id.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace QuateBex.Tests
{
    // The licence check.
    public class LicenceTests : SettingsTest
    {
        /// <summary>
        /// Lower-case hex, two characters per byte, so 32 characters for the 16-byte digest.
        /// </summary>
        static string Md5Hex(string s)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        [Fact]
        public void IsAuthorizedRefusesAMissingOrWrongActivationCode()
        {
            Saved.email = "ann@example.org";
            using (var form = new RegistrationForm())
            {
                // With only an email saved and no activation code, the form is not authorized.
                Assert.False(form.IsAuthorized);

                // The MD5 of everything but the shared secret is not the code.
                Saved.activationCode = Md5Hex(Saved.email + form.SystemMacAddress() + form.AssyGuid().Value);
                Assert.False(form.IsAuthorized);
                // The refused code leaves the status at its "NewInstall" default.
                Assert.Equal("NewInstall", form.GetAuthStatus());
            }
        }

        [Fact]
        public void SystemMacAddressComesFromTheMachinesAdaptersAndIsKept()
        {
            var machineMacs = NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => BitConverter.ToString(n.GetPhysicalAddress().GetAddressBytes()).Replace('-', ':'));
            using (var form = new RegistrationForm())
            {
                string mac = form.SystemMacAddress();
                // The first call picks one of the machine's adapter addresses, formatted as
                // colon-separated upper-case hex pairs, and saves it to macAddress.
                Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", mac);
                Assert.Contains(mac, machineMacs);
                Assert.Equal(mac, Saved.macAddress);

                Saved.macAddress = "KEPT-MAC";
                // Once saved, that value is returned as it is, even when it is not a MAC.
                Assert.Equal("KEPT-MAC", form.SystemMacAddress());
            }
        }

        [Fact]
        public void InstallInstanceIsMadeOnceAndKept()
        {
            using (var form = new RegistrationForm())
            {
                string id = form.InstallInstance;
                Guid.Parse(id);
                Assert.Equal(id, form.InstallInstance);
                // Reload rereads the persisted settings, so this shows the generated GUID was
                // saved and not just held in memory.
                Saved.Reload();
                Assert.Equal(id, Saved.installInstance);
            }
        }
    }
}
