/*
 * Enrollment response; SubmitCsrAsync matches its names case-insensitively and decodes Certificate
 * from Base64.
 */
namespace Valnotec.HoReCa.Core.Security.Models
{
    public class ProcessCsrDTO
    {
        public int statusCode { get; set; }
        public string Certificate { get; set; }
    }
}
