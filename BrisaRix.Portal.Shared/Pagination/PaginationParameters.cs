/*
 * Holds a page number and page size whose setters keep both at least 1 and cap the size at 50.
 */
namespace BrisaRix.Portal.Shared.Pagination;

public class PaginationParameters
{
    private const int MaxPageSize = 50;

    public int PageNumber
    {
        get => _pageNumber;
        set => _pageNumber = value < 1 ? _pageNumber : value; 
    }

    public int PageSize
    {
        get => _pageSize;
        // For example, 80 becomes 50, and 0 keeps the prior size.
        set => _pageSize = value > MaxPageSize ? MaxPageSize : value < 1 ? _pageSize : value; 
    }

    private int _pageSize = 10;
    private int _pageNumber = 1;
}
