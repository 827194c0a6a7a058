/*
 * Two certification lists, AllCertifications and CertificationsList, each stored as a List copied
 * from whatever sequence its setter receives.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrisaRix.Portal.Shared.Responses.CertificationsController
{
    public class ResponseOfGetCertifications
    {
        public IEnumerable<Certification> AllCertifications
        {
            get => _allCertifications;
            // ToList copies the sequence, so later changes to the source do not show here; a null
            // value throws.
            set => _allCertifications = value.ToList();
        }

        public IEnumerable<Certification> CertificationsList
        {
            get => _certifications;
            set => _certifications = value.ToList();
        }

        private List<Certification> _allCertifications = new List<Certification>();
        private List<Certification> _certifications = new List<Certification>();

        public class Certification
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public string CertificationNumber { get; set; }
        }
        /// <summary>
        /// Empty is static but not readonly, so it can be reassigned.
        /// </summary>
        public static ResponseOfGetCertifications Empty = new ResponseOfGetCertifications();
    }
}
