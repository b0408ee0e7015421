/*
 * JSON body that SecureFileUploader posts: the whole file as Base64 with its name, plus
 * correlation id, fingerprint, caller version and CodiceWHS.
 */
namespace Valnotec.HoReCa.Core.Security.Models
{
    public class UploadDTO
    {
        public string CorrelationId { get; set; } = string.Empty;
        public string FingerprintHash { get; set; } = string.Empty;
        public string WhsDataBase64 { get; set; } = string.Empty;
        public string WhsDataFileName { get; set; } = string.Empty;
        public string CallerVersion { get; set; } = string.Empty;
        public string CodiceWHS { get; set; } = string.Empty;
    }
}
