/*
 * Lists a user's experience entries; the ExperienceEnumerable setter copies the incoming sequence
 * into a private list that the getter returns.
 */
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Shared.Responses.UserController
{
    public class ResponseOfQueryExperienceByUser
    {
        /// <summary>
        /// This field is not readonly, so the shared instance itself can be reassigned.
        /// </summary>
        public static ResponseOfQueryExperienceByUser Empty = new ResponseOfQueryExperienceByUser();

        private List<Experience> _experience = new();

        public IEnumerable<Experience> ExperienceEnumerable
        {
            get => _experience;
            set => _experience = value.ToList();
        }

        public class Experience
        {
            public int Id { get; set; }
            public int UserId { get; set; }

            /// <summary>
            /// Text fields in an entry default to empty strings rather than null; only
            /// CompanyPhoneNumber may be null.
            /// </summary>
            public string Place { get; set; } = string.Empty;

            public string Career { get; set; } = string.Empty;

            public string Description { get; set; } = string.Empty;

            public ExperienceTypes ExperienceType { get; set; }
            
            public string? CompanyPhoneNumber { get; set; }

            public DateTime StartDate { get; set; }

            /// <summary>
            /// Unlike StartDate, this is nullable, so an entry may have no end date.
            /// </summary>
            public DateTime? FinalDate { get; set; }
        }
    }
}
