/*
 * Pagination parameters whose default page size is 6 instead of the base 10.
 */
namespace BrisaRix.Portal.Shared.Pagination
{
    public class ProgramCoursesPaginationParameters:PaginationParameters
    {
        public ProgramCoursesPaginationParameters()
        {
            PageSize = 6;
        }
    }
}
