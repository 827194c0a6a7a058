using BrisaRix.Portal.Shared.Request.SkillsController;
using BrisaRix.Portal.Shared.Responses.SkillsController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text;
namespace BrisaRix.Portal.Client.Components.Profile;

/// <summary>
/// Represents the skill section component.
/// </summary>
public partial class SkillSection : ComponentBase
{
    /// <summary>
    /// CSS class used to hide elements.
    /// </summary>
    private const string HiddenClass = "d-none";

    /// <summary>
    /// ID of the User whom data needs to be displayed
    /// </summary>
    [Parameter]
    public int? UserId { get; set; }

    /// <summary>
    /// Skill Type Id
    /// </summary>
    [Parameter]
    public int SkillType { get; set; }

    /// <summary>
    /// Skill Type Name
    /// </summary>
    [Parameter]
    public string SkillTypeName { get; set; } = string.Empty;

    /// <summary>
    /// Resposne of all the Skills Available
    /// </summary>
    [Parameter]
    public ResponseOfGetSkills ResponseOfGetSkills { get; set; } = ResponseOfGetSkills.Empty;

    /// <summary>
    /// Skill to be Setted
    /// </summary>
    private List<RequestOfSkills> SkillsToBeSetted = new();

    /// <summary>
    /// Skill to be removed
    /// </summary>
    private List<RequestOfSkills> SkillsToBeUnsetted = new();

    /// <summary>
    /// Gets or sets the CSS class for hiding the form.
    /// </summary>
    public string HiddenFormClass { get; set; } = "d-none";

    /// <summary>
    /// Gets or sets the CSS class for hiding the section.
    /// </summary>
    public string HiddenSectionClass { get; set; } = string.Empty;

    /// <summary>
    /// Gets the message to display when the section is empty.
    /// </summary>
    private string EmptyMessage => !UserId.HasValue
        ? Localizer["You haven't added any skill yet."]
        : Localizer["No information available in this section."];

    #region Dependency Injection

    /// <summary>
    /// Gets the HTTP client used to communicate with the server.
    /// </summary>
    [Inject]
    private HttpClient HttpClient { get; init; } = null!;
    #endregion

    /// <summary>
    /// Gets or sets the localizer for string localization.
    /// </summary>
    [Inject]
    private IStringLocalizer<SkillSection> Localizer { get; set; } = null!;

    /// <summary>
    /// Asynchronously retrieves the skills.
    /// </summary>
    public async Task GetSkills()
    {
        // With no UserId the viewer is the owner and gets the type-wide skill data. Otherwise the
        // given user's skills of this type are loaded read-only.
        if (!UserId.HasValue)
        {
            var endpoint = ApiRouting.SkillControllerRoutes.GetSkillByType(SkillType);
            var skillsByType = await HttpClient.GetFromJsonAsync<ResponseOfGetSkills>(endpoint);
            // A null JSON body falls back to Empty, so the markup never sees a null response.
            ResponseOfGetSkills = skillsByType ?? ResponseOfGetSkills.Empty;
            return;
        }

        var studentSkillsEndPoint = ApiRouting.SkillControllerRoutes.GetStudentSkillsBySkillType(SkillType, UserId);
        var studentSkills = await HttpClient.GetFromJsonAsync<ResponseOfGetSkills>(studentSkillsEndPoint);
        ResponseOfGetSkills = studentSkills ?? ResponseOfGetSkills.Empty;
    }

    /// <summary>
    /// Ininializes the component
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        await GetSkills();
    }

    /// <summary>
    /// Changes skills.
    /// </summary>
    private void OnChange(object value)
    {
        // The dropdown's ValueProperty is "Id", so the value is expected to be the boxed int id.
        // The cast throws if it is anything else.
        var skillSelected = ResponseOfGetSkills?.SkillsByType.FirstOrDefault(skill => skill.Id == (int)value);
        if(skillSelected is null)
        {
            // An id missing from SkillsByType is treated as an error, not ignored.
            throw new ApplicationException("Skill not available");
        }

        var skillMapped = MapSkill(skillSelected);
        var repeatedSkill = SearchIfRepeated(skillMapped.Id);
        // A skill already pending is ignored, so picking it twice adds no duplicate badge.
        if (repeatedSkill == null)
        {
            SkillsToBeSetted.Add(skillMapped);
            // Picking a skill that was removed earlier in this edit takes it back out of the
            // removal list, so one save never both deletes and adds the same id.
            SkillsToBeUnsetted.RemoveAll(skill => skill.Id == skillMapped.Id);
        }
    }

    /// <summary>
    /// Saves the changes asynchronously.
    /// </summary>
    private async Task SaveChanges()
    {
        HideForm();
        // Skills already in the loaded SkillList are filtered out, so Edit, which preloads every
        // current skill into SkillsToBeSetted, posts only newly picked ones. The query is deferred
        // and is enumerated when the post serializes it, before CleanSkills replaces the list.
        var skillstoBeSetted = ResponseOfGetSkills.SkillList == null
            ? SkillsToBeSetted
            : SkillsToBeSetted.Where(skills => ResponseOfGetSkills.SkillList.All(userSkill => userSkill.Id != skills.Id));
        var bodyToSet = new StringContent(JsonConvert.SerializeObject(SkillsToBeUnsetted),
                System.Text.Encoding.UTF8, "application/json");

        // Removals go first as a DELETE with a JSON body of SkillsToBeUnsetted. The body is sent
        // even when that list is empty.
        using var requestMessage = new HttpRequestMessage(HttpMethod.Delete, ApiRouting.SkillControllerRoutes.UnSetSkills());
        requestMessage.Content = bodyToSet;
        // This sets only the "Bearer" scheme with no token parameter.
        requestMessage.Headers.Authorization = new("Bearer");
        await HttpClient.SendAsync(requestMessage);

        await HttpClient.PostAsJsonAsync(
            ApiRouting.SkillControllerRoutes.SetSkills(),
            skillstoBeSetted
            );
        // Both pending lists are reset before reloading, so the next edit starts from the reloaded
        // SkillList.
        CleanSkills();
        await GetSkills();
    }

    /// <summary>
    /// Updates the skills.
    /// </summary>
    private void UpdateSkills()
    {
        HiddenSectionClass = HiddenClass;
        ShowForm();
        // The current skills are copied in as pending badges so the owner can remove them.
        // SaveChanges filters them back out of the additions.
        if (ResponseOfGetSkills.SkillList.Any())
        {
            foreach (var skill in ResponseOfGetSkills.SkillList)
            {
                SkillsToBeSetted.Add(MapSkill(skill));
            }
        }
    }

    /// <summary>
    /// Deletes a skill.
    /// </summary>
    private void DeleteSkill(int skillId)
    {
        var repeatedSkill = SearchIfRepeated(skillId);
        if (repeatedSkill != null)
        {
            SkillsToBeSetted.Remove(repeatedSkill);
            // A removed skill is queued for the DELETE even if it was only picked in this edit and
            // never saved.
            this.SkillsToBeUnsetted.Add(repeatedSkill);
        }
    }

    /// <summary>
    /// Searches if a skill is repeated.
    /// </summary>
    /// <param name="skillId">The ID of the skill.</param>
    /// <returns>Returns the repeated skills if found; otherwise, null.</returns>
    private RequestOfSkills? SearchIfRepeated(int skillId)
    {
        var repeatedSkills = SkillsToBeSetted.Find(skill => skill.Id == skillId);
        return repeatedSkills ?? null;
    }

    /// <summary>
    /// This method maps from the input class to the Set class. 
    /// It's a method applied on a buisness rule where uneeded attributes
    /// are removed.
    /// </summary>
    /// <param name="skill">The input class. This class has all the atributes which could be requested.</param>
    /// <returns>The Set class. This our of our main classes to set a skill.</returns>
    private RequestOfSkills MapSkill(ResponseOfGetSkills.Skills skill) => new()
    {
        Id = skill.Id,
        SkillName = skill.Skill
    };

    /// <summary>
    /// Shows the form for adding skills.
    /// </summary>
    private void ShowForm()
    {
        HiddenFormClass = string.Empty;
        // This forces a render because the method is also called from UpdateSkills before the
        // preload loop.
        StateHasChanged();
    }

    /// <summary>
    /// Hides the form for adding skills.
    /// </summary>
    private void HideForm()
    {
        // Hiding the form always re-shows the read-only section, undoing what UpdateSkills hid.
        HiddenFormClass = HiddenClass;
        HiddenSectionClass = string.Empty;
    }

    /// <summary>
    /// Handles the cancel event.
    /// </summary>
    private void OnCancel()
    {
        HideForm();
        CleanSkills();
    }

    /// <summary>
    /// Cleans the skills lists and update the data
    /// </summary>
    private void CleanSkills()
    {
        // New lists are assigned rather than cleared, so the deferred query built in SaveChanges
        // keeps reading the old list.
        SkillsToBeSetted = new();
        SkillsToBeUnsetted = new();
        StateHasChanged();
    }
}
