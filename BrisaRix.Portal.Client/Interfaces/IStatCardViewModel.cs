/*
 * Supplies the text pieces of a stat card: value, separator, maximum, label, text and image URL.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IStatCardViewModel
{
    string ValueText { get; }
    string Separator { get; }
    string MaximumValueText { get; }
    string Label { get; }
    string Text { get; }
    string ImageUrl { get; }
}
