/*
 * Uploads one file to the backend over mTLS as a single JSON request and exposes this as a
 * blocking call. Upload hands off to UploadSync, which checks the path, gets an mTLS client from
 * the factory, puts the whole file as Base64 into an UploadDTO and posts it to the mTLS base URL
 * plus the upload path. The async HTTP calls run through Task.Run and are waited on.
 * ProcessResponse turns every non-success status into an exception, so callers get either true or
 * a thrown error. Each upload builds and disposes its own client.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Models;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    /// <summary>
    /// Main orchestrator for secure file uploads
    /// Provides synchronous API for compatibility with existing code
    /// </summary>
    public class SecureFileUploader : IFileUploader
    {
        /// <summary>
        /// The dependencies below are fixed when this single instance is first built.
        /// </summary>
        private static readonly Lazy<SecureFileUploader> _instance =
        new Lazy<SecureFileUploader>(() => new SecureFileUploader());

        public static SecureFileUploader Instance => _instance.Value;

        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ICertificateService _certificateService;
        private readonly IDeviceFingerprintService _deviceFingerprintService;
        private const int DefaultTimeoutSeconds = 300; // 5 minutes

        /// <summary>
        /// Wires in the concrete singletons directly, so every upload shares the same factory and
        /// fingerprint service.
        /// </summary>
        private SecureFileUploader()
        {
            _httpClientFactory = HttpClientFactory.Instance;
            _certificateService = CertificateService.Instance;
            _deviceFingerprintService = DeviceFingerprintService.Instance;
        }

        /// <summary>
        /// Uploads a file securely using mTLS authentication
        /// Synchronous method for compatibility with existing code
        /// </summary>
        /// <param name="filePath">Full path to the file to upload</param>
        /// <param name="callerVersion">Version of calling application</param>
        /// <returns>True if upload successful</returns>
        /// <exception cref="ArgumentNullException">If filePath is null</exception>
        /// <exception cref="FileNotFoundException">If file does not exist</exception>
        /// <exception cref="Exception">If upload fails for other reasons</exception>
        public bool Upload(string filePath, string callerVersion)
        {
            // Returns true only when UploadSync finishes; any exception is logged twice, first its
            // message and then the full exception, and is rethrown unchanged, so false is never
            // returned.
            try
            {
                // Synchronous wrapper
                UploadSync(filePath, callerVersion);
            }
            catch (Exception ex)
            {
                Logger.Warn("Upload failed: " + ex.Message);
                Logger.Warn(ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Internal implementation of upload
        /// </summary>
        private void UploadSync(string filePath, string callerVersion)
        {
            // Validate inputs
            if (string.IsNullOrEmpty(filePath))
            {
                // An empty path also gets ArgumentNullException, not ArgumentException.
                throw new ArgumentNullException(nameof(filePath), "File path cannot be null or empty");
            }

            // Checked before any certificate lookup, so a missing file fails without touching the
            // certificate store.
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException($"File not found: {filePath}", filePath);
            }

            var fileName = Path.GetFileName(filePath);
            Logger.Info(4, $"Starting secure mTLS upload for file: \"{fileName}\"");

            // Created outside the try, so a missing or expired mTLS certificate throws straight to
            // Upload and skips the catch and finally blocks below.
            HttpClient httpClient = _httpClientFactory.CreateMtlsClient();
            try
            {
                // Determine endpoint URL
                var endpoint = AppSettings.BaseUrlBackEndMtls.TrimEnd('/') + "/" + Constants.UploadEndpoint;
                // TrimEnd followed by "/" leaves exactly one slash between the parts: a base
                // ending in "/api/" becomes ".../api/runtime/upload".
                Logger.Info(4, $"Upload endpoint: {endpoint}");

                // Read file and convert to Base64
                Logger.Info(5, "Reading file content...");
                // The whole file is read into memory at once; there is no streaming.
                var fileBytes = File.ReadAllBytes(filePath);
                // Base64 adds about a third: 3,000 bytes become 4,000 characters.
                var whsDataBase64 = Convert.ToBase64String(fileBytes);
                Logger.Info(5, $"File size: {fileBytes.Length:N0} bytes (Base64: {whsDataBase64.Length:N0} chars)");

                // Build JSON payload
                var uploadPayload = new UploadDTO
                {
                    CorrelationId = Guid.NewGuid().ToString(),
                    FingerprintHash = this._deviceFingerprintService.CachedFingerprintHash,
                    CallerVersion = callerVersion,
                    WhsDataFileName = fileName,
                    WhsDataBase64 = whsDataBase64,
                    CodiceWHS = AppSettings.CodiceWHS
                };

                // The payload above reads the CachedFingerprintHash property rather than calling
                // GetFingerprintHash.
                Logger.Info(5, $"Upload CorrelationId: {uploadPayload.CorrelationId}");

                var jsonPayload = JsonSerializer.Serialize(uploadPayload);
                Logger.Info(5, $"JSON payload size: {jsonPayload.Length:N0} bytes");

                // Create content
                var content = new StringContent(
                    jsonPayload,
                    Encoding.UTF8,
                    "application/json");

                try
                {
                    // Send request - CALL ASYNC ON BACKGROUND THREAD TO AVOID DEADLOCK
                    Logger.Info(4, "Sending file via HTTP...");
                    // Task.Run runs the await on a thread pool thread without the caller's
                    // synchronization context, so blocking on GetResult cannot deadlock waiting
                    // for that context; GetAwaiter().GetResult() rethrows the task's own exception
                    // instead of an AggregateException.
                    HttpResponseMessage response = Task.Run(async () =>
                    {
                        return await httpClient.PostAsync(endpoint, content).ConfigureAwait(false);
                    }).GetAwaiter().GetResult();

                    Logger.Info(5, $"Response received: {(int)response.StatusCode}");

                    // Handle response
                    this.ProcessResponse(response);
                }
                finally
                {
                    // The content is disposed whether the send succeeds or throws.
                    if (content != null)
                        content.Dispose();
                }

                Logger.Info(4, $"Secure upload completed successfully: \"{fileName}\"");
            }
            catch (AggregateException aggEx)
            {
                // When using .GetAwaiter().GetResult() on an async Task, exceptions are wrapped in AggregateException
                // Unwrap to get the actual exception
                var innerEx = aggEx.InnerException ?? aggEx;

                // Timeouts become TimeoutException, network errors become a plain Exception, and
                // everything else is rethrown.
                if (innerEx is TaskCanceledException)
                {
                    string lerrorMsg = $"Upload timeout after {DefaultTimeoutSeconds} seconds";
                    Logger.Warn(lerrorMsg);
                    Logger.Warn(innerEx);
                    throw new TimeoutException(lerrorMsg, innerEx);
                }
                else if (innerEx is HttpRequestException)
                {
                    string lerrorMsg = $"Network error during upload: " + innerEx.Message;
                    Logger.Warn(lerrorMsg);
                    Logger.Warn(innerEx);
                    throw new Exception(lerrorMsg, innerEx);
                }
                else
                {
                    Logger.Warn("Error during upload: " + innerEx.Message);
                    Logger.Warn(innerEx);
                    throw innerEx;
                }
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports its timeout as TaskCanceledException, which arrives here
                // directly because GetResult does not wrap it.
                var innerEx = ex.InnerException ?? ex;
                string lerrorMsg = $"Upload timeout after {DefaultTimeoutSeconds} seconds: {innerEx.Message}";
                Logger.Warn(lerrorMsg);
                Logger.Warn(innerEx);
                throw new TimeoutException(lerrorMsg, innerEx);
            }
            catch (HttpRequestException ex)
            {
                // The wrapper message uses the inner cause when there is one, such as a socket
                // error, and the original message otherwise.
                var innerEx = ex.InnerException ?? ex;
                string lerrorMsg = $"Network error during upload: " + innerEx.Message;
                Logger.Warn(lerrorMsg);
                Logger.Warn(innerEx);
                throw new Exception(lerrorMsg, innerEx);
            }
            catch (Exception ex)
            {
                // Also catches File.ReadAllBytes failures and the exceptions from ProcessResponse,
                // and rethrows the original with its stack trace kept.
                var innerEx = ex.InnerException ?? ex;
                Logger.Warn($"Error during upload: " + innerEx.Message);
                Logger.Warn(innerEx);
                throw;
            }
            finally
            {
                // Runs after every catch, so the client and its handler are released even when a
                // new exception is thrown above.
                httpClient?.Dispose();
            }
        }

        /// <summary>
        /// Maps the status code to an outcome: 2xx logs the body, 401 and 403 throw
        /// UnauthorizedAccessException, and 400, 5xx and any other code throw Exception with the
        /// body; a 404, for example, reaches the last branch.
        /// </summary>
        private void ProcessResponse(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                // On success the body is read only for logging, and an empty body skips that log
                // line.
                var responseContent = Task.Run(async () =>
                {
                    return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }).GetAwaiter().GetResult();
                Logger.Info(4, $"Upload successful. Status: {(int)response.StatusCode}");
                if (!string.IsNullOrEmpty(responseContent))
                {
                    Logger.Info(5, "Response: " + responseContent);
                }
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                // 401 and 403 both throw UnauthorizedAccessException, so callers can tell
                // certificate rejection apart from other failures.
                string lerrorMsg = "401 Unauthorized - Certificate authentication failed";
                Logger.Warn(lerrorMsg);
                throw new UnauthorizedAccessException(lerrorMsg);
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                string lerrorMsg = "403 Forbidden - Certificate not authorized for upload";
                Logger.Warn(lerrorMsg);
                throw new UnauthorizedAccessException(lerrorMsg);
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // The body is read so that the server's reason appears in the exception message.
                var errorContent = Task.Run(async () =>
                {
                    return await response.Content.ReadAsStringAsync();
                }).GetAwaiter().GetResult();
                string lerrorMsg = "400 Bad Request: " + errorContent;
                Logger.Warn(lerrorMsg);
                throw new Exception(lerrorMsg);
            }
            else if ((int)response.StatusCode >= 500)
            {
                var errorContent = Task.Run(async () =>
                {
                    return await response.Content.ReadAsStringAsync();
                }).GetAwaiter().GetResult();
                string lerrorMsg = $"Server error {(int)response.StatusCode}: {errorContent}";
                Logger.Warn(lerrorMsg);
                throw new Exception(lerrorMsg);
            }
            else
            {
                // Covers statuses that no branch above handles, such as 3xx or 404.
                var errorContent = Task.Run(async () =>
                {
                    return await response.Content.ReadAsStringAsync();
                }).GetAwaiter().GetResult();
                string lerrorMsg = $"Upload failed with status {(int)response.StatusCode}: {errorContent}";
                Logger.Warn(lerrorMsg);
                throw new Exception(lerrorMsg);
            }
        }
    }
}
