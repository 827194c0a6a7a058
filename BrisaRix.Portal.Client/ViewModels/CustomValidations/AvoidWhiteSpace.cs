/*
 * Rejects strings that contain any whitespace; null and empty values pass.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.RegularExpressions;

namespace BrisaRix.Portal.Client.ViewModels.CustomValidations
{
    public class AvoidWhiteSpace : ValidationAttribute
    {
        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            // The default message is written onto the attribute on first validation, so it stays
            // for later calls.
            if (ErrorMessage == null) ErrorMessage ??= $@"White-space not allowed.";
            var toValidate = value?.ToString();
            if (string.IsNullOrEmpty(toValidate))
            {
                return null;
            }

            // Takes the first run of non-whitespace characters, which equals the input only if the
            // input has no whitespace; 'ab' passes, while 'a b' yields 'a' and ' ab' yields 'ab',
            // so both fail.
            var valueFormatted = Regex.Match(toValidate, "[^\\s]+").Value;

            return toValidate == valueFormatted ? null : new ValidationResult(ErrorMessage, new[] { validationContext.MemberName! });
        }
    }
}
