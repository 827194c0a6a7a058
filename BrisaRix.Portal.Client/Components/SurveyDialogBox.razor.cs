/*
 * Fetches the user's survey log from the API and shows a dialog with the survey URL in an iframe
 * when the survey is enabled, targets the user's subscription, is not yet submitted and is due by
 * frequency. The check runs on initialization and again whenever a parent calls ShowSurveyDialog.
 * Closing the dialog fetches the log again and posts its survey URL back to the API.
 */
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Portal.Client.Interfaces;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using BrisaRix.Portal.Shared.Routing;
using BrisaRix.Portal.Shared.Responses.SurveyLogController;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Components;

public class SurveyDialogBox : ComponentBase
{
    [Inject]
    private IUserAuthHelper UserAuthHelper { get; init; } = null!;

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    private DialogBox _surveyDialogBoxRef = null!;

    /// <summary>
    /// Bound to the iframe src. It stays empty until a qualifying survey is found and is not
    /// cleared when a later check fails.
    /// </summary>
    private string _surveyUrl = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        await InitializeSurveyDialogBox();
    }

    private async Task InitializeSurveyDialogBox()
    {
        ResponseOfGetSurveyLog.SurveyLog surveyLog = await HttpClient.GetFromJsonAsync<ResponseOfGetSurveyLog.SurveyLog>(
            $"{ApiRouting.SurveyControllerRoutes.GetSurveyLog()}");

        // All three conditions must hold before the frequency flag is read. If the frequency check
        // fails, the method returns without setting the URL or showing the dialog.
        if (surveyLog.SurveyEnabled && IsATargetUser(surveyLog.SurveyTargetUserRoles) &&
            !surveyLog.IsCurrentSurveySubmitted)
        {
            // check if survey is enable by frequency
            if (!surveyLog.SurveyEnabledByFrequency)
                return;
            _surveyUrl = surveyLog.SurveyUrl;

            // The null-conditional call skips Show when the dialog reference has not been captured
            // yet.
            _surveyDialogBoxRef?.Show();
        }
    }

    public async Task ShowSurveyDialog()
    {
        await InitializeSurveyDialogBox();
    }

    public bool IsATargetUser(string[] targetUserRoles)
    {
        var userSubscriptionName = UserAuthHelper.GetUserSubscriptionName();
        // Because && binds tighter than ||, a user matches on the exact subscription name, or when
        // the list contains "Free" and the subscription is "Free access". For example, roles
        // ["Free"] with "Free access" gives true, while ["Pro"] with "Free access" gives false.
        return targetUserRoles.Contains(userSubscriptionName) ||
               targetUserRoles.Contains("Free") && userSubscriptionName == "Free access";
    }

    private async Task AddSurveyLog(string surveyUrl)
    {
        try
        {
            // Make the HTTP POST request to the API endpoint
            await HttpClient.PostAsJsonAsync(
                $"{ApiRouting.SurveyControllerRoutes.AddSurveyLog()}",
                surveyUrl
            );
        }
        catch (Exception ex)
        {
            // Any failure of the POST is written to the console and not rethrown, so the close
            // handler still completes.
            Console.WriteLine($"Error saving survey log: {ex.Message}");
        }
    }

    private async Task OnDialogBoxClosed()
    {
        // The URL comes from a fresh GET rather than from the stored field, so it is whatever the
        // API reports at close time.
        ResponseOfGetSurveyLog.SurveyLog surveyLog = await HttpClient.GetFromJsonAsync<ResponseOfGetSurveyLog.SurveyLog>(
            $"{ApiRouting.SurveyControllerRoutes.GetSurveyLog()}");
        
        await AddSurveyLog(surveyLog.SurveyUrl);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DialogBox>(0);
        builder.AddComponentParameter(1, "CloseEventCallback", EventCallback.Factory.Create<bool>(this, OnDialogBoxClosed));
        builder.AddComponentParameter(2, "IsScrollableVertically", false);
        builder.AddComponentParameter(3, "IsCenteredVertically", true);
        builder.AddAttribute(4, "Body", (RenderFragment)(bodyBuilder =>
        {
            bodyBuilder.OpenElement(0, "iframe");
            bodyBuilder.AddAttribute(1, "class", "survey-iframe");
            bodyBuilder.AddAttribute(2, "src", _surveyUrl);
            bodyBuilder.AddAttribute(3, "frameborder", "0");
            bodyBuilder.AddAttribute(4, "marginwidth", "0");
            bodyBuilder.AddAttribute(5, "marginheight", "0");
            bodyBuilder.AddAttribute(6, "scrolling", "auto");
            bodyBuilder.AddAttribute(7, "allow", "geolocation");
            bodyBuilder.CloseElement();
        }));
        builder.AddComponentReferenceCapture(5, component => _surveyDialogBoxRef = (DialogBox)component);
        builder.CloseComponent();
    }
}
