/*
 * Implements ICertificatePolicy with a check that returns true for every certificate, request and
 * problem code.
 */
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace BriviMex.classes
{
    public class TrustAllCertificatePolicy : ICertificatePolicy
    {
        public TrustAllCertificatePolicy()
        { }

        public bool CheckValidationResult(ServicePoint sp,
           X509Certificate cert, WebRequest req, int problem)
        {
            return true;
        }
    }
}
