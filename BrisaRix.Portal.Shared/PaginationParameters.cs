/*
 * Holds paging inputs whose setters ignore or limit out-of-range values instead of throwing; page
 * number starts at 1 and page size at 10.
 */
namespace BrisaRix.Portal.Shared
{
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
            // A size above 50 becomes 50, and a size below 1 keeps the previous value; for
            // example, 80 gives 50 and 0 leaves 10.
            set => _pageSize = value > MaxPageSize
                ? MaxPageSize
                : value < 1
                    ? _pageSize
                    : value;
        }

        private int _pageSize = 10;
        private int _pageNumber = 1;
    }
}
