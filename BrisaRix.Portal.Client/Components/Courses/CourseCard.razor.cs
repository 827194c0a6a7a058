/*
 * Prepares a course card: on each parameter update the course name becomes raw markup, and a
 * details request checks the cascaded user through UserAuthHelper, then either shows the unlock
 * dialog or navigates to the address CourseUrlProvider builds. Pathway names are resolved by id
 * from the cascaded pathways list.
 */
using System.Security.Claims;
using BrisaRix.Portal.Client.Components.ComponentDialogBox;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Extensions;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.Courses;

public partial class CourseCard : ComponentBase
{
    private MarkupString NameMarkupString { get; set; }
    
    [Inject] IStringLocalizer<CourseCard> Localizer { get; set; }
    
    [Inject] IUserAuthHelper UserAuthHelper { get; init; }
    [Inject] public required NavigationManager NavigationManager {get; init;}
    
    [Parameter] public Func<PortalCoursesViewModel, string>? CourseUrlProvider { get; set; }
    [Parameter] public bool OpenNewPage { get; set; }
    [Parameter] public bool ShowOverview { get; set; }
    [Parameter] public PortalCoursesViewModel? Course { get; set; }
    [Parameter] public string? UserSubject { get; set; } = string.Empty;

    [CascadingParameter]
    ResponseOfGetUser UserProperties { get; set; }

    [CascadingParameter]
    public ResponseOfGetPathways _responseOfGetPathways { get; set; } = ResponseOfGetPathways.Empty;
    
    private CourseUnlockContentDialogBox _courseUnlockContentDialogBox;

    protected override void OnParametersSet()
    {
        // A missing name or link leaves the previous markup in place.
        if (Course.Name == null || Course.Link == null) return;
        // MarkupString is rendered as HTML without encoding; the name first goes through
        // ReplaceHtmlTag with p and span.
        NameMarkupString = (MarkupString) Course.Name.ReplaceHtmlTag("p", "span");
    }

    private void NavigateToCourse()
    {
        // There is no full reload and no history replacement, so Back returns to the card's page.
        NavigationManager.NavigateTo(CourseUrlProvider(Course), false, false);
    }
    
    public void SeeCourseDetails()
    {
        CheckRoleForCourseDetails(() => 
        {
            _courseUnlockContentDialogBox.Show();
        }, () =>
        {
            NavigateToCourse();
        });
    }
    
    private void CheckRoleForCourseDetails(
        Action performWhenUpgradeRequired, Action performWhenIsFreeAccess)
    {
        // An upgrade is needed only when the user lacks a valid role or subscription and IsPaid is
        // true; a null Course also takes the free path.
        if (!UserAuthHelper.HasValidRoleOrSubscription(UserProperties) 
            && Course?.IsPaid == true)
        {
            performWhenUpgradeRequired();
            return;
        }
            
        performWhenIsFreeAccess();

    }

    private string GetPathwayNameById(int pathwayId)
    {
        // The first match wins on repeated ids, and an absent id returns an empty string.
        var pathway = _responseOfGetPathways.Pathways.FirstOrDefault(x => x.Id == pathwayId);
        return pathway == null ? string.Empty : pathway.Name;
    }
}
