/*
 * Renders a globe button with a dropdown of the cultures in _culturesDict, using their display
 * names. Clicking an entry assigns the Culture property, whose setter does all the work. If the
 * Spanish-course redirect setting is enabled and Spanish is chosen, it navigates away without
 * saving anything. Otherwise it writes the culture name to local storage under BlazorCultureKey
 * and reloads the current page with forceLoad. The getter only reports CultureInfo.CurrentCulture,
 * so the selection takes effect through the reload rather than by changing the culture in place.
 */
using System.Globalization;
using Blazored.LocalStorage;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Constants;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components;

public class CultureSelector : ComponentBase
{
    /// <summary>
    /// Local storage key under which the selected culture's Name is saved.
    /// </summary>
    public static readonly string BlazorCultureKey = "BlazorCulture";

    private const string CssScope = "b-ugduvepj83";
    
    /// <summary>
    /// Keys are the selectable cultures and values are the labels shown in the menu.
    /// </summary>
    private readonly Dictionary<CultureInfo, string> _culturesDict = new()
    {
        { new CultureInfo(CultureNames.EnglishCultureName), "English" },
        { new CultureInfo(CultureNames.SpanishCultureName), "Español" }
    };

    private void SelectCulture(CultureInfo culture) {
        Culture = culture;
    }
    
    private CultureInfo Culture
    {
        get => CultureInfo.CurrentCulture;
        set
        {
            // CultureInfo.ToString returns the culture name, so this compares names. Returning
            // here skips the storage write, so the previously stored culture is kept.
            if (Settings.EnableRedirectToSpanishCourses && value.ToString() == CultureNames.SpanishCultureName)
            {
                NavManager.NavigateTo("https://spanish-courses.example/");
                return;
            }
            
            LocalStorage.SetItem(BlazorCultureKey, value.Name);
            // forceLoad makes the browser load the same URI again from the server instead of
            // navigating inside the running app.
            NavManager.NavigateTo(NavManager.Uri, forceLoad: true);
        }
    }
    
    [Inject]
    public NavigationManager NavManager { get; set; } = null!;
    
    [Inject]
    private ISyncLocalStorageService LocalStorage { get; set; } = null!;
    
    [Inject]
    private IStringLocalizer<CultureSelector> Localizer { get; set; } = null!;
    
    [Inject] 
    private IConfigurationSettingsProvider Settings { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dropdown culture-selector");
        builder.AddAttribute(2, CssScope);
        // Raw markup is not processed for scoped CSS, so the scope attribute is written directly
        // into the string.
        builder.AddMarkupContent(3,
            "<button class=\"dropdown-toggle dropdown-button\" type=\"button\" data-bs-toggle=\"dropdown\" aria-expanded=\"false\" aria-label=\"Selector de cultura\" b-ugduvepj83><i class=\"fas fa-globe culture-selector-icon\" b-ugduvepj83></i></button>");

        builder.OpenElement(4, "ul");
        builder.AddAttribute(5, "class", "dropdown-menu culture-menu");
        builder.AddAttribute(6, CssScope);

        foreach (var culture in _culturesDict)
        {
            builder.OpenElement(7, "li");
            builder.AddAttribute(8, CssScope);
            builder.OpenElement(9, "a");
            builder.AddAttribute(10, "class", "dropdown-item");
            builder.AddAttribute(11, "href", "#");
            // C# foreach gives each iteration its own variable, so each lambda selects the culture
            // of its own entry.
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectCulture(culture.Key)));
            builder.AddAttribute(13, CssScope);
            builder.AddContent(14, culture.Value);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }
}
