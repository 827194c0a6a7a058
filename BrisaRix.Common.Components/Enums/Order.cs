/*
 * Defines two sort-order enums with matching values, where zero means unsorted.
 */
namespace BrisaRix.Common.Components.Enums;

public enum OrderType
{
    NoOrder = 0,
    Ascending = 1,
    Descending = 2
};

public enum OrderDirection
{
    NoOrder = 0,
    Ascending = 1,
    Descending = 2
};
