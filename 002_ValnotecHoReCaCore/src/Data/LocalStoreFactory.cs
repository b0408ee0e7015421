/*
 * Creates the local store by reflection from the LocalStoreType setting. A type that doesn't
 * implement ILocalStore throws InvalidCastException.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Utility;

namespace Valnotec.HoReCa.Core.Data
{
    internal static class LocalStoreFactory
    {
        internal static ILocalStore GetLocalStore()
        {
            var instance = (ILocalStore)TypeUtility.CreateInstance(AppSettings.LocalStoreType);
            return instance;
        }
    }
}
