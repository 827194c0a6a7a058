/*
 * Adds candidate, course-or-pathway and matching search text, plus skill and badge lists, to
 * paging; the three lists are public fields, not properties.
 */
using System.Collections.Generic;

namespace BrisaRix.Portal.Shared.Pagination;

public class UsersFiltersPaginationParameters : PaginationParameters
{
    public string SearchCandidateValue { get; set; }
    public string SearchCourseOrPathwayValue { get; set; }
    public IEnumerable<string> SoftSkillValues;
    public IEnumerable<string> HardSkillValues;
    public IEnumerable<string> BadgeValues;
    public string MatchingFilterValue { get; set; }
}
