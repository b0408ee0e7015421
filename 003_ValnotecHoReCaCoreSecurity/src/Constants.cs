/*
 * Holds the shared string constants for certificate enrollment, device identification and the
 * backend endpoint paths; SecureFileUploader joins UploadEndpoint to its base mTLS URL.
 */
namespace Valnotec.HoReCa.Core.Security
{
    public static class Constants
    {
        public const string subjectName = "CN=WHS_Extractor, O=Symerex, OU=Ingestion";
        public const string keyPath = @"SOFTWARE\Microsoft\Cryptography";
        public const string valueName = "MachineGuid";
        /// <summary>
        /// Standard .NET numeric format string that gives two lowercase hex digits per byte.
        /// </summary>
        public const string hexToLower = "x2";
        /// <summary>
        /// Standard OID of the X.509 Subject Alternative Name extension.
        /// </summary>
        public const string SanOid = "2.5.29.17";
        public const string prefixKeyName = "WHS-Enrollment-";
        public const string cngProviderTpm = "Microsoft Platform Crypto Provider";
        /// <summary>
        /// Standard OID of the client authentication extended key usage.
        /// </summary>
        public const string clientAuthOid = "1.3.6.1.5.5.7.3.2";
        public const string ExpectedIssuerFragment = "CN=Symerex Intermediate CA";
        public const string PrefixFingerprintHash = "fp";
        public const string SuffixFingerprintHash = "whs-extractor";
        public const string RedirectAuthUri = "http://localhost";
        /// <summary>
        /// Relative paths with no leading slash.
        /// </summary>
        public const string UploadEndpoint = "runtime/upload";
        public const string EnrollmentEndpoint = "enrollment/csr";
    }
}
