/*
 * Flattens a company response into profile header fields and exposes ProfileImage through
 * IProfileImage so shared image code can read it; the empty constructor leaves every string and
 * the image null.
 */
using BrisaRix.Portal.Shared.Interfaces;
using BrisaRix.Portal.Shared.Responses.CompanyController;

namespace BrisaRix.Portal.Client.ViewModels.Company.Profile
{
    public class CompanyInfoViewModel : IProfileImage
    {
        public CompanyInfoViewModel()
        {
        }

        /// <summary>
        /// The parameter holds a company response despite its name, and each field is copied as is
        /// with no null checks.
        /// </summary>
        public CompanyInfoViewModel(ResponseOfGetCompany user)
        {
            Id = user.Id;
            CompanyName = user.CompanyName;
            RecruiterName = user.RecruiterName;
            PhoneNumber = user.PhoneNumber;
            ProfileImage = user.ProfileImage;
        }

        public int Id { get; set; }
        public string CompanyName { get; set; }
        public string RecruiterName { get; set; }
        public string PhoneNumber { get; set; }
        public byte[] ProfileImage { get; set; }
    }
}
