/*
 * Passes null or a DateTime earlier than the current local time, whereas GreaterThanCurrentDate
 * compares with UTC.
 */
using System.ComponentModel.DataAnnotations;

namespace BrisaRix.Portal.Client.ViewModels.CustomValidations
{
    public class LowerThanCurrentDate : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            if (value == null)
            {
                return true;
            }
            return ((DateTime)value) < DateTime.Now;
        }
    }
}
