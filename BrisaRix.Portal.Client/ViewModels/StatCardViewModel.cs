/*
 * Immutable text for a stat card, formatted once in the constructor from a number, an optional
 * maximum and labels.
 */
using BrisaRix.Portal.Client.Interfaces;
using System.Globalization;

namespace BrisaRix.Portal.Client.ViewModels;

internal class StatCardViewModel : IStatCardViewModel
{
    /// <summary>
    /// Sentinel meaning "no value", chosen because real counts never reach int.MinValue.
    /// </summary>
    public const int EmptyValue = int.MinValue;
    public const string EmptyText = "";

    /// <summary>
    /// Empty still formats its sentinel like any number, so its ValueText is "-2,147,483,648".
    /// </summary>
    public static readonly StatCardViewModel Empty = new(
        value: EmptyValue);

    public StatCardViewModel(
        int value = 999_999,
        bool isPercentage = false,
        int? maximumValue = null,
        string? label = null,
        string? text = null,
        string? imageUrl = null)
    {
        // Grouped with invariant culture: 1234567 becomes "1,234,567", and 42 with isPercentage
        // becomes "42%".
        var valueString = value.ToString("N0", CultureInfo.InvariantCulture);
        ValueText = isPercentage ? valueString + '%' : valueString;
        Separator = maximumValue is null ? string.Empty : "/";
        // The "/" separator appears only when a maximum is given. The maximum uses the current
        // culture, e.g. value 3 and maximum 10 give "3", "/", "10".
        MaximumValueText = maximumValue?.ToString("N0") ?? string.Empty;
        Label = label ?? "(label not set)";
        Text = text ?? string.Empty;
        ImageUrl = imageUrl ?? string.Empty;
    }

    public string ValueText { get; }

    public string Separator { get; }

    public string MaximumValueText { get; }

    public string Label { get; }

    public string Text { get; }

    public string ImageUrl { get; }
}
