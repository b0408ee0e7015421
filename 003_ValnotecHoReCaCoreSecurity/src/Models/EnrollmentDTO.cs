/*
 * Request body that HttpClientFactory.SubmitCsrAsync serializes: a Base64 PKCS#10 CSR plus
 * fingerprint, correlation, caller version, CodiceWHS and a renewal flag.
 */
namespace Valnotec.HoReCa.Core.Security.Models
{
    public class EnrollmentDTO
    {
        public string CorrelationId { get; set; } = string.Empty;
        public string FingerprintHash { get; set; } = string.Empty;
        public string CsrBase64 { get; set; } = string.Empty;
        public string CallerVersion { get; set; } = string.Empty;
        public string CodiceWHS { get; set; } = string.Empty;
        /// <summary>
        /// Serialized as "isRenew", because default serializer options keep member names exactly as
        /// declared.
        /// </summary>
        public bool isRenew { get; set; }
    }
}
