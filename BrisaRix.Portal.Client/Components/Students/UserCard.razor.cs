/*
 * Shows one student as a card: avatar, name, optional location and phone, a toggle that reveals up
 * to three hard skills, and a button that opens the student's profile page. OnParametersSetAsync
 * fetches the student's hard skills from the API whenever parameters are set, and the render reads
 * them through HasSkills and SkillList. Clicking a skill badge passes an accumulated list of
 * clicked skill ids to the parent's FilterSkillOnClickAsync. The profile button navigates with the
 * user's id and sub in the query string.
 */
using System.Collections.Generic;
using System.Collections;
using System.Threading.Tasks;
using BrisaRix.Portal.Client.ViewModels.Users;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http;
using Microsoft.Extensions.Localization;
using BrisaRix.Portal.Shared.Responses.SkillsController;
using System.Linq;
using BrisaRix.Portal.Shared.Routing;
using BrisaRix.Portal.Shared.Constants;
using System.Net.Http.Json;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Text.Json.Serialization;
using System.Text.Json;
using System.Runtime.CompilerServices;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace BrisaRix.Portal.Client.Components.Students
{
    public class UserCard : ComponentBase
    {
        /// <summary>
        /// Class of the skills container while collapsed; the expanded value is built from it by
        /// adding ".show".
        /// </summary>
        private const string CollapseClass = ("collapse");

        private const string CssScope = "b-mj1m8m305z";

        /// <summary>
        /// Drives both the toggle's label and _collapseState. ToggleCollapseState is the only place
        /// either one changes, which keeps the two in step.
        /// </summary>
        private bool _isExpanded = false;

        private string CollapseButtonText => _isExpanded ? Localizer["HIDE SKILLS"] : Localizer["SHOW SKILLS"];

        [Inject]
        HttpClient HttpClient { get; init; } = null!;

        [Inject]
        IStringLocalizer<UserCard> Localizer { get; init; } = null!;

        [Inject]
        NavigationManager NavManager { get; init; } = null!;

        [Parameter]
        public UserViewModel User { get; set; } = null!;

        /// <summary>
        /// Starts as the Empty response, so HasSkills and the skill loop work before the fetch
        /// finishes or after it fails.
        /// </summary>
        private ResponseOfGetSkills HardSkills { get; set; } = ResponseOfGetSkills.Empty;

        /// <summary>
        /// Receives every skill id clicked on this card so far, as built by
        /// HardSkillIdsAsEnumerable.
        /// </summary>
        [Parameter]
        public Func<IEnumerable<int>, Task>? FilterSkillOnClickAsync { get; set; }

        private string _collapseState = CollapseClass;

        /// <summary>
        /// Lives as long as the component instance and only grows; no code removes ids from it.
        /// </summary>
        private List<int> _hardSkillIds = [];

        private bool HasSkills => HardSkills.SkillList.Any();
        /// <summary>
        /// Runs on each parameter set, so a new User triggers a fresh fetch of that user's hard
        /// skills. A null response maps to Empty, and on any exception HardSkills keeps its
        /// previous value.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            try
            {
                var RouteToGetSkills = ApiRouting.SkillControllerRoutes.GetStudentSkillsBySkillType(BrisaRix.Portal.Shared.Constants.SkillTypes.HardSkillId, User.Id);
                var newHardSkills = await HttpClient.GetFromJsonAsync<ResponseOfGetSkills>(RouteToGetSkills);
                HardSkills = newHardSkills ?? ResponseOfGetSkills.Empty;
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Appends the clicked id and returns the whole list. Clicking skill 4 and then skill 9
        /// passes {4} and then {4, 9}; clicking 4 twice passes {4, 4}.
        /// </summary>
        private IEnumerable<int> HardSkillIdsAsEnumerable(int skillId)
        {
            _hardSkillIds.Add(skillId);
            return _hardSkillIds.AsEnumerable();
        }
        private void ToggleCollapseState()
        {
            _isExpanded = !_isExpanded;
            // Expanded gives "collapse.show" and collapsed gives "collapse". The value becomes the
            // class of the skills container.
            _collapseState = _isExpanded ? $"{CollapseClass}.show" : CollapseClass;

            StateHasChanged();
        }

        private void RedirectToDetails()
        {

            // With Id 12 and Sub "abc", the target becomes /hire-now/details?id=12&sub=abc.
            var parameters = new Dictionary<string, object?>
            {
                {"id", User.Id },
                {"sub", User.Sub }
            };

            var uriWithQueryString = NavManager.GetUriWithQueryParameters("/hire-now/details", parameters);
            Console.WriteLine(uriWithQueryString);
            NavManager.NavigateTo(uriWithQueryString);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Falls back to the bundled avatar image when ProfileImage is null or empty.
            var profileImage = !string.IsNullOrEmpty(User.ProfileImage) ? User.ProfileImage : "./img/avatar.png";

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-sm d-flex flex-column align-items-center rounded mb-4");
            builder.AddAttribute(2, CssScope);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "w-100 rounded d-flex flex-column align-items-center pt-3 pb-3 secondary__grey");
            builder.AddAttribute(5, CssScope);

            builder.OpenElement(6, "img");
            builder.AddAttribute(7, "src", profileImage);
            builder.AddAttribute(8, "class", "rounded-circle mb-4");
            builder.AddAttribute(9, CssScope);
            builder.CloseElement();
            builder.AddMarkupContent(10, "\n        ");

            builder.OpenElement(11, "h6");
            builder.AddAttribute(12, "class", "text-truncate");
            builder.AddAttribute(13, CssScope);
            builder.AddContent(14, User.FullName);
            builder.CloseElement();

            // The location and phone rows are emitted only when their values are non-empty, so
            // cards can differ in height.
            if (!string.IsNullOrEmpty(User.Location))
            {
                builder.OpenElement(15, "span");
                builder.AddAttribute(16, "class", "text-truncate");
                builder.AddAttribute(17, CssScope);
                builder.AddMarkupContent(18, "<i class=\"fas fa-location\" b-mj1m8m305z></i> ");
                builder.AddContent(19, User.Location);
                builder.CloseElement();
            }

            if (!string.IsNullOrEmpty(User.PhoneNumber))
            {
                builder.OpenElement(20, "span");
                builder.AddAttribute(21, "class", "text-truncate");
                builder.AddAttribute(22, CssScope);
                builder.AddMarkupContent(23, "<i class=\"fas fa-phone\" b-mj1m8m305z></i> ");
                builder.AddContent(24, User.PhoneNumber);
                builder.CloseElement();
            }

            builder.OpenElement(25, "a");
            // Without skills, the toggle is styled as disabled and labelled "NO SKILLS" instead of
            // "SHOW SKILLS" or "HIDE SKILLS".
            builder.AddAttribute(26, "class", HasSkills ? "has-skills" : "disabled has-no-skills");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleCollapseState));
            builder.AddAttribute(28, CssScope);
            builder.AddContent(29, HasSkills ? CollapseButtonText : Localizer["NO SKILLS"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n        ");

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", _collapseState);
            builder.AddAttribute(33, CssScope);

            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "d-flex flex-column align-items-center");
            builder.AddAttribute(36, CssScope);

            // Only the first three skills are listed, whether the container is expanded or not.
            foreach (var hardSkill in HardSkills.SkillList.Take(3))
            {
                builder.OpenElement(37, "label");
                builder.AddAttribute(38, "style", "font-size: xx-small;");
                builder.AddAttribute(39, "class", "main__text_color badge bg-danger mt-1");
                // The handler captures hardSkill from this iteration, so each badge reports its
                // own id.
                builder.AddAttribute(40, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    await FilterSkillOnClickAsync!.Invoke(HardSkillIdsAsEnumerable(hardSkill.Id));
                }));
                builder.AddAttribute(41, CssScope);
                builder.AddContent(42, hardSkill.Skill);
                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(43, "\n        ");

            builder.OpenElement(44, "button");
            builder.AddAttribute(45, "class", "btn btn-outline-danger main__text__color mt-3");
            // RedirectToDetails reads User at click time, so the link follows the current
            // parameter value.
            builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RedirectToDetails));
            builder.AddAttribute(47, CssScope);
            builder.AddContent(48, Localizer["View profile"].Value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
