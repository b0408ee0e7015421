/*
 * Single entry point that checks for an mTLS certificate or starts enrollment.
 */
namespace Valnotec.HoReCa.Core.Security.Services
{
    public interface IEnrollmentService
    {
        EnrollmentResult CheckMtlsCertOrStartEnrollment(string callerVersion);
    }
}
