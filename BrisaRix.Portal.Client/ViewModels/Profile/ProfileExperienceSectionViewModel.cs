/*
 * Form model for one work or volunteer experience entry. It can start blank for a new entry or be
 * filled from a server response for editing. Data annotations check the phone number, the required
 * text fields, and the order of the two dates relative to each other and to the current date.
 */
using System.ComponentModel.DataAnnotations;
using BrisaRix.Portal.Client.ViewModels.CustomValidations;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.UserController;

namespace BrisaRix.Portal.Client.ViewModels.Profile;

public class ProfileExperienceSectionViewModel
{
    public int Id { get; set; }

    public int UserId { get; set; }

    [Required(ErrorMessage = "This field can't be empty")]
    [PhoneNumber]
    public string? CompanyPhoneNumber { get; set; }

    /// <summary>
    /// New entries start as Volunteer until the user picks another type.
    /// </summary>
    public ExperienceTypes ExperienceType { get; set; } = ExperienceTypes.Volunteer;

    [Required(ErrorMessage = "This field can't be empty")]
    public string Place { get; set; } = string.Empty;

    [Required(ErrorMessage = "This field can't be empty")]
    public string Career { get; set; } = string.Empty;

    /// <summary>
    /// Defaults to midnight of today, checked by the custom current-date rule.
    /// </summary>
    [LowerThanCurrentDate(ErrorMessage = "Date must be lower than current date")]
    public DateTime StartDate { get; set; } = DateTime.Today;

    /// <summary>
    /// Nullable, so an entry may have no end date. When set, it is compared against StartDate by
    /// the custom attribute and also checked against the current date.
    /// </summary>
    [GreaterThanDateProperty(nameof(StartDate), ErrorMessage = "The finish schedule must be greater than the starting date scheduled")]
    [LowerThanCurrentDate(ErrorMessage = "Date must be lower than current date")]
    public DateTime? FinalDate { get; set; }

    [Required(ErrorMessage = "This field can't be empty")]
    public string Description { get; set; } = string.Empty;


    /// <summary>
    /// Used for a new, empty entry that keeps the defaults above.
    /// </summary>
    public ProfileExperienceSectionViewModel()
    { 
        //no need to fill any field
    }

    /// <summary>
    /// Copies Id and UserId along with the editable fields so a saved edit can be tied back to the
    /// existing record and its owner.
    /// </summary>
    public ProfileExperienceSectionViewModel(ResponseOfQueryExperienceByUser.Experience responseOfQueryExperienceByUser)
    {
        UserId = responseOfQueryExperienceByUser.UserId;
        Id = responseOfQueryExperienceByUser.Id;
        ExperienceType = responseOfQueryExperienceByUser.ExperienceType;
        CompanyPhoneNumber = responseOfQueryExperienceByUser.CompanyPhoneNumber;
        Place = responseOfQueryExperienceByUser.Place;
        Career = responseOfQueryExperienceByUser.Career;
        Description = responseOfQueryExperienceByUser.Description;
        StartDate = responseOfQueryExperienceByUser.StartDate;
        FinalDate = responseOfQueryExperienceByUser.FinalDate;
    }
}
