/*
 * Accepts strings made only of digits, plus signs, parentheses, hyphens and spaces; null and empty
 * values pass.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace BrisaRix.Portal.Client.ViewModels.CustomValidations
{
    public class PhoneNumber : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            if (ErrorMessage == null) ErrorMessage ??= $@"Characters besides numbers, plus sign (+), parentheses and dashes are not allowed.";
            string? toValidate = value?.ToString();
            if (string.IsNullOrEmpty(toValidate))
            {
                return null;
            }

            // The first test needs at least one allowed character and the second rejects any other
            // character. Only the format is checked, so '()' or a single space passes while '12a'
            // fails.
            if (!Regex.IsMatch(toValidate, "[0-9+()\\- ]") ||
                Regex.IsMatch(toValidate, "[^0-9+()\\- ]"))
            {
                return new ValidationResult(ErrorMessage, new[] { validationContext.MemberName! });
            }
            return null;
        }
    }
}
