/*
 * Experience entry for a user: ids, type, company phone, place, career, description, and a start
 * date with an optional end date.
 */
using System;

namespace BrisaRix.Portal.Shared.Request.ExperienceController
{
    public class RequestOfSaveOrUpdateUserExperience
    {
        public int ExperienceId { get; set; }
        public int UserId { get; set; }
        public string CompanyPhoneNumber { get; set; }
        public string Place { get; set; } = string.Empty;
        public string Career { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public int ExperienceTypeId { get; set; }
        public DateTime StartDate { get; set; }
        /// <summary>
        /// A null FinalDate leaves the end date unset.
        /// </summary>
        public DateTime? FinalDate { get; set; }
    }
}
