/*
 * Lazily created singleton exposed through Instance; unlike the other singletons its constructor
 * is public, so other instances can also be created, and it declares no other members.
 */
using Valnotec.HoReCa.Core.Configuration;
using Valnotec.HoReCa.Core.Security.Models;
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text.Json;

namespace Valnotec.HoReCa.Core.Security.Services
{
    public class Utils
    {
        private static readonly Lazy<Utils> _instance =
            new Lazy<Utils>(() => new Utils());

        public static Utils Instance => _instance.Value;

        public Utils()
        {
           
        }
    }
}
