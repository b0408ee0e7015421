/*
 * Contract for cancellable asynchronous work: uploading a CSV file by path and renewing the
 * certificate when needed.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public interface IRuntimeService
    {
        Task UploadCsvAsync(string filePath, CancellationToken cancellationToken);
        Task RenewCertificateIfNeededAsync(CancellationToken cancellationToken);
    }
}
