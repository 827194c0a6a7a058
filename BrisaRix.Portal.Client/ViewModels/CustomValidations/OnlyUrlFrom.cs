using System;
using System.ComponentModel.DataAnnotations;

namespace BrisaRix.Portal.Client.ViewModels.CustomValidations
{
    public class OnlyUrlFrom : ValidationAttribute
    {
        public string Url { get; }

        public OnlyUrlFrom(string url)
        {
            Url = url;
        }

        protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
        {
            if (ErrorMessage == null) ErrorMessage ??= $"Please provide an URL from {Url}";
            string? toValidate = value?.ToString();
            // Null, empty and whitespace-only values pass, so the prefix rule applies only when
            // something is entered.
            if (string.IsNullOrWhiteSpace(toValidate))
            {
                return null;
            }

            if (!toValidate.StartsWith(Url))
            {
                return new ValidationResult(ErrorMessage, new[] { validationContext.MemberName! });
            }

            return null;
        }
    }
}
