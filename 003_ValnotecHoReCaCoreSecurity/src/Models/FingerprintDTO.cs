/*
 * Plain data holder for a device fingerprint record: hash, state, machine GUID, BIOS serial and
 * the time of the last update.
 */
using System;

namespace Valnotec.HoReCa.Core.Security.Models
{
    public class FingerprintDTO
    {
        public string CorrelationId { get; set; } = string.Empty;
        public string FingerprintHash { get; set; } = string.Empty;
        public string State { get; set; } = string.Empty;
        public string MachineGuid { get; set; } = string.Empty;
        public string BiosSerial { get; set; } = string.Empty;
        /// <summary>
        /// Starts at DateTime.MinValue until set, while every string member starts empty.
        /// </summary>
        public DateTime LastUpdatedAt { get; set; }
    }
}
