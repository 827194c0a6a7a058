namespace BrisaRix.Portal.Shared.Pagination;

/// <summary>
/// Separate from PaginationParameters, so PageSize here has no upper cap.
/// </summary>
public class LearningFilterPaginationParameters
{
    private string _language;
    public string Language 
    {
        get => _language;
        //when we localize app, language could be pt-BR and the intention with the following 'split' is take the "pt" part
        set => _language = value?.Split('-')[0];
    }
    public string SearchString { get; set; }
    public string CourseType { get; set; }
    public string PathwayId { get; set; }
    public int PortalPathwayId { get; set; } //That case corresponds to paths that are not on LMS (Legacy version of Gamified Learning)
    public int PageIndex { get; set; }
    public int PageSize { get; set; } = 12;
    public int Skip { get; set; }
    public bool? IsFree { get; set; }
    public bool? IsPaid { get; set; }
    public bool? IsStarterCourse { get; set; }
    public string Enrolled { get; set; }
}
