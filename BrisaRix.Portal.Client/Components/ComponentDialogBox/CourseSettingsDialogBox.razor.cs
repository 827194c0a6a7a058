/*
 * Drives a dialog that loads one portal course from the API, lets the user edit the course fields
 * and its learning goals and content overviews, and sends the changes back. ShowCourseDialog
 * fetches the course by its EdxCourseId into _portalCourseViewModel, copies its goals and
 * overviews into the two local lists, and then opens the dialog. Each add, save or remove of a
 * goal or overview sends its own POST, PUT or DELETE, then reloads the whole course through
 * GetCourseResponse, which rebuilds both lists. HandleSubmitAsync sends the course fields in one
 * PUT keyed by the view model Id and closes the dialog.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.ViewModels.Courses;
using BrisaRix.Portal.Shared.Request.ExternalCourseController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components.ComponentDialogBox
{
    public partial class CourseSettingsDialogBox : ComponentBase
    {
        /// <summary>
        /// Replaced as a whole by each load that returns a body; if the first GET returns null, the
        /// lists are built from this Empty default.
        /// </summary>
        public PortalCoursesViewModel _portalCourseViewModel { get; set; } = PortalCoursesViewModel.Empty;
        /// <summary>
        /// Rebuilt as new objects on every load, so a row being edited but not yet saved loses its
        /// typed text when any add, save or remove reloads the course.
        /// </summary>
        private List<LearningGoal> LearningGoals { get; set; } = new List<LearningGoal>();
        private List<ContentOverview> ContentOverviews { get; set; } = new List<ContentOverview>();
        /// <summary>
        /// The null! only silences the nullable warning; ShowCourseDialog uses ?. so Show is
        /// skipped while the reference is unset, but the close calls do not check.
        /// </summary>
        DialogBox _dialogBoxRef = null!;
        private bool IsDisabled;

        [Inject] 
        private IStringLocalizer<CourseSettingsDialogBox> Localizer { get; set; } = null!;
        [Inject] private HttpClient HttpClient { get; init; } = null!;

        // Handlers
        private async Task HandleSubmitAsync()
        {
            // The goal and overview collections come from the view model as last loaded, not from
            // the local LearningGoals and ContentOverviews lists.
            var portalcourseupdateRequest = new RequestOfUpdatePortalCourse()
            {
                Name = _portalCourseViewModel.Name,
                Description = _portalCourseViewModel.Description,
                ShortDescription = _portalCourseViewModel.ShortDescription,
                Duration = _portalCourseViewModel.Duration,
                HasLaboratories = _portalCourseViewModel.HasLaboratories,
                HasVisualContent = _portalCourseViewModel.HasVisualContent,
                IsPaid = _portalCourseViewModel.IsPaid,
                IsStartingCourse = _portalCourseViewModel.IsStartingCourse,
                StartDate = _portalCourseViewModel.StartDate,
                EndDate = _portalCourseViewModel.EndDate,
                ImagePath = _portalCourseViewModel.Image,
                ContentOverviews = _portalCourseViewModel.ContentOverviews,
                LearningGoals = _portalCourseViewModel.LearningGoals
            };

            // The route uses the view model Id, while loading uses EdxCourseId; the PUT is awaited
            // before the dialog closes.
            await HttpClient.PutAsJsonAsync(ApiRouting.PortalCoursesControllerRoutes.PutUpdatePortalCourses(_portalCourseViewModel.Id), portalcourseupdateRequest);
            await _dialogBoxRef.CloseAsync();
        }
        private async Task HideForm()
        {
            await _dialogBoxRef.CloseAsync();
        }
        public async Task ShowCourseDialog(PortalCoursesViewModel actualportalCoursesViewModel)
        {
            // Loading is awaited first so the dialog opens already filled with the fetched course
            // and its lists.
            await GetCourseResponse(actualportalCoursesViewModel);
            _dialogBoxRef?.Show();
        }
        private async Task GetCourseResponse(PortalCoursesViewModel actualportalCoursesViewModel)
        {
            // new CancellationToken() is the default token, which can never be cancelled; on a
            // reload the argument is _portalCourseViewModel itself, so the lookup uses the
            // EdxCourseId from the previous load.
            var response = await HttpClient.GetFromJsonAsync<BrisaRix.Portal.Shared.Responses.ExternalCourseController.ResponseOfGetPortalExternalCourses.Course>(ApiRouting.PortalCoursesControllerRoutes.GetPortalCourseById(actualportalCoursesViewModel.EdxCourseId), new CancellationToken());
            // On a null body the previous view model is kept and the lists below are rebuilt from
            // it.
            if (response != null)
            {
                _portalCourseViewModel = new PortalCoursesViewModel(response);
            }

            // Each goal is copied into a fresh LearningGoal, so two goals in the response give two
            // new objects with the same Id, Title and Description; a null collection yields an
            // empty list instead.
            LearningGoals = (_portalCourseViewModel.LearningGoals?.Select(x => new LearningGoal
                                {
                                    Id = x.Id,
                                    Title = x.Title,
                                    Description = x.Description
                                }).ToList()) ?? new List<LearningGoal>();

            ContentOverviews = (_portalCourseViewModel.ContentOverviews?.Select(x => new ContentOverview
                                {
                                    Id = x.Id,
                                    Title = x.Title
                                }).ToList()) ?? new List<ContentOverview>();

            // ShowCourseDialog is public and can run outside this component's own event handlers,
            // so a re-render must be requested here for the new lists to show.
            StateHasChanged();
        }
      
        private void OnCheckboxChanged(ChangeEventArgs e, Action<bool> updateProperty)
        {
            // The event value must be a bool; a null or other type makes the cast throw before
            // updateProperty runs.
            var isChecked = (bool)e.Value;
            updateProperty.Invoke(isChecked);
        }

        private async Task AddLearningGoal()
        {
            await CreateLearningGoal();
        }
        private async Task AddContentOverview()
        {
            await CreateContentOverview();
        }
        /// <summary>
        /// The new() constraint lets any IEditable with a parameterless constructor be appended as
        /// a blank row.
        /// </summary>
        private void AddSection<T>(List<T> list) where T : IEditable, new()
        {
            list.Add(new T());
        }
        private void EditSection<T>(T item) where T : IEditable
        {
            item.IsEditing = true;
        }
        private void SaveChanges<T>(T item) where T : IEditable
        {
            item.IsEditing = false;
        }
        /// <summary>
        /// Only clears the edit flag; values typed during the edit stay on the item until a reload
        /// replaces it.
        /// </summary>
        private void CancelEdit<T>(List<T> list, T item) where T : IEditable
        {
            item.IsEditing = false;
        }
        private void RemoveSection<T>(List<T> list, T item)
        {
            list.Remove(item);
        }

        //CrudOperations
        async Task CreateContentOverview()
        {
            // Llama al endpoint POST en lugar de agregar a la lista localmente
            var newContentOverview = new RequestOfContentOverview { Title = Guid.NewGuid().ToString() };
            // The item is created on the server with a GUID string as its title and appears in
            // ContentOverviews only after the reload below.
            await HttpClient.PostAsJsonAsync(ApiRouting.PortalCoursesControllerRoutes.PostCreateContentOverview(_portalCourseViewModel.Id), newContentOverview);
            await GetCourseResponse(_portalCourseViewModel);
        }
        async Task SaveChangesContentOverview(ContentOverview contentOverview)
        {
            // The edit flag is cleared before the PUT; the reload afterwards replaces this object
            // anyway.
            SaveChanges(contentOverview);
            var contentOverviewupdateRequest = new RequestOfContentOverview
            {
                Id = contentOverview.Id,
                Title = contentOverview.Title,
            };
            // The route takes no Id, so the item is identified only by the Id in the request body.
            await HttpClient.PutAsJsonAsync(ApiRouting.PortalCoursesControllerRoutes.PutUpdateContentOverview(), contentOverviewupdateRequest);
            await GetCourseResponse(_portalCourseViewModel);
        }
        async Task RemoveContentOverview(List<ContentOverview> contentOverviews, ContentOverview contentOverview)
        {
            // The local removal is superseded when the reload after the DELETE rebuilds the list
            // from the server.
            RemoveSection(contentOverviews, contentOverview);
            await HttpClient.DeleteAsync(ApiRouting.PortalCoursesControllerRoutes.DeleteContentOverviews(contentOverview.Id));
            await GetCourseResponse(_portalCourseViewModel);
        }

        async Task CreateLearningGoal()
        {
            var newLearningGoal = new RequestOfLearningGoal
            {
                Title = Guid.NewGuid().ToString()
            };
            // This follows the same flow as CreateContentOverview: a GUID title, a POST to the
            // course Id, then a reload.
            await HttpClient.PostAsJsonAsync(ApiRouting.PortalCoursesControllerRoutes.PostCreateLearningGoal(_portalCourseViewModel.Id), newLearningGoal);
            await GetCourseResponse(_portalCourseViewModel);
        }
        async Task SaveChangesLearningGoal(LearningGoal learningGoal)
        {
            // Unlike the content overview update, this request also carries Description.
            SaveChanges(learningGoal);
            var learningGoalUpdateRequest = new RequestOfLearningGoal
            {
                Id = learningGoal.Id,
                Title = learningGoal.Title,
                Description = learningGoal.Description,
            };
            await HttpClient.PutAsJsonAsync(ApiRouting.PortalCoursesControllerRoutes.PutUpdateLearningGoal(), learningGoalUpdateRequest);
            await GetCourseResponse(_portalCourseViewModel);
        }
        async Task RemoveLearningGoal(List<LearningGoal> learningGoals, LearningGoal learningGoal)
        {
            RemoveSection(learningGoals, learningGoal);
            await HttpClient.DeleteAsync(ApiRouting.PortalCoursesControllerRoutes.DeleteLearningGoal(learningGoal.Id));
            await GetCourseResponse(_portalCourseViewModel);
        }
    }
}
