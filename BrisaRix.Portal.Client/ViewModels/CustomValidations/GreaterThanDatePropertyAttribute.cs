/*
 * Checks that a date property is later than another property named in the constructor, which it
 * finds by reflection on the validated object's runtime type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace BrisaRix.Portal.Client.ViewModels.CustomValidations
{
    public class GreaterThanDatePropertyAttribute : ValidationAttribute
    {
        public string OtherProperty { get; }
    
        public GreaterThanDatePropertyAttribute(string otherProperty)
        {
            OtherProperty = otherProperty;
        }
    
        protected override ValidationResult IsValid(object value,  ValidationContext validationContext)
        {
            var otherPropertyInfo = validationContext.ObjectType.GetRuntimeProperty(OtherProperty);
            // If OtherProperty is not found, the message ends after 'than' and the check below
            // fails, because the looked-up value is then null.
            if (ErrorMessage == null) ErrorMessage ??= $"{validationContext.MemberName} must be greater than {otherPropertyInfo?.Name}";
            if (value == null)
            {
                return null;
            }
            var currentValue = (DateTime?)value;
            var otherPropertyValue = otherPropertyInfo?.GetValue(validationContext.ObjectInstance, null);
            // A null comparison value fails, even though a null own value passes.
            if (otherPropertyValue is null)
            {
                return new ValidationResult(ErrorMessage, new[] { validationContext.MemberName! });
            }
            var comparisonValue = (DateTime)otherPropertyValue;
            // The comparison is strictly greater, so equal dates fail; two dates both at 10:00
            // give an error.
            return currentValue > comparisonValue ? null : new ValidationResult(ErrorMessage, new[] { validationContext.MemberName! });
        }
    }
}
