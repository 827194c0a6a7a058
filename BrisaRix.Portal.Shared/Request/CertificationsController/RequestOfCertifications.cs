/*
 * Certification id, name and number, set together by the only constructor.
 */
namespace BrisaRix.Portal.Shared.Request.CertificationsController
{
    public class RequestOfCertifications
    {
        public int Id { get; set; }
        /// <summary>
        /// These empty-string defaults are replaced by the constructor arguments, which may be
        /// null.
        /// </summary>
        public string CertificationName { get; set; } = string.Empty;
        public string CertificationNumber { get; set; } = string.Empty;

        public RequestOfCertifications(int id, string certificationName, string certificationNumber)
        {
            Id = id;
            CertificationName = certificationName;
            CertificationNumber = certificationNumber;
        }
    }
}
