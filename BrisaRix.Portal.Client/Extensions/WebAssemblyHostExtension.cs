/*
 * Reads the saved language from browser local storage and applies it as the default culture and UI
 * culture for threads that set none of their own, which covers both formatting and resource
 * lookups. The storage service comes from host.Services, so this runs on a built host.
 */
using System.Globalization;
using Blazored.LocalStorage;
using BrisaRix.Portal.Client.Components;
using BrisaRix.Portal.Shared.Constants;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;

namespace BrisaRix.Portal.Client.Extensions;

public static class WebAssemblyHostExtension
{
    //* Read the language preference and set it as default culture
    public static async Task SetDefaultCultureAsync(this WebAssemblyHost host)
    {
        var localStorage = host.Services.GetRequiredService<ILocalStorageService>();
        var baseLanguageSetting = await localStorage
            .GetItemAsync<string>(CultureSelector.BlazorCultureKey);

        // Only a null value, meaning nothing is saved, falls back to the English culture name; any
        // stored string is passed to CultureInfo as it is.
        CultureInfo culture = new(baseLanguageSetting ??
            CultureNames.EnglishCultureName);

        CultureInfo.DefaultThreadCurrentCulture = culture;
        CultureInfo.DefaultThreadCurrentUICulture = culture;
    }
}
