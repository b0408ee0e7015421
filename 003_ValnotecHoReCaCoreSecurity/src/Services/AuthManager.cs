/*
 * Signs the user in through MSAL against the configured tenant and keeps the resulting access
 * token for callers. A single lazily created instance builds one public client from app settings
 * and a fixed redirect URI. AuthenticateAsync first asks the token cache for the first cached
 * account. It falls back to an interactive account-selection prompt only when MSAL reports that
 * user interaction is required. Any failure is logged and returned as false, leaving AccessToken
 * as it was.
 */
using Valnotec.HoReCa.Core;
using Valnotec.HoReCa.Core.Configuration;
using Microsoft.Identity.Client;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    /// <summary>
    /// Manages user operations including authentication and user removal
    /// </summary>
    public class AuthManager : IAuthManager
    {
        /// <summary>
        /// The settings are read and the client is built only on the first Instance access; Lazy's
        /// default mode runs that factory once even with concurrent callers.
        /// </summary>
        private static readonly Lazy<AuthManager> _instance = new Lazy<AuthManager>(() => new AuthManager(AppSettings.AzureClientId, AppSettings.AzureTenantId, new[] { AppSettings.AzureScope }));
        public static AuthManager Instance => _instance.Value;
        private readonly IPublicClientApplication _publicClientApp;
        private readonly string[] _scopes;
        /// <summary>
        /// Stays null until a successful sign-in; it is written only inside AuthenticateAsync.
        /// </summary>
        public string AccessToken { get; private set; }

        /// <summary>
        /// Initializes a new instance of the AuthManager class
        /// </summary>
        /// <param name="clientId">The Azure AD client ID</param>
        /// <param name="tenantId">The Azure AD tenant ID</param>
        /// <param name="scopes">The permission scopes required</param>
        private AuthManager(string clientId, string tenantId, string[] scopes)
        {
            _scopes = scopes;

            // Create the public client application
            _publicClientApp = PublicClientApplicationBuilder
                .Create(clientId)
                .WithAuthority(AzureCloudInstance.AzurePublic, tenantId)
                .WithRedirectUri(Constants.RedirectAuthUri)
                .Build();
        }

        /// <summary>
        /// Authenticates a user with Azure AD using interactive browser flow
        /// </summary>
        /// <returns>Authentication result</returns>
        public async System.Threading.Tasks.Task<bool> AuthenticateAsync()
        {
            // With an empty cache the account is null, and the silent call then throws
            // MsalUiRequiredException, which sends control to the interactive branch.
            IAccount account = (await _publicClientApp.GetAccountsAsync().ConfigureAwait(false)).FirstOrDefault();
            try
            {
                var result = await _publicClientApp.AcquireTokenSilent(_scopes, account).ExecuteAsync().ConfigureAwait(false);
                AccessToken = result.AccessToken;
                return true;
            }
            catch (MsalUiRequiredException ex)
            {
                Logger.Warn($"Silent authentication failed, user interaction required: {ex.Message}");
                try
                {
                    var result = await _publicClientApp.AcquireTokenInteractive(_scopes)
                        .WithPrompt(Prompt.SelectAccount)
                        .ExecuteAsync().ConfigureAwait(false);
                    AccessToken = result.AccessToken;
                }
                catch (MsalException ex1)
                {
                    Logger.Warn($"Interactive authentication failed: {ex1.Message}");
                    return false;
                }
                catch (Exception e)
                {
                    Logger.Warn($"Interactive authentication failed: {e.Message}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"Authentication failed: {ex.Message}");
                return false;
            }
            // Reached only after the interactive sign-in has stored a token.
            return true;
        }
    }
}
