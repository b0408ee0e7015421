/*
 * Declares an empty internal class, AppSettingsProtection, in the core namespace.
 */
using System.Security.Cryptography;
using Valnotec.HoReCa.Core.Configuration;

namespace Valnotec.HoReCa.Core
{
    internal class AppSettingsProtection
    {
    }
}
