using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Threading.Tasks;
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;

namespace Valnotec.HoReCa.Core.Security.Services
{
    /// <summary>
    /// Certificate is null exactly when Success is false.
    /// </summary>
    public sealed class EnrollmentResult
    {
        public bool Success { get; }
        public X509Certificate2 Certificate { get; }

        private EnrollmentResult(bool success, X509Certificate2 cert)
        {
            Success = success;
            Certificate = cert;
        }

        public static EnrollmentResult Successful(X509Certificate2 cert)
            => new EnrollmentResult(true, cert);

        public static EnrollmentResult Failed()
            => new EnrollmentResult(false, null);
    }

    /// <summary>
    /// Chooses between reusing an installed certificate, renewing it, or enrolling from scratch.
    /// </summary>
    public class EnrollmentService : IEnrollmentService
    {
        private static readonly Lazy<EnrollmentService> _instance = new Lazy<EnrollmentService>(() => new EnrollmentService());
        public static EnrollmentService Instance => _instance.Value;
        private readonly IAuthManager _authManager;
        private readonly string _fingerprintHash;

        private EnrollmentService()
        {
            // The hash is captured once, so this singleton uses the same fingerprint for the whole
            // process.
            _fingerprintHash = DeviceFingerprintService.Instance.CachedFingerprintHash;
            // Shares AuthManager's token, so a sign-in during one flow is reused by later ones.
            _authManager = AuthManager.Instance;
        }

        /// <summary>
        /// Check for existing mTLS certificate or start enrollment process synchronously
        /// </summary>
        /// <returns>EnrollmentResult indicating success and certificate if valid</returns>
        public EnrollmentResult CheckMtlsCertOrStartEnrollment(string callerVersion)
        {
            // With no hash there is no key name or SAN to match. FindEnrollmentCertificate would
            // also throw.
            if (string.IsNullOrEmpty(_fingerprintHash))
            {
                Logger.Warn("Cannot proceed with enrollment check: fingerprint hash is not available");
                return EnrollmentResult.Failed();
            }

            // Substring(0, 16) relies on the 64-character hash.
            Logger.Info($"Checking for existing mTLS certificate (fingerprint: {_fingerprintHash.Substring(0, 16)}...)");

            // Find existing certificates
            var certificates = CertificateService.Instance.FindEnrollmentCertificate(_fingerprintHash);
            if (certificates == null || certificates.Count == 0)
            {
                Logger.Info("No existing certificates found. Starting enrollment process...");
                // synchronously wait for async enrollment
                return EnrollDeviceAsync(_fingerprintHash, callerVersion).GetAwaiter().GetResult();
            }

            Logger.Info($"{certificates.Count} certificate(s) found in store");

            // Check each certificate
            foreach (var cert in certificates)
            {
                // Certificates are examined in store order. The first one that is valid, expiring
                // or expired decides the outcome; only not-yet-valid ones let the loop continue.
                Logger.Info($"Evaluating certificate: Subject={cert.Subject}, Thumbprint={cert.Thumbprint}, NotAfter={cert.NotAfter:yyyy-MM-dd HH:mm:ss}");

                if (cert.NotBefore.ToUniversalTime() <= DateTime.UtcNow && cert.NotAfter.ToUniversalTime() >= DateTime.UtcNow)
                {
                    // Certificate is valid - check if it's close to expiration
                    var daysUntilExpiry = cert.NotAfter.ToUniversalTime() - DateTime.UtcNow;
                    // The 10-day limit is inclusive. For example, NotAfter 9.5 days ahead triggers
                    // renewal over mTLS with no user sign-in. If that renewal fails, the
                    // still-valid certificate is used.
                    if (daysUntilExpiry.TotalDays <= 10)
                    {
                        Logger.Info($"Certificate {cert.Thumbprint} expires in {daysUntilExpiry.TotalDays:F1} days. Starting proactive renewal...");
                        // Synchronously perform renewal (blocking) - will request via mTLS if possible
                        var renewal = RenewCertificateAsync(_fingerprintHash, callerVersion, true).GetAwaiter().GetResult();
                        if (renewal.Success)
                            return renewal;
                        Logger.Warn($"Proactive renewal failed. Keeping certificate {cert.Thumbprint} until it expires");
                    }

                    Logger.Info($"Valid certificate found: {cert.Thumbprint} (expires in {daysUntilExpiry.TotalDays:F1} days)");
                    return EnrollmentResult.Successful(cert);
                }
                else if (cert.NotAfter.ToUniversalTime() < DateTime.UtcNow)
                {
                    // Certificate is expired
                    Logger.Info($"Certificate {cert.Thumbprint} has expired. Starting renewal process...");
                    // An expired certificate cannot serve as the TLS client credential, so renewal
                    // signs the user in and uses the JWT endpoint.
                    return RenewCertificateAsync(_fingerprintHash, callerVersion, false).GetAwaiter().GetResult();
                }
                else
                {
                    // Certificate is not yet valid (NotBefore in future)
                    Logger.Warn($"Certificate {cert.Thumbprint} is not yet valid (NotBefore: {cert.NotBefore})");
                }
            }

            // No valid certificates found, start enrollment
            Logger.Info("No valid certificates found. Starting enrollment process...");
            // Reached only when every matching certificate is not yet valid.
            return EnrollDeviceAsync(_fingerprintHash, callerVersion).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Renew an expired certificate
        /// </summary>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <returns>Enrollment result</returns>
        private async Task<EnrollmentResult> RenewCertificateAsync(string fingerprintHash, string callerVersion, bool pRenewThroughMtls = false)
        {
            // Exceptions, including sign-in failure, are logged and turned into Failed, so callers
            // never see them.
            Logger.Info("Starting certificate renewal process...");

            try
            {
                // Only authenticate user via EntraID if we are not renewing through mTLS
                if (!pRenewThroughMtls) {
                    // On the mTLS path the current token, possibly null, is still passed on but no
                    // sign-in is forced.
                    await EnsureAuthenticatedAsync().ConfigureAwait(false);
                }

                return await SubmitCsrAndInstallCertificateAsync(fingerprintHash, callerVersion,  isRenewal: true, pRenewThroughMtls).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Warn($"Certificate renewal failed: {ex.Message}");
                return EnrollmentResult.Failed();
            }
        }

        /// <summary>
        /// Perform device enrollment process
        /// </summary>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <returns>Enrollment result</returns>
        public async Task<EnrollmentResult> EnrollDeviceAsync(string fingerprintHash, string callerVersion)
        {
            Logger.Info("Starting device enrollment process...");

            try
            {
                // Throws UnauthorizedAccessException when sign-in fails. The catch below turns
                // that into Failed.
                await EnsureAuthenticatedAsync().ConfigureAwait(false);
                return await SubmitCsrAndInstallCertificateAsync(fingerprintHash, callerVersion, isRenewal: false).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Logger.Warn($"Device enrollment failed: {ex.Message}");
                return EnrollmentResult.Failed();
            }
        }

        /// <summary>
        /// Ensure user is authenticated via EntraID
        /// </summary>
        private async Task EnsureAuthenticatedAsync()
        {
            // A non-empty token is reused without checking its expiry.
            if (string.IsNullOrEmpty(_authManager.AccessToken))
            {
                Logger.Info("Authenticating user via EntraID...");
                if (!await _authManager.AuthenticateAsync().ConfigureAwait(false))
                {
                    Logger.Warn("User authentication failed");
                    throw new UnauthorizedAccessException("Failed to authenticate user");
                }
                Logger.Info("Authentication successful");
            }
            else
            {
                Logger.Info(5, "Using existing authentication token");
            }
        }

        /// <summary>
        /// Submit CSR and install certificate (unified method for both enrollment and renewal)
        /// </summary>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <param name="isRenewal">True if renewing expired certificate, false for new enrollment</param>
        /// <returns>Enrollment result</returns>
        private async Task<EnrollmentResult> SubmitCsrAndInstallCertificateAsync(string fingerprintHash, string callerVersion, bool isRenewal, bool pRenewThroughMtls = false)
        {
            string operationType = isRenewal ? "renewal" : "enrollment";

            // Step 1: Create CSR
            Logger.Info($"Creating CSR for {operationType}...");
            // The fixed subject carries no device identity. The fingerprint is sent separately
            // with the CSR, and a certificate is accepted later only if its SAN encodes that
            // fingerprint.
            // The key is the persisted one named after the hash, so a renewal keeps the same key
            // pair.
            var csrBytes = CertificateService.Instance.CreateDeviceCsr(Constants.subjectName, fingerprintHash, out var privateKey);
            Logger.Info($"CSR created successfully ({csrBytes.Length} bytes)");

            // Step 2: Submit CSR to enrollment service (mTLS or JWT)
            Logger.Info($"Submitting CSR to enrollment endpoint for {operationType}...");

            // Pick URL/port based on flow
            var uri = pRenewThroughMtls
                   ? $"{AppSettings.BaseUrlBackEndMtls.TrimEnd('/')}/{Constants.EnrollmentEndpoint}"
                   : $"{AppSettings.BaseUrlBackEndJwt.TrimEnd('/')}/{Constants.EnrollmentEndpoint}";

            // The base URL depends on the flow. TrimEnd stops a base ending in '/' from producing
            // "//enrollment/csr".
            var certificateBytes = await HttpClientFactory.Instance.SubmitCsrAsync(fingerprintHash, csrBytes, callerVersion, uri, isRenewal, _authManager.AccessToken, pRenewThroughMtls).ConfigureAwait(false);

            // Step 3: Process and install certificate
            return ProcessAndInstallCertificate(certificateBytes, privateKey, fingerprintHash, operationType);
        }

        /// <summary>
        /// Process certificate from enrollment service and install it
        /// </summary>
        /// <param name="certificateBytes">Certificate raw bytes from enrollment service</param>
        /// <param name="privateKey">Private key for the certificate</param>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <param name="operationType">Operation type for logging (enrollment or renewal)</param>
        /// <returns>Enrollment result</returns>
        private EnrollmentResult ProcessAndInstallCertificate(byte[] certificateBytes, CngKey privateKey, string fingerprintHash, string operationType)
        {
            // Returning here leaves the existing certificates in the store untouched.
            if (certificateBytes == null || certificateBytes.Length == 0)
            {
                Logger.Warn($"CSR submission for {operationType} failed or returned no certificate data");
                return EnrollmentResult.Failed();
            }

            Logger.Info($"Received certificate for {operationType} ({certificateBytes.Length} bytes)");

            // Install certificate in CurrentUser\My store
            Logger.Info($"Installing certificate for {operationType}...");
            // Old matching certificates are removed only once the new one is installed and found,
            // so a failure leaves them in place.
            if (!InstallCertificateToStore(certificateBytes, privateKey))
            {
                Logger.Warn($"Failed to install certificate to store during {operationType}");
                return EnrollmentResult.Failed();
            }

            // Verify certificate installation by loading from raw data
            var certificate = new X509Certificate2(certificateBytes);
            // The thumbprint is a hash of the DER bytes, so it equals that of the stored copy
            // carrying the private key.
            Logger.Info($"Certificate thumbprint: {certificate.Thumbprint}");

            // Verify certificate installation by searching store
            Logger.Info($"Verifying certificate installation for {operationType}...");
            // The re-query applies every filter: issuer, client-auth EKU, private key and SAN. An
            // installed certificate missing any of them is reported as a failure.
            var certificates = CertificateService.Instance.FindEnrollmentCertificate(fingerprintHash);

            if (certificates == null || certificates.Count == 0)
            {
                Logger.Warn($"No certificates found for fingerprint during {operationType} verification");
                return EnrollmentResult.Failed();
            }

            var targetCert = certificates.FirstOrDefault(c => c.Thumbprint.Equals(certificate.Thumbprint, StringComparison.OrdinalIgnoreCase));

            if (targetCert != null)
            {
                Logger.Info($"Device {operationType} successful!");
                Logger.Info($"  Certificate Subject: {targetCert.Subject}");
                Logger.Info($"  Certificate Thumbprint: {targetCert.Thumbprint}");
                Logger.Info($"  Valid Until: {targetCert.NotAfter:yyyy-MM-dd HH:mm:ss}");
                // Remove existing certificates with same fingerprint and issuer
                UninstallExistingCertificates(fingerprintHash, targetCert.Thumbprint);
                // Returns the store's instance, which carries the private key.
                return EnrollmentResult.Successful(targetCert);
            }
            else
            {
                Logger.Warn($"Certificate installed but not found in store during {operationType} verification");
                Logger.Warn($"Expected thumbprint: {certificate.Thumbprint}");
                Logger.Warn($"Found {certificates.Count} certificate(s) for this fingerprint");
                return EnrollmentResult.Failed();
            }
        }

        /// <summary>
        /// Remove existing certificates with matching fingerprint and issuer from the certificate store
        /// </summary>
        /// <param name="fingerprintHash">The device fingerprint hash</param>
        /// <param name="keepThumbprint">The thumbprint of the certificate just installed, which stays</param>
        private static void UninstallExistingCertificates(string fingerprintHash, string keepThumbprint)
        {

            // Removes every other match, including still-valid ones. Only certificates are removed;
            // the CNG key stays and is reused by the next CSR.
            Logger.Info($"Removing existing certificates with matching fingerprint from store...");
            var existingCertificates = CertificateService.Instance.FindEnrollmentCertificate(fingerprintHash)?
                .Where(c => !c.Thumbprint.Equals(keepThumbprint, StringComparison.OrdinalIgnoreCase)).ToList();

            if (existingCertificates != null && existingCertificates.Count > 0)
            {
                using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                {
                    // ReadWrite is required for Remove.
                    store.Open(OpenFlags.ReadWrite);
                    try
                    {
                        foreach (var existingCert in existingCertificates)
                        {
                            Logger.Info($"Removing certificate: Subject={existingCert.Subject}, Thumbprint={existingCert.Thumbprint}");
                            store.Remove(existingCert);
                        }
                        Logger.Info($"Removed {existingCertificates.Count} existing certificate(s)");
                    }
                    finally
                    {
                        store.Close();
                    }
                }
            }
            else
            {
                Logger.Info("No existing certificates found to remove");
            }

        }

        /// <summary>
        /// Install certificate to CurrentUser\My store
        /// </summary>
        /// <param name="certificateBytes">Certificate raw bytes</param>
        /// <param name="privateKey">Private key for the certificate</param>
        /// <returns>True if installation succeeded</returns>
        private bool InstallCertificateToStore(byte[] certificateBytes, CngKey privateKey)
        {
            if (certificateBytes == null || certificateBytes.Length == 0)
            {
                Logger.Warn("InstallCertificateToStore: Certificate bytes are null or empty");
                return false;
            }

            if (privateKey == null)
            {
                Logger.Warn("InstallCertificateToStore: Private key is null");
                return false;
            }

            X509Store store = null;
            try
            {
                Logger.Info("Parsing certificate data...");
                var certificate = new X509Certificate2(certificateBytes);
                if (certificate == null)
                {
                    Logger.Warn("Failed to parse certificate from response data");
                    return false;
                }

                Logger.Info($"Certificate parsed successfully:");
                Logger.Info($"  Subject: {certificate.Subject}");
                Logger.Info($"  Issuer: {certificate.Issuer}");
                Logger.Info($"  Thumbprint: {certificate.Thumbprint}");
                Logger.Info($"  Valid From: {certificate.NotBefore:yyyy-MM-dd HH:mm:ss}");
                Logger.Info($"  Valid To: {certificate.NotAfter:yyyy-MM-dd HH:mm:ss}");
                Logger.Info($"  Has Private Key (before association): {certificate.HasPrivateKey}");

                // Validate certificate is currently valid
                var notBefore = new DateTimeOffset(certificate.NotBefore.ToUniversalTime());
                var notAfter = new DateTimeOffset(certificate.NotAfter.ToUniversalTime());
                var now = DateTimeOffset.UtcNow;

                // A NotBefore slightly ahead of local time, for example from clock skew, rejects
                // the certificate here.
                if (notBefore.UtcDateTime > now)
                {
                    Logger.Warn($"Certificate is not yet valid (NotBefore: {certificate.NotBefore})");
                    return false;
                }

                if (notAfter.UtcDateTime < now)
                {
                    Logger.Warn($"Certificate has expired (NotAfter: {certificate.NotAfter})");
                    return false;
                }

                // Associate private key with certificate BEFORE adding to store
                Logger.Info("Associating private key with certificate...");
                Logger.Info($"  Private Key Name: {privateKey.KeyName}");
                Logger.Info($"  Private Key Algorithm: {privateKey.Algorithm.Algorithm}");

                try
                {
                    // The key is a named, persisted CNG key, so the stored certificate refers to
                    // it by name and stays usable after this wrapper is disposed.
                    using (var rsaKey = new RSACng(privateKey))
                    {
                        // CopyWithPrivateKey returns a new instance and throws if the public keys
                        // differ. After that failure the certificate has no key, and the
                        // HasPrivateKey check below returns false.
                        certificate = certificate.CopyWithPrivateKey(rsaKey);
                        Logger.Info("Private key successfully associated with certificate");
                    }
                }
                catch (Exception assocEx)
                {
                    Logger.Warn($"Failed to associate private key with certificate: {assocEx.Message}");
                }

                Logger.Info($"  Has Private Key (after association): {certificate.HasPrivateKey}");

                // Open the CurrentUser/My certificate store
                store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadWrite);

                // Add the certificate (now with private key)
                Logger.Info("Installing certificate to CurrentUser\\My store...");
                store.Add(certificate);

                Logger.Info($"Certificate installed successfully. Thumbprint: {certificate.Thumbprint}");

                // Verify installation
                var certificates = store.Certificates.Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false);

                // The lookup uses validOnly false, so chain trust is not required for this
                // verification.
                if (certificates.Count > 0)
                {
                    Logger.Info("Certificate installation verified in store");

                    // Verify private key exists and is accessible
                    if (certificates[0].HasPrivateKey)
                    {
                        Logger.Info("Certificate has private key associated and accessible");

                        // Optional: Test private key accessibility by attempting to get it
                        try
                        {
                            // A failure to open the key is only logged. Installation still counts
                            // as a success.
                            using (var testKey = certificates[0].GetRSAPrivateKey())
                            {
                                if (testKey != null)
                                {
                                    Logger.Info("Private key is operational and ready for use");
                                }
                            }
                        }
                        catch (Exception keyEx)
                        {
                            Logger.Warn($"Private key exists but may not be accessible: {keyEx.Message}");
                            // Don't fail here as the key might still work in different contexts
                        }
                    }
                    else
                    {
                        Logger.Warn("Certificate installed but private key not associated. Manual key association required.");
                        // The caller reports Failed and keeps the older certificates.
                        return false;
                    }

                    return true;
                }
                else
                {
                    Logger.Warn("Certificate not found in store after installation");
                    return false;
                }
            }
            catch (CryptographicException cryptoEx)
            {
                Logger.Warn($"Cryptographic error during certificate installation: {cryptoEx.Message}");
                return false;
            }
            catch (UnauthorizedAccessException accessEx)
            {
                Logger.Warn($"Access denied to certificate store: {accessEx.Message}");
                return false;
            }
            catch (Exception ex)
            {
                Logger.Warn($"Unexpected error during certificate installation: {ex.GetType().Name} - {ex.Message}");
                return false;
            }
            finally
            {
                // store is null when the method failed before opening it.
                if (store != null)
                {
                    store.Close();
                    store.Dispose();
                }
            }
        }
    }
}
