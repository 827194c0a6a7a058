/*
 * Form model for a user's names and phone number, validated by data annotations.
 */
using BrisaRix.Portal.Client.ViewModels.CustomValidations;
using System.ComponentModel.DataAnnotations;


namespace BrisaRix.Portal.Client.ViewModels;

public class AdditionalUserInfoViewModel
{
    [Required(ErrorMessage = "This field can't be empty")]
    public string FirstNames { get; set; } = string.Empty;

    [Required(ErrorMessage = "This field can't be empty")]
    public string LastNames { get; set; } = string.Empty;

    /// <summary>
    /// Must be non-empty, at most 24 characters, and pass the custom PhoneNumber check. The empty
    /// default fails Required until the user fills it in.
    /// </summary>
    [Required(ErrorMessage = "This field can't be empty")]
    [StringLength(24)]
    [PhoneNumber]
    public string PhoneNumber { get; set; } = string.Empty;
}
