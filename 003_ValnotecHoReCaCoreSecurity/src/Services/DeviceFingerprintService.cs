using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Management;
using System.Linq;
using Microsoft.Win32;
using Valnotec.HoReCa.Core;

namespace Valnotec.HoReCa.Core.Security.Services
{
    /// <summary>
    /// Derives the device fingerprint from MachineGuid and the BIOS serial. Both must be present.
    /// </summary>
    public class DeviceFingerprintService : IDeviceFingerprintService
    {
        private static readonly Lazy<DeviceFingerprintService> _instance = new Lazy<DeviceFingerprintService>(() => new DeviceFingerprintService());
        /// <summary>
        /// Computed once per instance. A null result is cached too, so a failed computation is not
        /// retried while the instance lives.
        /// </summary>
        private Lazy<string> _cachedFingerprintHash;

        public static DeviceFingerprintService Instance => _instance.Value;
        public string CachedFingerprintHash => _cachedFingerprintHash.Value;

        /// <summary>
        /// The constructor is public, so instances other than Instance keep their own separate
        /// cache.
        /// </summary>
        public DeviceFingerprintService()
        {
            _cachedFingerprintHash = new Lazy<string>(() =>
            {
                string fingerprintHash = GetFingerprintHash();
                if (string.IsNullOrEmpty(fingerprintHash))
                {
                    Logger.Warn("Device fingerprint hash could not be computed");
                }
                else
                {
                    // Only the length is logged, never the hash itself.
                    Logger.Info($"Device fingerprint hash cached (length: {fingerprintHash.Length})");
                }
                return fingerprintHash;
            });
        }
        /// <summary>
        /// Compute a device fingerprint hash using stable hardware/system identifiers.
        /// Returns lower-case hex SHA-256 string, or null if an identifier is not available.
        /// </summary>
        /// <returns>Lower-case hex SHA-256 string or null</returns>
        public string GetFingerprintHash()
        {
            var machineGuid = GetMachineGuid();
            var biosSerial = GetBiosSerialNumber();

            var normalized = Normalize(machineGuid, biosSerial);
            if (string.IsNullOrEmpty(normalized))
            {
                return null;
            }

            return Sha256Hex(normalized);
        }

        /// <summary>
        /// Compute SHA-256 hash of text and return as lower-case hex string
        /// </summary>
        /// <param name="text">Text to hash</param>
        /// <returns>Lower-case hex SHA-256 string</returns>
        private string Sha256Hex(string text)
        {
            // A null input hashes the empty string. Callers here never pass null.
            var bytes = Encoding.UTF8.GetBytes(text ?? "");
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(bytes);
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    // 32 bytes give 64 lower-case hex characters. FingerprintMatches and the key
                    // name both depend on this exact form.
                    sb.Append(b.ToString(Constants.hexToLower));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Normalize hardware identifiers into a consistent format
        /// </summary>
        /// <param name="machineGuid">Machine GUID</param>
        /// <param name="biosSerial">BIOS serial number</param>
        /// <returns>Normalized fingerprint string or null if insufficient data</returns>
        private string Normalize(string machineGuid, string biosSerial)
        {
            var mg = SafeString(machineGuid);
            var bios = SafeString(biosSerial);

            // Both identifiers are required. One missing gives null, and enrollment is then
            // refused.
            if (string.IsNullOrEmpty(mg) || string.IsNullOrEmpty(bios))
            {
                return null;
            }

            // Changing this format changes every hash, and with it the SAN the certificate must
            // carry and the key name. Example: bios "XYZ123 " and guid "AB-12" give
            // "v1|bios=xyz123|mg=ab-12".
            return $"v1|bios={bios}|mg={mg}";
        }

        /// <summary>
        /// Get the Windows Machine GUID from registry
        /// </summary>
        /// <returns>Machine GUID or null if not available</returns>
        private string GetMachineGuid()
        {
            try
            {
                // Try to open HKLM\<native view>\SOFTWARE\Microsoft\Cryptography
                // and read MachineGuid. Try 64-bit first, then 32-bit as fallback.
                var views = new[] { RegistryView.Registry64, RegistryView.Registry32 };
                // Opening Registry64 explicitly stops a 32-bit process from being redirected to
                // the WOW6432Node copy. On 32-bit Windows, Registry64 opens the 32-bit view.
                foreach (var view in views)
                {
                    try
                    {
                        using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                        using (var key = baseKey.OpenSubKey(Constants.keyPath))
                        {
                            var guid = key?.GetValue(Constants.valueName) as string;
                            if (!string.IsNullOrWhiteSpace(guid))
                            {
                                // Only trimmed here. SafeString lower-cases it later.
                                return guid.Trim();
                            }
                        }
                    }
                    catch { }
                }
            }
            catch
            {
                // ignore and return null
            }

            return null;
        }

        /// <summary>
        /// Get BIOS serial number from WMI
        /// </summary>
        /// <returns>BIOS serial number or null if not available</returns>
        private string GetBiosSerialNumber()
        {
            try
            {
                using (var searcher = new System.Management.ManagementObjectSearcher("SELECT SerialNumber FROM Win32_BIOS"))
                using (var results = searcher.Get())
                {
                    // Takes the first non-blank serial across all Win32_BIOS instances.
                    foreach (var mo in results.Cast<System.Management.ManagementObject>())
                    {
                        var val = mo["SerialNumber"]?.ToString();
                        if (!string.IsNullOrWhiteSpace(val))
                        {
                            return val.Trim();
                        }
                    }
                }
            }
            catch
            {
                // ignore and return null
            }
            return null;
        }

        /// <summary>
        /// Normalize serial number by filtering out invalid/generic values
        /// </summary>
        /// <param name="serial">Serial number to normalize</param>
        /// <returns>Normalized serial or null if invalid</returns>
        private string SafeString(string serial)
        {
            // Applied to both the GUID and the BIOS serial.
            if (string.IsNullOrWhiteSpace(serial)) return null;
            // Matching happens after lower-casing, so "To Be Filled By O.E.M." is rejected. Only
            // these exact strings are filtered.
            var s = serial.Trim().ToLowerInvariant();
            // Filter out common placeholder values
            if (s == "n/a" || s == "na" || s == "none" || s == "unknown" || s == "to be filled by o.e.m." || s == "to be filled by oem")
            {
                return null;
            }
            return s;
        }
    }
}
