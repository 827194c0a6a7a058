/*
 * Edit form for a company profile, checked with data annotations: three name fields are required,
 * and LinkedIn and Website are trimmed on assignment before the custom attributes check them.
 */
using System.ComponentModel.DataAnnotations;
using BrisaRix.Portal.Client.ViewModels.CustomValidations;


namespace BrisaRix.Portal.Client.ViewModels.Company.Profile
{
    public class CompanyProfileInformationViewModel
    {
        private string? _linkedIn;
        private string? _website;

        [Required(ErrorMessage = "This field can't be empty")]
        public string CompanyName { get; set; }

        [Required(ErrorMessage = "This field can't be empty")]
        public string FirstName { get; set; }

        [Required(ErrorMessage = "This field can't be empty")]
        public string LastName { get; set; }

        public string? City { get; set; }
        public string? Street { get; set; }
        public string? State { get; set; }
        public string? PhoneNumber { get; set; }
        public int? ZipCode { get; set; }

        /// <summary>
        /// Passes only values that begin with this exact prefix, compared case-sensitively.
        /// </summary>
        [AvoidWhiteSpace]
        [OnlyUrlFrom("https://linkedin.com/in/")]
        public string? LinkedIn
        {
            get
            {
                return _linkedIn;
            }
            set { _linkedIn = value?.Trim(); }
        }

        [AvoidWhiteSpace]
        [OnlyUrlFrom("https://", ErrorMessage = "Must start with https://")]
        public string? Website
        {
            get
            {
                return _website;
            }
            set { _website = value?.Trim(); }
        }
        public byte[] ProfileImage { get; set; }
    }
}
