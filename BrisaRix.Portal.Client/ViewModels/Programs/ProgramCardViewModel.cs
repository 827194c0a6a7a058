/*
 * Card data for a program listing: title, subtitle, image and estimated yearly salary.
 */
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;

namespace BrisaRix.Portal.Client.ViewModels.Programs;

public class ProgramCardViewModel
{
    public int EstimatedYearlySalary { get; set; }
    public string Title { get; set; } = string.Empty;
    public string ImageUrl { get; set; } = string.Empty;
    public string Subtitle { get; set; } = string.Empty;

    public ProgramCardViewModel()
    {
        // no params
    }

    public ProgramCardViewModel(ResponseOfGetPrograms.Program program)
    {
        EstimatedYearlySalary = program.EstimatedYearlySalary;
        Title = program.Title;
        Subtitle = program.Subtitle;
        // The card image comes from the response's CardImageUrl field.
        ImageUrl = program.CardImageUrl;
    }

    /// <summary>
    /// One shared instance whose properties stay settable, so any change to it is seen everywhere
    /// Empty is used.
    /// </summary>
    public static readonly ProgramCardViewModel Empty = new();
}
