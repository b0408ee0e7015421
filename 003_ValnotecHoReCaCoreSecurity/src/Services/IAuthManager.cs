/*
 * Contract for an authenticator that reports success asynchronously and exposes the resulting
 * access token.
 */
using System.Threading.Tasks;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public interface IAuthManager
    {
        Task<bool> AuthenticateAsync();
        string AccessToken { get; }
    }
}
