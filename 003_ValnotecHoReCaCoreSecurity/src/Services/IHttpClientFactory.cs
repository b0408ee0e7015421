/*
 * Internal contract for the three client kinds HttpClientFactory builds: plain, JWT bearer and
 * mTLS.
 */
using System.Net.Http;

namespace Valnotec.HoReCa.Core.Security.Services
{
    internal interface IHttpClientFactory
    {
        HttpClient CreateDefaultClient();
        HttpClient CreateHttpClientWithJwt(string jwtToken, int timeoutSeconds = 30);
        HttpClient CreateMtlsClient(bool validateServerCertificate = false);
   }
}
