/*
 * Exposes the device fingerprint hash through a method and as a cached property.
 */
namespace Valnotec.HoReCa.Core.Security.Services
{
    public interface IDeviceFingerprintService
    {
        string GetFingerprintHash();
        string CachedFingerprintHash { get; }
    }
}
