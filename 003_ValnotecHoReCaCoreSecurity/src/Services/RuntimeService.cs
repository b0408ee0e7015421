/*
 * Lazily created singleton reachable only through Instance, because its constructor is private; it
 * holds no other members or state.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Models;
using System;
using System.Net.Http;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public class RuntimeService
    {
        private static readonly Lazy<RuntimeService> _instance =
            new Lazy<RuntimeService>(() => new RuntimeService());

        public static RuntimeService Instance => _instance.Value;

        private RuntimeService()
        {
            
        }
    }
}
