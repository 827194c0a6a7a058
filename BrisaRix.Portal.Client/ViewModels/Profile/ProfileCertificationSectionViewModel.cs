/*
 * Editable certification entry; only Number carries a validation rule.
 */
using BrisaRix.Portal.Shared.Responses.UserController;
using System.ComponentModel.DataAnnotations;
using BrisaRix.Portal.Client.ViewModels.CustomValidations;
using BrisaRix.Portal.Shared.Enums;

namespace BrisaRix.Portal.Client.ViewModels.Profile;

public class ProfileCertificationSectionViewModel
{
    public int Id { get; set; }
    public string? Name { get; set; }

    /// <summary>
    /// Required rejects null, empty and whitespace-only input, so a new entry fails until a number
    /// is entered.
    /// </summary>
    [Required(ErrorMessage = "This field can't be empty")]
    public string? Number { get; set; }
}
