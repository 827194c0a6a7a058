using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using BrisaRix.Common.Components.ViewModels;
using BrisaRix.Common.Components.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using BrisaRix.Common.Components.Extensions;

namespace BrisaRix.Common.Components;

/// <summary>
///     Represents a table of items with selectable columns, sortable columns and selectable rows.
/// </summary>
public partial class DataTableTemplate<TItem> : ComponentBase where TItem : class, new()
{
    /// <summary>
    /// Gets or sets the List of items to be displayed in the table.
    /// </summary>
    [Parameter]
    public List<TItem> Items { get; set; } = new List<TItem>();

    /// <summary>
    ///     Gets or sets a boolean value indicating whether any column of the table is clickable or not.
    /// </summary>
    /// <remarks>If true, any column in the table is clickable. False otherwise.</remarks>
    [Parameter]
    public bool HasClickableRows { get; set; }

    /// <summary>
    ///     Gets or sets the Action-delegate that is called when a row is clicked.
    /// </summary>
    [Parameter]
    public EventCallback<TItem> OnRowClicked { get; set; }

    /// <summary>
    ///     Gets or sets the function that provides the initially selected item.
    /// </summary>
    [Parameter]
    public Func<TItem>? ProvideSelectedItem { get; set; }

    /// <summary>
    ///     Gets or sets the name of table columns which directly gets displayed.
    /// </summary>
    [Parameter]
    public List<DataTableColumnViewModel> DefaultColumns { get; set; }

    /// <summary>
    /// Shared sentinel meaning "nothing selected"; reference comparison against it is how a
    /// provider signals that the first row should be selected.
    /// </summary>
    private static readonly TItem Empty = Activator.CreateInstance<TItem>();

    // Private Variables to store Data for Rendering
    private int GetLongestColumnLength =>
            _availableColumns?.Max(column => column.DisplayText.Length) ?? 0;

    private string _actualOrderColumn = string.Empty;
    private List<TItem> _itemsOrdered = new();
    private OrderDirection _orderDirection;

    /// <summary>
    /// Starts as the sentinel so no row gets the selected style until OnParametersSet picks one.
    /// </summary>
    private TItem _currentSelectedItem = Empty;


    /// <summary>
    ///     Sets parameters for this table template. Throws an error if any of the given parameters
    ///     is not provided.
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public override Task SetParametersAsync(ParameterView parameters)
    {
        // Both checks read the incoming ParameterView, so a parent that omits Items or
        // DefaultColumns fails here before any property is assigned.
        parameters.ThrowIfParameterNotSet<List<TItem>>(nameof(Items));
        parameters.ThrowIfParameterNotSet<List<DataTableColumnViewModel>>(nameof(DefaultColumns));

        // This reads the value from the previous render, because the base call that assigns
        // parameters runs afterwards; on the first render it is still false, so these checks are
        // skipped.
        if (HasClickableRows)
        {
            parameters.ThrowIfParameterNotSet<EventCallback<TItem>>(nameof(OnRowClicked));
            parameters.ThrowIfParameterNotSet<Func<TItem>>(nameof(ProvideSelectedItem));
        }
        return base.SetParametersAsync(parameters);
    }

    List<DataTableColumnViewModel>? _availableColumns;
    List<DataTableColumnViewModel>? _activeColumns;

    /// <summary>
    ///     Prepares the columns and the ordering and saves the initially selected item in <see cref="_currentSelectedItem"/>.
    /// </summary>
    protected override void OnParametersSet()
    {
        //Check if property is a collection type and if it is in DefaultColumns
        var properties = typeof(TItem).GetProperties();
        // Collection properties are never offered as columns, so naming one as a default column is
        // rejected up front.
        if (properties.Any(property => property.IsCollectionType() &&
            DefaultColumns.Any(column => column.PropertyName == property.Name)))
        {
            throw new ArgumentException("Parameter 'DefaultColumns' cannot make reference to collection-type objects.", nameof(DefaultColumns));
        }

        // Reset to the unsorted list on every parameter update; the next call reapplies the
        // current sort to the new Items.
        _itemsOrdered = Items;

        // Update the initial ordering if needed
        UpdateOrderedItems(item => item.GetType().GetProperty(_actualOrderColumn)!.GetValue(item));

        // Columns are built once and kept across parameter updates, so a user's column choice
        // survives a refresh of Items.
        if(_activeColumns == null)
        {
            _activeColumns = DefaultColumns.Select(col => col).ToList();
        }

        // Getting columns for select menu
        if (_availableColumns == null)
        {
            _availableColumns = properties
                .Where(property => !property.IsCollectionType())
                .Select(property => new DataTableColumnViewModel
                {
                    PropertyName = property.Name,
                    DisplayText = DefaultColumns.FirstOrDefault(col => col.PropertyName == property.Name)?.DisplayText
                    ?? property.Name.ToHumanReadableString()
                })
                .ToList();
        }
       

        // Provides initial selected item
        if (!HasClickableRows)
        {
            return;
        }

        // Guarded by HasClickableRows; the setter above requires ProvideSelectedItem in that case.
        TItem provided = ProvideSelectedItem!();
        // Reference equality with the sentinel; any other item that is not in the list leaves the
        // selection as it was, because IndexOf returns -1.
        if (provided == Empty)
        {
            SelectItemAt(0);
        }
        else
        {
            SelectItem(provided);
        }
    }

    /// <summary>
    ///     Selects an item at the specific index position. Does nothing
    ///     if the given value is invalid.
    /// </summary>
    /// <param name="index">The index position.</param>
    public void SelectItemAt(int index)
    {
        // An empty list makes every index invalid; the range check below alone would cover this.
        if (_itemsOrdered.Count == 0)
        {
            return;
        }
        if (index < 0 || index >= _itemsOrdered.Count)
        {
            return;
        }
        _currentSelectedItem = _itemsOrdered[index];
    }

    /// <summary>
    ///     Selects an item in the table.
    /// </summary>
    /// <param name="selectedItem">The item.</param>
    public void SelectItem(TItem selectedItem)
    {
        // Uses Equals, so for a TItem without its own equality only the same instance is found.
        int index = _itemsOrdered.IndexOf(selectedItem!);
        SelectItemAt(index);
    }





    private bool IsColumnActive(DataTableColumnViewModel column)
    {
        return _activeColumns.Any(col => col.PropertyName == column.PropertyName);
    }

    private bool ShouldDisableCheckbox(DataTableColumnViewModel column)
    {
        // Keeps at least one column visible by locking the last active checkbox.
        return _activeColumns.Count <= 1 && IsColumnActive(column);
    }



    /// <summary>
    ///     Provides the corresponding direction as CSS class for the given column name.
    /// </summary>
    /// <remarks>
    ///     If the given column is not ordered then an empty string will be provided.
    /// </remarks>
    /// <param name="provideColumnName">The column name provider.</param>
    /// <returns>An empty string if the given column name is not the ordered one. The correct class representing the order-direction otherwise.</returns>
    private string GetOrderDirectionCssClass(Func<string> provideColumnName)
    {
        // Reset class name if the current column is not the ordered.
        if (provideColumnName() != _actualOrderColumn)
        {
            return "";
        }
        // Return the corresponding class for different order directions otherwise.
        return _orderDirection switch
        {
            OrderDirection.Ascending => "oi-caret-top",
            OrderDirection.Descending => "oi-caret-bottom",
            _ => "",
        };
    }

    /// <summary>
    ///     Handles the event when a table row is clicked.
    /// </summary>
    /// <param name="item">The clicked item.</param>
    /// <returns></returns>
    private async Task OnRowClickAsync(TItem item)
    {
        //Requirement for click events
        if (!HasClickableRows)
        {
            return;
        }
        int index = _itemsOrdered.IndexOf(item);


        //Ignore when this is already the selected item
        if (item == _currentSelectedItem)
        {
            return;
        }

        SelectItemAt(index);
        await OnRowClicked.InvokeAsync(item);
    }

    /// <summary>
    ///     Orders the items based on a provided order expression and column name.
    /// </summary>
    /// <typeparam name="TKey">The type of the key used for ordering. Can be any type.</typeparam>
    /// <param name="orderExpression">The expression used for ordering the items.</param>
    /// <param name="columnName">The name of the column being ordered.</param>
    private void OnColumnClicked<TKey>(Func<TItem, TKey> orderExpression, string columnName)
    {
        // Case different column clicked.
        if (columnName != _actualOrderColumn)
        {
            _actualOrderColumn = columnName;
            _orderDirection = OrderDirection.Ascending;
        }
        // Case same column clicked.
        else
        {
            // Gets the next value of the enum.
            _orderDirection = (OrderDirection)(((int)_orderDirection + 1) % Enum.GetValues(typeof(OrderDirection)).Length);
        }
        UpdateOrderedItems(orderExpression);
    }

    /// <summary>
    ///     Updates the ordered items based on the provided order expression.
    /// </summary>
    /// <typeparam name="TKey">The type of the order expression.</typeparam>
    /// <param name="orderExpression">The order expression to determine the order of the items.</param>
    private void UpdateOrderedItems<TKey>(Func<TItem, TKey> orderExpression)
    {
        switch (_orderDirection)
        {
            case OrderDirection.Ascending:
                // A new list is built, so sorting never reorders the caller's Items.
                _itemsOrdered = Items.OrderBy(orderExpression).ToList();
                break;
            case OrderDirection.Descending:
                _itemsOrdered = Items.OrderByDescending(orderExpression).ToList();
                break;
            default:
                _itemsOrdered = Items;
                // Clearing the column hides the direction icon and makes the key selector fail if
                // it is called again with the empty name while sorted.
                _actualOrderColumn = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Gets the value of a specified property from an item.
    /// </summary>
    /// <param name="item">The item whose property value is to be retrieved.</param>
    /// <param name="propertyName">The name of the property whose value is to be retrieved.</param>
    /// <returns>The value of the specified property. If the property value is a DateTime, the value is converted to a short date string.</returns>
    private object GetPropertyValue(TItem item, string propertyName)
    {
        // Dates are shown in the current culture's short format; every other value, including
        // null, is returned as is.
        if (item.GetType().GetProperty(propertyName).GetValue(item) is DateTime dateTime)
        {
            return dateTime.ToShortDateString();
        }
        else
        {
            return item.GetType().GetProperty(propertyName).GetValue(item);
        }
    }



    // Event Handlers
    private void OnColumnChecked(DataTableColumnViewModel columnViewModel)
    {
        if (IsColumnActive(columnViewModel))
        {
            // Remove column
            var columnToRemove = _activeColumns.First(col => col.PropertyName == columnViewModel.PropertyName);
            _activeColumns.Remove(columnToRemove);
        }
        else
        {
            // Add column
            _activeColumns.Add(columnViewModel);
        }
    }

}
