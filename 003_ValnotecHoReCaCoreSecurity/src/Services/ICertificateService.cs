/*
 * Internal contract for device keys and certificates: CSR creation with an RSA key or a CNG key
 * returned through out, certificate install and lookup. The list from FindEnrollmentCertificate
 * feeds the mTLS client certificate choice.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Valnotec.HoReCa.Core.Security.Services
{
    internal interface ICertificateService
    {
        (RSA, byte[]) GenerateKeyAndCsr(string commonName);
        void InstallDeviceCertificate(string certBase64, RSA privateKey);
        X509Certificate2 GetDeviceCertificate();
        List<X509Certificate2> FindEnrollmentCertificate(string expectedFingerprintHash);
        byte[] CreateDeviceCsr(string subjectName, string fingerprintHash, out CngKey key);
    }
}
