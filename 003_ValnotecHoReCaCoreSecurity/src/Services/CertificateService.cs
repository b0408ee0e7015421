using System;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Valnotec.HoReCa.Core;

namespace Valnotec.HoReCa.Core.Security.Services
{
    /// <summary>
    /// Finds, filters and requests device certificates in CurrentUser\My. Keys are named after the
    /// device fingerprint hash.
    /// </summary>
    public class CertificateService : ICertificateService
    {
        private static readonly Lazy<CertificateService> _instance = new Lazy<CertificateService>(() => new CertificateService());
        public static CertificateService Instance => _instance.Value;

        private CertificateService()
        {
        }

        public X509Certificate2 GetDeviceCertificate()
        {
            // Bounds are inclusive and compared in UTC. The first match in store enumeration order
            // wins, and the method throws when none are in their validity window.
            var allCerts = FindEnrollmentCertificate()
                .Where(cert => cert.NotBefore.ToUniversalTime() <= DateTime.UtcNow &&
                               cert.NotAfter.ToUniversalTime() >= DateTime.UtcNow)
                .ToList();

            if (!allCerts.Any())
            {
                throw new InvalidOperationException("No valid enrollment certificate found for this device.");
            }

            return allCerts[0];
        }

        public (RSA, byte[]) GenerateKeyAndCsr(string commonName)
        {
            // A new 2048-bit key with its DER-encoded PKCS#10 request for CN=commonName.
            var rsa = RSA.Create(2048);
            var req = new CertificateRequest($"CN={commonName}", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            return (rsa, req.CreateSigningRequest());
        }

        public void InstallDeviceCertificate(string certBase64, RSA privateKey)
        {
            // The issued certificate is joined to its key and added to CurrentUser\My.
            using (var cert = new X509Certificate2(Convert.FromBase64String(certBase64)))
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(cert.CopyWithPrivateKey(privateKey));
            }
        }

        public byte[] CreateDeviceCsr(string subjectName, string fingerprintHash, out CngKey key)
        {
            try
            {
                // Any exception from the TPM-backed provider, including no TPM being present,
                // falls back to the software provider. The out key is the one later paired with
                // the issued certificate.
                key = GetOrCreateDeviceKey(fingerprintHash, preferTpm: true);
            }
            catch
            {
                key = GetOrCreateDeviceKey(fingerprintHash, preferTpm: false);
            }

            // Create a Certificate Signing Request (CSR) signed with the key
            var req = new CertificateRequest(
                new X500DistinguishedName(subjectName),
                new RSACng(key),
                HashAlgorithmName.SHA256,
                RSASignaturePadding.Pkcs1);

            // DER-encoded PKCS#10 with no PEM armour.
            byte[] csr = req.CreateSigningRequest(); // DER
            return csr;

        }

        /// <summary>
        /// Find all enrollment certificates matching the expected fingerprint and validation criteria
        /// </summary>
        /// <param name="expectedFingerprintHash">The fingerprint hash to filter by (defaults to cached fingerprint)</param>
        /// <returns>List of matching certificates</returns>
        public List<X509Certificate2> FindEnrollmentCertificate(
            string expectedFingerprintHash = null)
        {
            // Retrieve expected fingerprint from singleton if not explicitly provided
            expectedFingerprintHash = expectedFingerprintHash ?? DeviceFingerprintService.Instance.CachedFingerprintHash;

            // A null hash, for example from an uncomputable fingerprint, makes FingerprintMatches
            // throw on the first certificate in the store.
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            var matches = new List<X509Certificate2>();
            try
            {
                store.Open(OpenFlags.ReadOnly);

                foreach (var cert in store.Certificates)
                {
                    // All five conditions must hold. The issuer check is a case-insensitive
                    // substring test anywhere in the issuer DN.
                    if (FingerprintMatches(cert, expectedFingerprintHash) &&
                        cert.HasPrivateKey &&
                        cert.Issuer != null &&
                        cert.Issuer.IndexOf(Constants.ExpectedIssuerFragment, StringComparison.OrdinalIgnoreCase) >= 0 &&
                        HasClientAuthEku(cert))
                    {
                        matches.Add(cert);
                    }
                }

                return matches;
            }
            finally
            {
                store.Dispose();
            }

        }

        /// <summary>
        /// Check if certificate has client authentication EKU
        /// </summary>
        /// <param name="cert">The certificate to check</param>
        /// <returns>True if certificate has client auth EKU</returns>
        private bool HasClientAuthEku(X509Certificate2 cert)
        {
            // 1.3.6.1.5.5.7.3.2 = TLS Web Client Authentication
            foreach (var eku in cert.Extensions.OfType<X509EnhancedKeyUsageExtension>())
            {
                // Any EKU extension containing the client-auth OID qualifies. A certificate with
                // no EKU extension is rejected.
                foreach (var oid in eku.EnhancedKeyUsages)
                {
                    if (oid.Value == Constants.clientAuthOid)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Extract DNS Subject Alternative Names from a certificate
        /// </summary>
        /// <param name="cert">The certificate to extract SANs from</param>
        /// <returns>Enumerable of DNS names from the certificate</returns>
        private IEnumerable<string> GetSanDnsNames(X509Certificate2 cert)
        {
            // OID 2.5.29.17 = Subject Alternative Name
            var ext = cert.Extensions[Constants.SanOid];
            // Without a SAN extension no names are yielded, so FingerprintMatches is false.
            if (ext == null) yield break;

            // RawData is the extension value: a SEQUENCE OF GeneralName.
            var reader = new AsnReader(ext.RawData, AsnEncodingRules.DER);
            var seq = reader.ReadSequence();
            while (seq.HasData)
            {
                var tag = seq.PeekTag();
                // dNSName is [2] IA5String in GeneralName
                if (tag.TagClass == TagClass.ContextSpecific && tag.TagValue == 2)
                {
                    // The tag is implicit [2], so it must be passed to ReadCharacterString in
                    // place of the universal IA5String tag.
                    string dns = seq.ReadCharacterString(UniversalTagNumber.IA5String, new Asn1Tag(TagClass.ContextSpecific, 2));
                    if (!string.IsNullOrWhiteSpace(dns)) yield return dns;
                }
                else
                {
                    // skip other GeneralName entries
                    seq.ReadEncodedValue();
                }
            }
        }

        /// <summary>
        /// Check if certificate matches the expected device fingerprint
        /// </summary>
        /// <param name="cert">The certificate to check</param>
        /// <param name="fp">The expected fingerprint hash</param>
        /// <returns>True if fingerprint matches</returns>
        private bool FingerprintMatches(X509Certificate2 cert, string fp)
        {
            // fp must have at least 64 characters, the full hex SHA-256, or Substring throws. It
            // is split into two 32-character labels to stay under the 63-character DNS label
            // limit. A hash "aaa…" + "bbb…" gives "fp.aaa….bbb…" followed by the fixed suffix.
            // Characters past 64 are ignored.
            var expected = $"{Constants.PrefixFingerprintHash}.{fp.Substring(0, 32)}.{fp.Substring(32, 32)}.{Constants.SuffixFingerprintHash}";
            return GetSanDnsNames(cert).Any(dns => dns.Equals(expected, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Get or create an RSA key for device authentication
        /// </summary>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <param name="preferTpm">Whether to prefer TPM-based key storage</param>
        /// <returns>CNG key for device authentication</returns>
        private CngKey GetOrCreateDeviceKey(string fingerprintHash, bool preferTpm)
        {

            // One key per fingerprint. An existing key is reopened, so renewals reuse the same key
            // pair, and a changed fingerprint leads to a new key.
            var keyName = $"{Constants.prefixKeyName}{fingerprintHash}";
            var provider = preferTpm ? new CngProvider(Constants.cngProviderTpm)
                                     : CngProvider.MicrosoftSoftwareKeyStorageProvider;

            // First, check if key already exists
            if (CngKey.Exists(keyName, provider))
            {
                // An existing key is reused as is; its length and usage are not checked.
                return CngKey.Open(keyName, provider);
            }

            // CngExportPolicies.None means the private key cannot be exported from either
            // provider.
            var creation = new CngKeyCreationParameters
            {
                ExportPolicy = CngExportPolicies.None, // non-exportable if TPM
                KeyUsage = CngKeyUsages.Signing,
                Provider = provider
            };
            // The Length property takes a 4-byte integer in machine byte order, here 2048 bits.
            creation.Parameters.Add(new CngProperty("Length", BitConverter.GetBytes(2048), CngPropertyOptions.None));

            // Named keys are persisted, which lets later runs find them with CngKey.Exists.
            return CngKey.Create(CngAlgorithm.Rsa, keyName, creation);
        }

    }
}
