using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Common.Components.Extensions;

/// <summary>
/// Helpers used by <see cref="DataTableTemplate{TItem}"/>.
/// </summary>
public static class DataTableExtensions
{
    /// <summary>
    /// Throws when the parent did not pass the named parameter with a value of type T.
    /// </summary>
    public static void ThrowIfParameterNotSet<T>(this ParameterView parameters, string parameterName)
    {
        if (!parameters.TryGetValue<T>(parameterName, out var value) || value is null)
        {
            throw new ArgumentNullException(parameterName, $"Parameter '{parameterName}' must be set.");
        }
    }

    /// <summary>
    /// True for properties holding a collection; a string is not one.
    /// </summary>
    public static bool IsCollectionType(this PropertyInfo property)
    {
        return property.PropertyType != typeof(string) &&
               typeof(IEnumerable).IsAssignableFrom(property.PropertyType);
    }

    /// <summary>
    /// Splits a PascalCase name into words: "FirstName" becomes "First Name".
    /// </summary>
    public static string ToHumanReadableString(this string value)
    {
        return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
    }
}
