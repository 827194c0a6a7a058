/*
 * Pagination parameters whose default page size is 4 instead of the base 10.
 */
namespace BrisaRix.Portal.Shared.Pagination
{
    public class RecordingsCoursesPaginationParameters:PaginationParameters
    {
        public RecordingsCoursesPaginationParameters()
        {
            PageSize = 4;
        }
    }
}
