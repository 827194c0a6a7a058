/*
 * Renders a profile's work-experience section and manages its create, edit and delete flow against
 * the experience API. Whether UserId is null decides both which list is loaded and whether editing
 * controls appear at all. A null UserId loads the signed-in user's own list; a value loads that
 * user's list read-only. BuildRenderTree draws a hidden form and the grouped experience cards, and
 * the handlers change that state. ShowForm, FillUpdateFormAsync and HideForm swap CSS classes and
 * the shared ExperienceViewModel. After each save or delete, GetUserExperiences reloads
 * UserExperiences so the next render shows the server's current list.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.ViewModels.Profile;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.ExperienceController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.Profile
{
    /// <summary>
    /// Builds its markup by hand in BuildRenderTree instead of from a template, so every element,
    /// attribute and sequence number below is set explicitly.
    /// </summary>
    public class ExperienceSection : ComponentBase
    {
        /// <summary>
        /// CSS class that hides an element; toggled into HiddenFormClass, HiddenSectionClass and
        /// the add buttons to show or hide parts of the section without removing them from the
        /// render tree.
        /// </summary>
        private const string HiddenClass = "d-none";
        /// <summary>
        /// Added as a value-less attribute to every element, including those written as raw markup
        /// strings, so all of the section's markup carries the same marker that its scoped styles
        /// select on.
        /// </summary>
        private const string ScopeAttribute = "b-d81eu49d98";
        /// <summary>
        /// Matches the value format of an HTML month input, so March 2021 is written and parsed as
        /// "2021-03".
        /// </summary>
        private const string MonthFormat = "yyyy-MM";

        [Inject]
        private HttpClient HttpClient { get; init; }

        [Inject]
        private IStringLocalizer<ExperienceSection> Localizer { get; set; }

        [Parameter]
        public int? UserId { get; set; }

        [Parameter]
        public ResponseOfQueryExperienceByUser UserExperiences { get; set; } = ResponseOfQueryExperienceByUser.Empty;

        [CascadingParameter]
        private Task<AuthenticationState> AuthStateTask { get; set; }

        /// <summary>
        /// Backs the edit form; replaced with a fresh instance on cancel or save and with a filled
        /// one on edit, so EditForm gets a new Model each time.
        /// </summary>
        public ProfileExperienceSectionViewModel ExperienceViewModel = new();

        /// <summary>
        /// Starts as the hidden class, so the form is collapsed until ShowForm clears it to an
        /// empty string.
        /// </summary>
        public string HiddenFormClass { get; set; } = HiddenClass;
        /// <summary>
        /// Set to the hidden class while an existing experience is being edited, which hides every
        /// card, and cleared again by HideForm.
        /// </summary>
        public string HiddenSectionClass { get; set; } = string.Empty;

        /// <summary>
        /// Tracks the "Current" checkbox; when true the finish-date input is disabled and FinalDate
        /// has been cleared.
        /// </summary>
        private bool IsDisabled { get; set; }

        /// <summary>
        /// Set once in OnInitializedAsync from the signed-in user's roles; only controls whether
        /// the hint text under the heading is shown.
        /// </summary>
        private bool _isNotCompanyCurrentRole;

        /// <summary>
        /// Filled by the reference capture on the DialogBox component, which is rendered only when
        /// the list is non-empty, so it is set by the time any card's Delete button exists.
        /// </summary>
        private DialogBox _dialogBoxRef;
        /// <summary>
        /// Holds the delete action for the experience chosen in ShowDeleteDialog; the dialog's Yes
        /// button reads it when the dialog body renders.
        /// </summary>
        public Func<Task> ConfirmDeleteExperience { get; set; }

        private string EmptyMessage => UserId is null ? Localizer["You haven't added any work experience yet."] : Localizer["No information available in this section."];

        /// <summary>
        /// When UserExperiences is null the whole conditional chain yields null, so the ?? fallback
        /// returns an empty sequence instead of throwing.
        /// </summary>
        private IEnumerable<ResponseOfQueryExperienceByUser.Experience> TechnicalExperiences => UserExperiences?.ExperienceEnumerable.Where(exp => exp.ExperienceType == ExperienceTypes.Technical) ?? Enumerable.Empty<ResponseOfQueryExperienceByUser.Experience>();

        /// <summary>
        /// Everything whose type is not Technical, so together with TechnicalExperiences each
        /// experience lands in exactly one group.
        /// </summary>
        private IEnumerable<ResponseOfQueryExperienceByUser.Experience> OtherExperiences => UserExperiences?.ExperienceEnumerable.Where(exp => exp.ExperienceType != ExperienceTypes.Technical) ?? Enumerable.Empty<ResponseOfQueryExperienceByUser.Experience>();

        /// <summary>
        /// Waits for the cascaded authentication state before loading, then replaces whatever
        /// UserExperiences was passed in with the list fetched from the API.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var authState = await AuthStateTask;
            _isNotCompanyCurrentRole = !authState.User.IsInRole("Company");
            await GetUserExperiences();
        }

        /// <summary>
        /// Toggles the "Current" checkbox state; turning it on also clears FinalDate, so
        /// TransformDate later shows the localized "Current" instead of an end month.
        /// </summary>
        private void CurrentlyWorking()
        {
            IsDisabled = !IsDisabled;

            if (IsDisabled)
            {
                ExperienceViewModel.FinalDate = null;
            }
            StateHasChanged();
        }

        /// <summary>
        /// Loads the list for the section: a null UserId uses the signed-in user's route, a value
        /// uses GetStudentExperience with that id.
        /// </summary>
        private async Task GetUserExperiences()
        {
            string apiRoute = UserId is null ? ApiRouting.ExperienceControllerRoutes.GetUserExperience() : ApiRouting.ExperienceControllerRoutes.GetStudentExperience(UserId.Value);

            ResponseOfQueryExperienceByUser result = await HttpClient.GetFromJsonAsync<ResponseOfQueryExperienceByUser>(apiRoute);
            // A JSON null body deserializes to null, so the Empty instance keeps UserExperiences
            // non-null for the render logic.
            UserExperiences = result ?? ResponseOfQueryExperienceByUser.Empty;
        }

        private void ShowForm()
        {
            HiddenFormClass = string.Empty;
            StateHasChanged();
        }

        /// <summary>
        /// Closes the form and resets it: collapses it, shows the cards again and swaps in a blank
        /// view model whose Id is 0, so the next submit creates a new record.
        /// </summary>
        private void HideForm()
        {
            HiddenFormClass = HiddenClass;
            HiddenSectionClass = "";
            ExperienceViewModel = new ProfileExperienceSectionViewModel();
            StateHasChanged();
        }

        /// <summary>
        /// Fetches the single experience by id rather than reusing the card's data, builds the form
        /// model from it, hides all cards and then opens the form.
        /// </summary>
        private async Task FillUpdateFormAsync(int experienceId)
        {
            ResponseOfQueryExperienceByUser.Experience experience = await HttpClient.GetFromJsonAsync<ResponseOfQueryExperienceByUser.Experience>(ApiRouting.ExperienceControllerRoutes.GetUserExperienceById(experienceId));
            ExperienceViewModel = new ProfileExperienceSectionViewModel(experience);
            HiddenSectionClass = HiddenClass;
            ShowForm();
        }

        /// <summary>
        /// Closes the confirmation dialog first, then sends the delete and reloads the list so the
        /// removed card disappears on the next render.
        /// </summary>
        private async Task DeleteUserExperienceAsync(int experienceId)
        {
            await _dialogBoxRef.CloseAsync();

            await HttpClient.DeleteAsync(ApiRouting.ExperienceControllerRoutes.DeleteUserExperience(experienceId));

            await GetUserExperiences();
        }

        /// <summary>
        /// Runs only through EditForm's OnValidSubmit, so DataAnnotations validation has already
        /// passed when it is called.
        /// </summary>
        private async Task HandleSubmitAsync()
        {
            // An Id of 0 means a blank model from HideForm or the initial field value, so it is
            // created with POST; any other Id came from FillUpdateFormAsync and is updated with
            // PUT.
            if (ExperienceViewModel.Id.Equals(0))
            {
                await HttpClient.PostAsJsonAsync(ApiRouting.ExperienceControllerRoutes.CreateUserExperience(), MapRequestOfSaveOrUpdateUserExperience(ExperienceViewModel));
            }
            else
            {
                await HttpClient.PutAsJsonAsync(ApiRouting.ExperienceControllerRoutes.UpdateUserExperience(), MapRequestOfSaveOrUpdateUserExperience(ExperienceViewModel));
            }

            // Resetting the form before the reload means the cards and add button are visible
            // again when the refreshed list renders.
            HideForm();
            await GetUserExperiences();
        }

        /// <summary>
        /// Copies the form fields into the API request one to one; the enum is sent as its integer
        /// value in ExperienceTypeId.
        /// </summary>
        private RequestOfSaveOrUpdateUserExperience MapRequestOfSaveOrUpdateUserExperience(ProfileExperienceSectionViewModel vm)
        {
            return new RequestOfSaveOrUpdateUserExperience
            {
                ExperienceId = vm.Id,
                CompanyPhoneNumber = vm.CompanyPhoneNumber,
                Place = vm.Place,
                Career = vm.Career,
                Description = vm.Description,
                ExperienceTypeId = (int)vm.ExperienceType,
                StartDate = vm.StartDate,
                FinalDate = vm.FinalDate
            };
        }

        /// <summary>
        /// Formats a card date as abbreviated month name and year in the current culture, so 15
        /// March 2021 becomes "Mar, 2021"; a null date means the job is ongoing and yields the
        /// localized "Current".
        /// </summary>
        private string TransformDate(DateTime? date)
        {
            if (date == null)
            {
                return Localizer["Current"];
            }

            return $"{date.Value.ToString("MMM")}, {date.Value.Year}";
        }

        /// <summary>
        /// Captures the chosen id in a closure for the dialog's Yes button before showing the
        /// dialog, so the same dialog instance serves every card.
        /// </summary>
        private void ShowDeleteDialog(int id)
        {
            ConfirmDeleteExperience = async () => await DeleteUserExperienceAsync(id);
            _dialogBoxRef.Show();
        }

        /// <summary>
        /// Maps the selected option's text back to an enum member by name; option values are
        /// rendered from the enum members, so the name comparison finds a match, and First throws
        /// if none does.
        /// </summary>
        private void AddExperienceType(ChangeEventArgs e)
        {
            ExperienceViewModel.ExperienceType = Enum.GetValues<ExperienceTypes>().First(type => Enum.GetName(type) == e.Value.ToString());
        }

        /// <summary>
        /// The is true pattern turns the null result for a missing UserExperiences into false.
        /// </summary>
        private bool UserContainsExperienceOfType(ExperienceTypes experienceTypes)
        {
            return UserExperiences?.ExperienceEnumerable.Any(exp => exp.ExperienceType == experienceTypes) is true;
        }

        /// <summary>
        /// Sequence numbers are fixed per call site so Blazor can diff renders; the helper methods
        /// take a base number and use fixed offsets from it, so callers leave gaps between calls.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "profile-section");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "h2");
            builder.AddAttribute(4, "class", "main__text__color mt-4 column__titles");
            builder.AddAttribute(5, ScopeAttribute);
            builder.AddContent(6, Localizer["Work Experience"].Value);
            builder.CloseElement();

            // The hint line is shown to every signed-in user who is not in the Company role, even
            // when viewing another user's section.
            if (_isNotCompanyCurrentRole)
            {
                builder.OpenElement(7, "span");
                builder.AddAttribute(8, "class", "main__text__color mb-4");
                builder.AddAttribute(9, ScopeAttribute);
                builder.AddContent(10, Localizer["Add any previous work experience even if not related to cybersecurity"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(11, $"<br {ScopeAttribute}>");
            }

            builder.OpenElement(12, "div");
            // The form container is always rendered and only hidden by class, so the EditForm and
            // its bound model stay in the tree between openings.
            builder.AddAttribute(13, "class", HiddenFormClass + " row m-0 p-3 mb-3 rounded primary__grey");
            builder.AddAttribute(14, ScopeAttribute);
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "col-12 p-2");
            builder.AddAttribute(17, ScopeAttribute);

            // The form's child content ignores the EditContext argument and renders
            // BuildFormContent, which still sees the EditContext through the cascade EditForm
            // provides.
            RenderFragment<EditContext> formContent = _ => BuildFormContent;
            builder.OpenComponent<EditForm>(18);
            builder.AddComponentParameter(19, "Model", ExperienceViewModel);
            builder.AddComponentParameter(20, "class", "w-100");
            builder.AddComponentParameter(21, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleSubmitAsync));
            builder.AddComponentParameter(22, "ChildContent", formContent);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();

            // A null UserExperiences counts as not empty here, so it falls to the else branch,
            // where the null-tolerant helpers render nothing.
            bool hasNoExperiences = UserExperiences is not null && !UserExperiences.ExperienceEnumerable.Any();
            // Hides the add controls while the form is open: an empty HiddenFormClass means the
            // form is visible, so addButtonHiddenClass becomes the hidden class, and vice versa.
            string addButtonHiddenClass = string.IsNullOrEmpty(HiddenFormClass) ? HiddenClass : "";

            if (hasNoExperiences)
            {
                builder.OpenElement(30, "div");
                builder.AddAttribute(31, "class", addButtonHiddenClass + " row m-0 p-3 mb-3 rounded primary__grey");
                builder.AddAttribute(32, ScopeAttribute);
                builder.OpenElement(33, "div");
                builder.AddAttribute(34, "class", "col-12 p-2");
                builder.AddAttribute(35, ScopeAttribute);

                builder.OpenElement(36, "p");
                builder.AddAttribute(37, "class", "main__text__color");
                builder.AddAttribute(38, ScopeAttribute);
                builder.AddContent(39, EmptyMessage);
                builder.CloseElement();

                // The Add now button appears only on the user's own profile, since a non-null
                // UserId means the list is read-only.
                if (UserId is null)
                {
                    builder.OpenElement(40, "button");
                    builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowForm));
                    builder.AddAttribute(42, "class", "btn galrizo-btn-outline-red");
                    builder.AddAttribute(43, ScopeAttribute);
                    builder.AddContent(44, Localizer["Add now"].Value);
                    builder.CloseElement();
                }

                builder.CloseElement();
                builder.CloseElement();
            }
            else
            {
                // Same own-profile rule as above; this button opens the blank form, and its class
                // hides it while the form is shown.
                if (UserId is null)
                {
                    builder.OpenElement(50, "button");
                    builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ShowForm));
                    builder.AddAttribute(52, "class", addButtonHiddenClass + " btn galrizo-btn-outline-red text-white mb-4 mt-2");
                    builder.AddAttribute(53, ScopeAttribute);
                    builder.AddMarkupContent(54, $"<i class=\"far fa-plus-square\" {ScopeAttribute}></i>\n");
                    builder.AddContent(55, Localizer["Add Work Experience"].Value);
                    builder.CloseElement();
                }

                if (UserContainsExperienceOfType(ExperienceTypes.Technical))
                {
                    AddSectionHeading(builder, 60, Localizer["Technical Experiences"].Value);

                    // Each region gets its own sequence space, so the repeated sequence numbers
                    // inside BuildExperienceCard do not clash with the outer tree or with the
                    // other group.
                    builder.OpenRegion(64);
                    foreach (ResponseOfQueryExperienceByUser.Experience experience in TechnicalExperiences)
                    {
                        BuildExperienceCard(builder, experience);
                    }
                    builder.CloseRegion();
                }

                // Checked through the OtherExperiences query rather than a single type, since this
                // group covers every type except Technical.
                if (OtherExperiences.Any())
                {
                    AddSectionHeading(builder, 70, Localizer["Other Experiences"].Value);

                    builder.OpenRegion(74);
                    foreach (ResponseOfQueryExperienceByUser.Experience experience in OtherExperiences)
                    {
                        BuildExperienceCard(builder, experience);
                    }
                    builder.CloseRegion();
                }

                // The dialog is rendered only in the non-empty branch, which is also the only
                // branch that renders cards and their Delete buttons.
                RenderFragment deleteDialogBody = BuildDeleteDialogBody;
                builder.OpenComponent<DialogBox>(80);
                builder.AddComponentParameter(81, "Classes", "delete-modal");
                builder.AddComponentParameter(82, "Body", deleteDialogBody);
                // Stores the rendered dialog instance so ShowDeleteDialog and
                // DeleteUserExperienceAsync can open and close it.
                builder.AddComponentReferenceCapture(83, value => _dialogBoxRef = (DialogBox)value);
                builder.CloseComponent();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the fields inside EditForm; the DataAnnotationsValidator first wires the view
        /// model's attributes into the form's EditContext, so the validation messages below have
        /// data to show.
        /// </summary>
        private void BuildFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.AddMarkupContent(1, "\n");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row row-cols-1 row-cols-sm-1 row-cols-md-2");
            builder.AddAttribute(4, ScopeAttribute);
            // Each AddTextField call uses 17 sequence numbers starting at its base, which is why
            // the next call starts 30 higher.
            AddTextField(builder, 10, Localizer["Job Title"].Value, Localizer["Junior Software Developer"].Value, ExperienceViewModel.Career, value => ExperienceViewModel.Career = value, () => ExperienceViewModel.Career);
            builder.AddMarkupContent(30, "\n");
            AddTextField(builder, 40, Localizer["Company Phone Number"].Value, "(999) 999-9999", ExperienceViewModel.CompanyPhoneNumber, value => ExperienceViewModel.CompanyPhoneNumber = value, () => ExperienceViewModel.CompanyPhoneNumber);
            builder.CloseElement();
            builder.AddMarkupContent(60, "\n");

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "row row-cols-1 row-cols-sm-1 row-cols-md-2 mt-3");
            builder.AddAttribute(63, ScopeAttribute);
            AddTextField(builder, 70, Localizer["Company"].Value, "IBM", ExperienceViewModel.Place, value => ExperienceViewModel.Place = value, () => ExperienceViewModel.Place);
            builder.AddMarkupContent(90, "\n");

            builder.OpenElement(91, "div");
            builder.AddAttribute(92, "class", "col-sm");
            builder.AddAttribute(93, ScopeAttribute);
            AddLabel(builder, 94, "form-label main__text__color", Localizer["Type"].Value);
            builder.AddMarkupContent(98, "\n");
            builder.OpenElement(99, "select");
            builder.AddAttribute(100, "class", "form-select bg-transparent text-white-50");
            builder.AddAttribute(101, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, AddExperienceType));
            // Both the oninput handler and the onchange binder write ExperienceType, so the model
            // changes while the user is still choosing.
            builder.AddAttribute(102, "value", BindConverter.FormatValue(ExperienceViewModel.ExperienceType));
            builder.AddAttribute(103, "onchange", EventCallback.Factory.CreateBinder<ExperienceTypes>(this, value => ExperienceViewModel.ExperienceType = value, ExperienceViewModel.ExperienceType));
            // Marks the onchange handler as updating value, so Blazor keeps its stored attribute
            // in sync with what the browser already shows.
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(104, ScopeAttribute);
            // One option per enum member, with the member as its value and its name as the visible
            // text; the select's value picks the current member.
            foreach (ExperienceTypes type in Enum.GetValues<ExperienceTypes>())
            {
                builder.OpenElement(105, "option");
                builder.AddAttribute(106, "class", "bg-dark");
                builder.AddAttribute(107, "value", type);
                builder.AddAttribute(108, ScopeAttribute);
                builder.AddContent(109, Enum.GetName(type));
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(110, "\n");

            builder.OpenElement(111, "div");
            builder.AddAttribute(112, "class", "row row-cols-1 row-cols-sm-1 row-cols-md-3");
            builder.AddAttribute(113, ScopeAttribute);

            builder.OpenElement(114, "div");
            builder.AddAttribute(115, "class", "col-sm mt-3");
            builder.AddAttribute(116, ScopeAttribute);
            AddLabel(builder, 117, "form-label main__text__color", Localizer["Start Date"].Value);
            builder.AddMarkupContent(121, "\n");
            builder.OpenElement(122, "input");
            builder.AddAttribute(123, "type", "month");
            builder.AddAttribute(124, "class", "form-control bg-transparent text-white mb-2");
            // Formats the DateTime with the invariant culture and month format, so the browser
            // receives, for example, "2021-03" regardless of the UI culture.
            builder.AddAttribute(125, "value", BindConverter.FormatValue(ExperienceViewModel.StartDate, MonthFormat, CultureInfo.InvariantCulture));
            // Parses the month string back to a DateTime with the same format and culture; a month
            // value becomes the first day of that month.
            builder.AddAttribute(126, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime value) => ExperienceViewModel.StartDate = value, ExperienceViewModel.StartDate, MonthFormat, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(127, ScopeAttribute);
            builder.CloseElement();
            builder.AddMarkupContent(128, "\n");
            AddValidationMessage(builder, 129, () => ExperienceViewModel.StartDate);
            builder.CloseElement();
            builder.AddMarkupContent(135, "\n");

            builder.OpenElement(136, "div");
            builder.AddAttribute(137, "class", "col-sm mt-3");
            builder.AddAttribute(138, ScopeAttribute);
            AddLabel(builder, 139, "form-label main__text__color", Localizer["Finish Date"].Value);
            builder.AddMarkupContent(143, "\n");
            builder.OpenElement(144, "input");
            builder.AddAttribute(145, "type", "month");
            // Disabled while "Current" is ticked, so an ongoing job cannot get a finish date
            // without unticking it first.
            builder.AddAttribute(146, "disabled", IsDisabled);
            builder.AddAttribute(147, "class", "form-control bg-transparent text-white mb-2");
            builder.AddAttribute(148, "value", BindConverter.FormatValue(ExperienceViewModel.FinalDate, MonthFormat, CultureInfo.InvariantCulture));
            // Binds to a nullable DateTime, so an emptied month input sets FinalDate to null.
            builder.AddAttribute(149, "onchange", EventCallback.Factory.CreateBinder(this, (DateTime? value) => ExperienceViewModel.FinalDate = value, ExperienceViewModel.FinalDate, MonthFormat, CultureInfo.InvariantCulture));
            builder.SetUpdatesAttributeName("value");
            builder.AddAttribute(150, ScopeAttribute);
            builder.CloseElement();
            builder.AddMarkupContent(151, "\n");
            AddValidationMessage(builder, 152, () => ExperienceViewModel.FinalDate);
            builder.CloseElement();
            builder.AddMarkupContent(158, "\n");

            Action currentlyWorking = CurrentlyWorking;
            builder.OpenElement(159, "div");
            builder.AddAttribute(160, "class", "col-sm mt-3 pt-4");
            builder.AddAttribute(161, ScopeAttribute);
            AddLabel(builder, 162, "form-label main__text__color mt-2", Localizer["Current"].Value);
            builder.AddMarkupContent(166, "\n");
            builder.OpenElement(167, "input");
            builder.AddAttribute(168, "type", "checkbox");
            // Reflects IsDisabled, which CurrentlyWorking toggles on each change rather than
            // reading the checkbox state.
            builder.AddAttribute(169, "checked", IsDisabled);
            builder.AddAttribute(170, "onchange", currentlyWorking);
            builder.AddAttribute(171, "class");
            builder.AddAttribute(172, ScopeAttribute);
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();
            builder.AddMarkupContent(173, "\n");

            builder.OpenElement(174, "div");
            builder.AddAttribute(175, "class", "col-sm mt-3");
            builder.AddAttribute(176, ScopeAttribute);
            AddLabel(builder, 177, "form-label main__text__color", Localizer["Description"].Value);
            builder.AddMarkupContent(181, "\n");
            // Value, ValueChanged and ValueExpression together make a two-way binding; the
            // expression tells the EditContext which field this input belongs to for validation.
            builder.OpenComponent<InputTextArea>(182);
            builder.AddComponentParameter(183, "rows", "4");
            builder.AddComponentParameter(184, "placeholder", Localizer["Description"]);
            builder.AddComponentParameter(185, "class", "form-control bg-transparent text-white mb-2");
            builder.AddComponentParameter(186, "Value", ExperienceViewModel.Description);
            builder.AddComponentParameter(187, "ValueChanged", EventCallback.Factory.Create<string>(this, value => ExperienceViewModel.Description = value));
            builder.AddComponentParameter(188, "ValueExpression", (Expression<Func<string>>)(() => ExperienceViewModel.Description));
            builder.CloseComponent();
            builder.AddMarkupContent(189, "\n");
            AddValidationMessage(builder, 190, () => ExperienceViewModel.Description);
            builder.CloseElement();
            builder.AddMarkupContent(196, "\n");

            // Submits the enclosing EditForm, which validates and then calls HandleSubmitAsync.
            builder.OpenElement(197, "button");
            builder.AddAttribute(198, "type", "submit");
            builder.AddAttribute(199, "class", "btn galrizo-btn-red mt-3");
            builder.AddAttribute(200, ScopeAttribute);
            builder.AddContent(201, Localizer["Save"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(202, "\n");

            // Type button keeps this from submitting the form; it only resets and hides it through
            // HideForm.
            builder.OpenElement(203, "button");
            builder.AddAttribute(204, "type", "button");
            builder.AddAttribute(205, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HideForm));
            builder.AddAttribute(206, "class", "btn galrizo-btn-outline-red mt-3");
            builder.AddAttribute(207, ScopeAttribute);
            builder.AddContent(208, Localizer["Cancel"].Value);
            builder.CloseElement();
        }

        /// <summary>
        /// Renders a labelled text input with its validation message; the callback is created with
        /// this component as receiver, so the section re-renders after setValue runs. Uses offsets
        /// 0 to 16 from sequence.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, string placeholder, string value, Action<string> setValue, Expression<Func<string>> field)
        {
            builder.OpenElement(sequence, "div");
            builder.AddAttribute(sequence + 1, "class", "col-sm");
            builder.AddAttribute(sequence + 2, ScopeAttribute);
            AddLabel(builder, sequence + 3, "form-label main__text__color", label);
            builder.AddMarkupContent(sequence + 7, "\n");
            builder.OpenComponent<ProfileInformationInputText>(sequence + 8);
            builder.AddComponentParameter(sequence + 9, "Placeholder", placeholder);
            builder.AddComponentParameter(sequence + 10, "Model", value);
            builder.AddComponentParameter(sequence + 11, "ModelChanged", EventCallback.Factory.Create<string>(this, setValue));
            builder.CloseComponent();
            builder.AddMarkupContent(sequence + 12, "\n");
            AddValidationMessage(builder, sequence + 13, field);
            builder.CloseElement();
        }

        /// <summary>
        /// Uses offsets 0 to 3 from sequence, so the caller's next free number is sequence plus 4.
        /// </summary>
        private void AddLabel(RenderTreeBuilder builder, int sequence, string cssClass, string text)
        {
            builder.OpenElement(sequence, "label");
            builder.AddAttribute(sequence + 1, "class", cssClass);
            builder.AddAttribute(sequence + 2, ScopeAttribute);
            builder.AddContent(sequence + 3, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Renders a ValidationMessage for the field identified by the expression; it works only
        /// inside the EditForm, from whose cascaded EditContext it reads messages. Uses offsets 0
        /// to 3.
        /// </summary>
        private void AddValidationMessage<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> field)
        {
            builder.OpenElement(sequence, "small");
            builder.AddAttribute(sequence + 1, ScopeAttribute);
            builder.OpenComponent<ValidationMessage<TValue>>(sequence + 2);
            builder.AddComponentParameter(sequence + 3, "For", field);
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// Group title above each list of cards; uses offsets 0 to 3, which is why each group's
        /// region starts four higher.
        /// </summary>
        private void AddSectionHeading(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.OpenElement(sequence, "h6");
            builder.AddAttribute(sequence + 1, "class", "main__text__color");
            builder.AddAttribute(sequence + 2, ScopeAttribute);
            builder.AddContent(sequence + 3, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Emits a newline then a paragraph; uses offsets 0 to 4, so consecutive calls are spaced
        /// five apart, as with 12 and 17.
        /// </summary>
        private void AddDescriptionParagraph(RenderTreeBuilder builder, int sequence, string text)
        {
            builder.AddMarkupContent(sequence, "\n");
            builder.OpenElement(sequence + 1, "p");
            builder.AddAttribute(sequence + 2, "class", "pb-0 m-0 main__text__color pathway__description");
            builder.AddAttribute(sequence + 3, ScopeAttribute);
            builder.AddContent(sequence + 4, text);
            builder.CloseElement();
        }

        /// <summary>
        /// Called once per experience inside a region, so its fixed sequence numbers repeat each
        /// time without clashing across cards.
        /// </summary>
        private void BuildExperienceCard(RenderTreeBuilder builder, ResponseOfQueryExperienceByUser.Experience experience)
        {
            builder.OpenElement(0, "div");
            // HiddenSectionClass is shared by all cards, so editing one experience hides every
            // card at once.
            builder.AddAttribute(1, "class", HiddenSectionClass + " row m-0 p-3 mb-4 rounded primary__grey");
            builder.AddAttribute(2, ScopeAttribute);

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "col-12 p-2");
            builder.AddAttribute(5, ScopeAttribute);

            builder.OpenElement(6, "p");
            builder.AddAttribute(7, "class", "pb-0 m-0 main__text__color");
            builder.AddAttribute(8, ScopeAttribute);
            builder.OpenElement(9, "b");
            builder.AddAttribute(10, ScopeAttribute);
            builder.AddContent(11, experience.Career);
            builder.CloseElement();
            builder.CloseElement();

            AddDescriptionParagraph(builder, 12, experience.CompanyPhoneNumber);
            AddDescriptionParagraph(builder, 17, experience.Place);

            builder.AddMarkupContent(22, "\n");
            builder.OpenElement(23, "p");
            builder.AddAttribute(24, "class", "pb-0 m-0 main__text__color pathway__description");
            builder.AddAttribute(25, ScopeAttribute);
            // Start and finish are formatted separately, so an ongoing job reads, for example,
            // "Mar, 2021 - Current".
            builder.AddContent(26, TransformDate(experience.StartDate));
            builder.AddContent(27, " - ");
            builder.AddContent(28, TransformDate(experience.FinalDate));
            builder.CloseElement();

            AddDescriptionParagraph(builder, 29, experience.Description);
            builder.CloseElement();

            // Edit and Delete controls are only offered on the user's own profile, where UserId is
            // null.
            if (UserId is null)
            {
                builder.OpenElement(40, "div");
                builder.AddAttribute(41, "class", "d-flex align-items-center p-0 ps-2");
                builder.AddAttribute(42, ScopeAttribute);

                builder.OpenElement(43, "button");
                // Each loop pass gets its own experience variable, so every Edit button loads the
                // id of the card it sits on.
                builder.AddAttribute(44, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await FillUpdateFormAsync(experience.Id)));
                builder.AddAttribute(45, "class", "anchor-button text-danger");
                builder.AddAttribute(46, ScopeAttribute);
                builder.AddMarkupContent(47, $"<i class=\"fas fa-edit\" {ScopeAttribute}></i> ");
                builder.AddContent(48, Localizer["Edit"].Value);
                builder.CloseElement();
                builder.AddMarkupContent(49, "\n");

                builder.OpenElement(50, "button");
                builder.AddAttribute(51, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowDeleteDialog(experience.Id)));
                builder.AddAttribute(52, "class", "mx-2 anchor-button text-danger");
                builder.AddAttribute(53, ScopeAttribute);
                builder.AddMarkupContent(54, $"<i class=\"fas fa-trash\" {ScopeAttribute}></i> ");
                builder.AddContent(55, Localizer["Delete"].Value);
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
        }

        /// <summary>
        /// Renders the confirmation content passed to DialogBox as its Body; it reads
        /// ConfirmDeleteExperience and _dialogBoxRef at render time.
        /// </summary>
        private void BuildDeleteDialogBody(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, ScopeAttribute);

            builder.OpenElement(2, "h4");
            builder.AddAttribute(3, ScopeAttribute);
            builder.AddContent(4, Localizer["Are you sure you want to delete this work experience?"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\n");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "d-flex justify-content-center");
            builder.AddAttribute(8, ScopeAttribute);

            builder.OpenElement(9, "button");
            // Wraps whatever delete closure ShowDeleteDialog last stored, so Yes deletes the
            // experience of the card that opened the dialog.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ConfirmDeleteExperience));
            builder.AddAttribute(11, "class", "btn galrizo-btn-outline-red text-white me-2");
            builder.AddAttribute(12, ScopeAttribute);
            builder.AddMarkupContent(13, $"<i class=\"fas fa-check\" {ScopeAttribute}></i> ");
            builder.AddContent(14, Localizer["Yes"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(15, "\n");

            builder.OpenElement(16, "button");
            // Cancel only closes the dialog; nothing is sent to the API and the list stays as it
            // was.
            builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _dialogBoxRef.CloseAsync));
            builder.AddAttribute(18, "class", "btn galrizo-btn-outline-red text-white");
            builder.AddAttribute(19, ScopeAttribute);
            builder.AddMarkupContent(20, $"<i class=\"fas fa-ban\" {ScopeAttribute}></i> ");
            builder.AddContent(21, Localizer["Cancel"].Value);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
