/*
 * Singleton that builds HttpClients of three kinds: plain, JWT bearer through
 * JwtAuthenticationHandler, and mTLS using a currently valid enrollment certificate from
 * CertificateService. SubmitCsrAsync picks the JWT or the mTLS client, raises its timeout to 300
 * seconds, posts an EnrollmentDTO as JSON and decodes the Base64 certificate from the
 * ProcessCsrDTO reply. Every failure there is logged and reported as a null result instead of an
 * exception. Each call creates its own client and disposes it before returning, so no connection
 * state is shared between calls.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Models;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public class HttpClientFactory : IHttpClientFactory
    {
        /// <summary>
        /// Lazy builds the instance once on first access to Instance, and its default mode makes
        /// that construction thread-safe.
        /// </summary>
        private static readonly Lazy<HttpClientFactory> _instance =
            new Lazy<HttpClientFactory>(() => new HttpClientFactory());

        public static HttpClientFactory Instance => _instance.Value;

        /// <summary>
        /// Read only by CreateMtlsClient; the timeoutSeconds parameter of CreateHttpClientWithJwt
        /// shadows it inside that method.
        /// </summary>
        private double timeoutSeconds = 30; // Default 30 seconds

        /// <summary>
        /// A private constructor leaves Instance as the only way to get this factory.
        /// </summary>
        private HttpClientFactory() { }

        public HttpClient CreateDefaultClient()
        {
            // No handler or timeout is set, so the library defaults apply.
            return new HttpClient();
        }

        public HttpClient CreateHttpClientWithJwt(string jwtToken, int timeoutSeconds = 30)
        {
            // An empty token is only logged; the client is still built, and the handler then sends
            // requests without an Authorization header.
            if (string.IsNullOrEmpty(jwtToken))
            {
                Logger.Warn("CreateHttpClientWithJwt: JWT token is null or empty");
            }

            // The handler wraps its own HttpClientHandler, and the client disposes the whole
            // handler chain when it is disposed.
            var handler = new JwtAuthenticationHandler(jwtToken);
            var client = new HttpClient(handler);

            // Set timeout
            client.Timeout = TimeSpan.FromSeconds(timeoutSeconds);

            Logger.Info($"HttpClient created with JWT authentication");

            return client;
        }

        /// <summary>
        /// Picks the first enrollment certificate whose validity window contains the current UTC
        /// time and attaches it to a fresh handler for TLS client authentication.
        /// </summary>
        public HttpClient CreateMtlsClient(bool validateServerCertificate = false)
        {
            // Certificato Dispostivo x mTLS
            var lfoundCertificates = CertificateService.Instance.FindEnrollmentCertificate(null);
            // Both bounds are compared in UTC and are inclusive, so a certificate listed first
            // whose NotAfter has already passed is skipped in favour of a later, valid one.
            var lClientCertificate = lfoundCertificates.Where(cert => cert.NotBefore.ToUniversalTime() <= DateTime.UtcNow && cert.NotAfter.ToUniversalTime() >= DateTime.UtcNow).FirstOrDefault();

            // Thrown when the lookup returns no certificate or none is currently valid; callers
            // such as SecureFileUploader see this exception directly.
            if (lClientCertificate == null)
                throw new ArgumentNullException("Certificate for Enrollment not found for mismatch date");

            // TLS client authentication signs with the private key, so a certificate without one
            // cannot prove the device's identity.
            if (!lClientCertificate.HasPrivateKey)
            {
                throw new ArgumentException("Certificate must have a private key for mTLS", nameof(lClientCertificate));
            }

            Logger.Info("Creating HttpClient with mTLS");
            Logger.Info($"  Subject: {lClientCertificate.Subject}");
            Logger.Info($"  Thumbprint: {lClientCertificate.Thumbprint}");

            // Configura handler Http per mTLS
            var handler = new HttpClientHandler();
            // No server validation callback is set on the handler, so the platform's default
            // server certificate checks apply.
            handler.ClientCertificates.Add(lClientCertificate);

            // Creazione Http Client
            var httpClient = new HttpClient(handler)
            {
                Timeout = System.TimeSpan.FromSeconds(timeoutSeconds)
            };

            // This client keeps the 30-second timeout from the field unless the caller changes it.
            return httpClient;
        }

        /// <summary>
        /// Submits CSR to server and receives signed certificate (async)
        /// </summary>
        /// <param name="csrBytes">CSR in PKCS#10 format</param>
        /// <param name="callerVersion">Version of calling application</param>
        /// <param name="enrollmentEndpoint">Full URL to enrollment endpoint</param>
        /// <param name="pRenew">Its a Renew/Rotation Cert?</param>
        /// <returns>Signed certificate bytes, or null on failure</returns>
        public async Task<byte[]> SubmitCsrAsync(string fingerprintHash, byte[] csrBytes, string callerVersion,
                                                     string enrollmentEndpoint, bool pRenew = false,
                                                     string jwtToken = null, bool pRenewThroughMtls = false)
        {
            // A null result is the only failure signal, so callers must check it before installing
            // anything.
            if (csrBytes == null || csrBytes.Length == 0)
            {
                Logger.Warn("SubmitCsrAsync: CSR is null or empty");
                return null;
            }

            HttpClient httpClient = null;

            try
            {
                // When pRenewThroughMtls is false, a JWT client is built with 300 seconds; when it
                // is true, the mTLS client comes with 30 seconds and the next step raises it to
                // 300.
                httpClient = pRenewThroughMtls == false 
                            ? CreateHttpClientWithJwt(jwtToken, 300)
                            : CreateMtlsClient();

                // Set dynamic timeout on existing client
                if (httpClient.Timeout != TimeSpan.FromSeconds(300))
                {
                    // Changing the timeout is allowed here only because the client has not sent
                    // any request yet.
                    httpClient.Timeout = TimeSpan.FromSeconds(300);
                }

                Logger.Info("Submitting CSR to: " + enrollmentEndpoint);

                // Build request payload
                var lcsrBase64 = Convert.ToBase64String(csrBytes);
                // Each submission gets a fresh correlation id, and CodiceWHS comes from
                // AppSettings rather than from a parameter.
                var request = new EnrollmentDTO
                {
                    CorrelationId = Guid.NewGuid().ToString(),
                    FingerprintHash = fingerprintHash,
                    CsrBase64 = lcsrBase64,
                    CallerVersion = callerVersion,
                    CodiceWHS = AppSettings.CodiceWHS,                    
                    isRenew = pRenew
                };

                // Default serializer options, so the JSON keys match the DTO member names exactly.
                var lJson = JsonSerializer.Serialize(request);

                // The using block disposes the request content once the exchange has finished or
                // failed.
                using (var content = new StringContent(
                    lJson,
                    Encoding.UTF8,
                    "application/json"))
                {
                    HttpResponseMessage response = null;

                    try
                    {
                        // Send with timeout awareness
                        response = await httpClient.PostAsync(enrollmentEndpoint, content);

                        // Logs the numeric code, for example 201, before the branch below is
                        // chosen.
                        Logger.Info($"Response: {(int)response.StatusCode}");

                        // Handle success
                        if (response.IsSuccessStatusCode)
                        {
                            var lResponseJson = await response.Content.ReadAsStringAsync();
                            // Case-insensitive matching lets a lowercase "certificate" key still
                            // fill Certificate.
                            var lCsrResponse = JsonSerializer.Deserialize<ProcessCsrDTO>(lResponseJson, new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
                            // A missing Certificate or invalid Base64 throws here, and the outer
                            // catch turns that into a logged null result.
                            var lcertBytes = System.Convert.FromBase64String(lCsrResponse.Certificate);
                            
                            // An empty Certificate string decodes to a zero-length array and ends
                            // up in this branch.
                            if (lcertBytes == null || lcertBytes.Length == 0)
                            {
                                Logger.Warn("Empty response body");
                                return null;
                            }
                            Logger.Info($"Received cert: {lcertBytes.Length} bytes");
                            return lcertBytes;
                        }

                        // Handle specific status codes
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            // Only success returns bytes; 401, 400, 5xx and any other status all
                            // return null, and only 400 and 5xx copy the response body into the
                            // log.
                            Logger.Warn("401 Unauthorized - invalid JWT or unregistered device");
                            return null;
                        }
                        else if (response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            var lerrorContent = await response.Content.ReadAsStringAsync();
                            Logger.Warn("400 Bad Request: " + lerrorContent);
                            return null;
                        }
                        else if ((int)response.StatusCode >= 500)
                        {
                            // Server error - log and return null
                            var lerrorContent = await response.Content.ReadAsStringAsync();
                            Logger.Warn($"Server error {(int)response.StatusCode}: {lerrorContent}");
                            return null;
                        }
                        else
                        {
                            // Codes such as 403 or 404 fall through to this branch.
                            Logger.Warn($"Unexpected status: {(int)response.StatusCode}");
                            return null;
                        }
                    }
                    catch (TaskCanceledException ex) // Timeout exception
                    {
                        // HttpClient reports an elapsed Timeout as TaskCanceledException; the 300
                        // in the message matches the timeout forced above.
                        Logger.Warn($"Timeout after {300}s: {ex.Message}");
                        return null;
                    }
                    catch (HttpRequestException ex)
                    {
                        Logger.Warn($"Network error: {ex.Message}");
                        return null;
                    }
                    finally
                    {
                        // The response is disposed on every path out of the inner try, including
                        // the early returns.
                        response?.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Also catches failures from client creation, such as no valid mTLS certificate,
                // and from decoding, so this method reports all failures by returning null.
                Logger.Warn($"CSR submission failed: {ex.GetType().Name} - {ex.Message}");
                return null;
            }
            finally
            {
                // Disposing the client also releases its handler and any mTLS certificate binding
                // made for this single call.
                httpClient?.Dispose();
            }
        }
    }
}
