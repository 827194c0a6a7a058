namespace BrisaRix.Common.Components.ViewModels;

/// <summary>
/// A column of <see cref="DataTableTemplate{TItem}"/>: the item property it shows and its header.
/// </summary>
public class DataTableColumnViewModel
{
    public string PropertyName { get; set; } = string.Empty;

    public string? DisplayText { get; set; }
}
