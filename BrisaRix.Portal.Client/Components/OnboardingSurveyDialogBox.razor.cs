/*
 * Runs a stepped onboarding survey inside a dialog. When parameters are set, it asks the server
 * whether the "onboarding" survey is complete; if not, it loads the questions and shows the
 * dialog. Each step shows the question whose Order equals the current step, and the chosen option
 * id is stored under that step in _userSubmission. After the last step, the answers are mapped
 * back to question ids and posted, and the returned pathway uuid is used to fetch a recommended
 * program, which sets _showRecommendation. The navigation handlers then go to that pathway, or
 * close the dialog and go to /home.
 */
using BrisaRix.Portal.Client.Shared;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Shared.Responses.SurveyLogController;
using BrisaRix.Portal.Shared.Routing;
using BrisaRix.Portal.Shared.Request.SurveyLogController;
using BrisaRix.Portal.Shared.Responses.ExternalCourseController;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components;

public partial class OnboardingSurveyDialogBox
{
    private BrisaRix.Portal.Client.Shared.PortalTooltip _portalTooltip;

    [Inject]
    private IStringLocalizer<OnboardingSurveyDialogBox> Localizer { get; set; }

    [Inject]
    private HttpClient HttpClient { get; init; }

    [Inject]
    public NavigationManager NavigationManager { get; init; }

    private Common.Components.DialogBoxComponent.DialogBox _onboardingSurveyDialogBoxRef;

    /// <summary>
    /// Starts as an empty response so the markup has an object to read before LoadQuestionsAsync
    /// replaces it with the server's data.
    /// </summary>
    private ResponseOfGetQuestions _responseOfGetQuestions = new ResponseOfGetQuestions();
    public ResponseOfGetSingleProgram _responseOfGetSingleProgram = new ResponseOfGetSingleProgram();

    private int _currentStep = 1;
    /// <summary>
    /// Keys are step numbers (question Order values) and values are option ids. Answering a step
    /// again after going back overwrites its entry, so each step appears once in the submission.
    /// </summary>
    private Dictionary<int, int> _userSubmission = new Dictionary<int, int>();

    private bool _showRecommendation = false;
    private bool _isLoading;
    /// <summary>
    /// Reset to null after each answer is stored, so NextStep does nothing on the new step until an
    /// option is picked.
    /// </summary>
    private ResponseOfGetQuestions.Option SelectedOption { get; set; }

    protected override async Task OnParametersSetAsync()
    {
        // This runs on every parameter set, so the status check and, for an incomplete survey, the
        // question reload and Show repeat each time parameters change.
        bool data = (await HttpClient.GetFromJsonAsync<ResponseOfGetSurveyStatus>(ApiRouting.SurveyControllerRoutes.GetSurveyStatus("onboarding"))).IsSurveyCompleted;

        if (data) return;

        await ShowOnboardingSurveyDialog();
    }

    private async Task LoadQuestionsAsync()
    {
        var questionsData = await HttpClient
            .GetFromJsonAsync<ResponseOfGetQuestions>(ApiRouting.SurveyControllerRoutes.GetAllQuestions("onboarding"));

        _responseOfGetQuestions = questionsData;

        StateHasChanged();
    }

    private Task InitializeOnboardingSurveyDialogBoxAsync()
    {
        _onboardingSurveyDialogBoxRef?.Show();

        return Task.CompletedTask;
    }

    public async Task ShowOnboardingSurveyDialog()
    {
        await LoadQuestionsAsync();
        await InitializeOnboardingSurveyDialogBoxAsync();
    }

    private string GetQuestionTitle(int step)
    {
        // Steps map to questions by Order, not by list position, so step 3 reads the question
        // whose Order is 3.
        return _responseOfGetQuestions.Questions.FirstOrDefault(x => x.Order == step).QuestionText;
    }

    private List<ResponseOfGetQuestions.Option> GetQuestionOptions(int step)
    {
        return _responseOfGetQuestions.Questions
            .FirstOrDefault(x => x.Order == step)
            .Options;
    }

    private void HandleOptionSelected(ResponseOfGetQuestions.Option option)
    {
        SelectedOption = option;
        StateHasChanged();
    }

    private async Task NextStep()
    {
        if (SelectedOption != null)
        {
            _userSubmission[_currentStep] = SelectedOption.Id;

            SelectedOption = null;

            // With five questions, answering steps 1 to 4 moves the counter forward, and answering
            // step 5 submits instead.
            if (_currentStep < TotalSteps)
            {
                _currentStep++;
            }
            else
            {
                // The spinner replaces the question card before the submit request starts. It
                // stays up until a recommended program is loaded, or the requests fail.
                _isLoading = true;
                StateHasChanged();
                try
                {
                    // The finally block clears the spinner even when submitting throws, and the
                    // exception still propagates to the caller.
                    await SubmitAnswer();
                }
                finally
                {
                    _isLoading = false;
                    StateHasChanged();
                }
            }

            StateHasChanged();
        }
    }

    private void PreviousStep()
    {
        // Step 1 is the floor. Stored answers are kept, so moving forward again leaves earlier
        // entries in place until they are re-answered.
        if (_currentStep > 1)
        {
            _currentStep--;
        }
        StateHasChanged();
    }

    private async Task GetRecommendedProgram(string programUuid)
    {
        var recommendedProgram = await HttpClient
            .GetFromJsonAsync<ResponseOfGetSingleProgram>(ApiRouting.ExternalCourseControllerRoutes
                .GetSingleProgram(programUuid));

        // A null program leaves _showRecommendation false and keeps the previous program object.
        if (recommendedProgram != null)
        {
            _responseOfGetSingleProgram = recommendedProgram;
            _showRecommendation = true;
            _isLoading = false;
            StateHasChanged();
        }
    }

    private async Task SubmitAnswer()
    {
        var request = new RequestOfSubmitAnswers
        {
            SurveyName = "onboarding",
            Answers = _userSubmission.Select(kv => new RequestOfSubmitAnswers.Answer
            {
                QuestionId = _responseOfGetQuestions.Questions.First(question => question.Order == kv.Key).Id,
                OptionId = kv.Value
            }).ToList()
        };

        // The body is deserialized without checking the status code, and a null result skips the
        // recommendation fetch.
        var result = await (await HttpClient.PostAsJsonAsync(ApiRouting.SurveyControllerRoutes.SubmitAnswers(), request)).Content
            .ReadFromJsonAsync<ResponseOfSubmitAnswers>();

        if (result != null)
        {
            await GetRecommendedProgram(result.PathwayUuid);
        }
    }

    private void NavigateToPathway()
    {
        // Unlike NavigateToDashboard, this does not close the dialog before navigating.
        string url = ClientRouting.PathwaysUuid(_responseOfGetSingleProgram.Uuid);
        ActivateTooltip(url);
    }

    private async Task NavigateToDashboard()
    {
        string url = "/home";
        await _onboardingSurveyDialogBoxRef.CloseAsync();
        ActivateTooltip(url);
    }
    private void ActivateTooltip(string url)
    {
        // Passing false for both forceLoad and replace gives client-side navigation that adds a
        // history entry.
        NavigationManager.NavigateTo(url, false, false);

    }

    private int TotalSteps
    {
        // Recomputed on each access from the current question list, so it follows whatever
        // LoadQuestionsAsync last stored.
        get { return _responseOfGetQuestions.Questions.Count(); }
    }

    private MarkupString GetLeftColumnText(int step)
    {
        // Returned as MarkupString so the br tags render as HTML, which means the localized text
        // is inserted without escaping. Step numbers other than 1 to 5 fall through to the generic
        // message.
        return step switch
        {
            1 => (MarkupString)($"{Localizer["It takes less than a minute. With only"]}<br>" +
                                $"{Localizer["5 questions, help us tailor your experience."]}"),
            2 => (MarkupString)($"{Localizer["There you go!"]}<br>" +
                                $"{Localizer["Keep answering and get closer to your"]}" +
                                $"<br>{Localizer["next job opportunity!"]}"),
            3 => (MarkupString)($"{Localizer["3 out of"]}{TotalSteps}!<br>" +
                                $"{Localizer["Whether you're starting fresh or building on existing skills, we're here to guide you"]}"),
            4 => (MarkupString)($"{Localizer["We're almost there!"]}<br>{Localizer[
                "Only 2 more questions to help you land your"]}" +
                                $"<br>{Localizer["next job opportunity."]}"),
            5 => (MarkupString)($"{Localizer["Last Question! You're closer to the support"]}<br>" +
                                $"{Localizer["you need to land your next job opportunity."]}"),
            _ => (MarkupString)($"{Localizer["You're doing great! Let's continue."]}")
        };
    }
    }
