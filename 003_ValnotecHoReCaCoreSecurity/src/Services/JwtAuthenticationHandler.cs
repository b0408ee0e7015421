/*
 * Message handler that puts a Bearer Authorization header, built from the token given at
 * construction, on each outgoing request and then forwards the request to its own inner
 * HttpClientHandler. HttpClientFactory.CreateHttpClientWithJwt wraps it in an HttpClient, so every
 * request on that client carries the same token.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public class JwtAuthenticationHandler : DelegatingHandler
    {
        private readonly string _jwtToken;

        public JwtAuthenticationHandler(string jwtToken) : base(CreateHandler())
        {
            _jwtToken = jwtToken;
        }

        /// <summary>
        /// Each handler gets a fresh inner handler, so nothing is shared between clients.
        /// </summary>
        private static HttpClientHandler CreateHandler()
        {
            return new HttpClientHandler();
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Add JWT Bearer token to Authorization header
            if (!string.IsNullOrEmpty(_jwtToken))
            {
                // This runs only for a non-empty token, so a null or empty token sends the request
                // with no Authorization header at all.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _jwtToken);
                Logger.Info($"JWT added to: {request.Method} {request.RequestUri}");
            }

            return await base.SendAsync(request, cancellationToken);
        }
    }
}
