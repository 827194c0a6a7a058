/*
 * Builds the student navigation menus. StudentsNavMenuItemsAsync reads the current authentication
 * state and, for the Configurator role, adds an Admin section with banner and course settings
 * links. It then appends six fixed sections from Home to AI Job Search, the last flagged as a
 * special feature. AnonymousNavMenuItems returns a News and Events menu for visitors. ElementId
 * values are matched against PortalTooltip's id list to choose which items get wizard tooltips.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Shared.NavMenuResources;

public class StudentNavMenu
{
    public static async Task<List<MenuItems>> StudentsNavMenuItemsAsync(
        IStringLocalizer<NavMenu> localizer,
        IConfigurationSettingsProvider settingsProvider,
        AuthenticationStateProvider authenticationStateProvider)
    {
        var menuItems = new List<MenuItems>();
        // The state is queried at call time, so the menu reflects the role held when it is built;
        // a later role change needs another call.
        var authState = await authenticationStateProvider.GetAuthenticationStateAsync();

        // Check if the user is a Configurator
        if (authState.User.IsInRole("Configurator"))
        {
            // Added before the other sections, so it comes first in the returned list.
            menuItems.Add(new()
            {
                Title = localizer["Admin"], 
                Anchors = new()
                {
                    new()
                    {
                        Text = localizer["Banner Settings"], 
                        Link = "/configuration/banner-settings",
                        PngPath = "./img/Icons/admin.png"
                    }, 
                    new()
                    {
                        Text = localizer["Course Settings"], 
                        Link = "/configuration/course-settings", 
                        PngPath = "./img/Icons/admin.png"
                    }
                },
                IconClasses = new() { "fa-solid fa-star", "fa-solid fa-angle-right" }
            });
        }

        // ElementId repeats the untranslated title, so lookups by id, such as PortalTooltip's, do
        // not change with the language.
        menuItems.Add(new()
        {
            Title = localizer["Home"],
            ElementId = "Home",
            Anchors = new() { new() { Text = localizer["Home"], Link = "/home", PngPath = "./img/Icons/dashboard.png" } },
            IconClasses = new() { "fa-solid fa-tachometer-alt" }
        });

        menuItems.Add(new()
        {
            Title = localizer["Courses"],    
            ElementId = "Courses",
            Anchors = new() { new() { Text = localizer["Courses"], Link = "/courses", PngPath = "./img/Icons/courses.png" } },  
            IconClasses = new() { "fa-solid fa-book-reader" } 
        });

        // The Live Events and Pathways ids match PortalTooltip's list. Without the Admin section
        // they sit at indexes 2 and 3; with it, at 3 and 4.
        menuItems.Add(new()
        {
            Title = localizer["Live Events"],
            ElementId = "Live Events",
            Anchors = new() { new() { Text = localizer["Live Events"], Link = "/live-events", PngPath = "./img/Icons/article.png" } },
            IconClasses = new() { "fa-solid fa-graduation-cap" }
        });

        menuItems.Add(new()
        {
            Title = localizer["Pathways"],
            ElementId = "Pathways",
            Anchors = new() { new() { Text = localizer["Pathways"], Link = "/pathways", PngPath = "./img/Icons/graduation.png" } },
            IconClasses = new() { "fa-solid fa-graduation-cap" }
        });

        menuItems.Add(new()
        {
            Title = localizer["News"],               
            ElementId = "News",                      
            Anchors = new() { new() { Text = localizer["News"], Link = "/news", PngPath = "./img/Icons/new.png" } },
            IconClasses = new() { "fa-solid fa-newspaper" }
        });

        // Only this item sets SpecialPngPath and IsSpecialFeature, giving it a second image
        // alongside the normal PngPath.
        menuItems.Add(new()
        {
            Title = localizer["AI Job Search"],
            ElementId = "AI Job Search",
            Anchors = new() { new() { Text = localizer["AI Job Search"], Link = "/ai-job-search", PngPath = "./img/Icons/work.png", SpecialPngPath = "./img/Icons/work-special.png" } },
            IconClasses = new() { "fa-solid fa-suitcase" },
            IsSpecialFeature = true 
        });

        return menuItems;
    }

    /// <summary>
    /// There is no authentication lookup or role check here: every caller gets the same two
    /// sections, with image paths under /images rather than ./img/Icons.
    /// </summary>
    public static List<MenuItems> AnonymousNavMenuItems(IStringLocalizer<NavMenu> localizer, IConfigurationSettingsProvider settingsProvider)
    {
        return new()
        {
            new()
            {
                Title = localizer["News"], 
                ElementId = "News",
                Anchors = new() { new() { 
                    Text = localizer["News"], 
                    Link = "/news", 
                    PngPath = "/images/news.png"
                } }, 
                IconClasses = new() { "fa-solid fa-newspaper" }
            },
            new()
            {
                Title = localizer["Events"] ,
                ElementId = "Events",  
                Anchors = new() { new() { 
                    Text = localizer["Events"], 
                    Link = "/events", 
                    PngPath = "/images/events.png" 
                } }, 
                IconClasses = new() { "fa-solid fa-calendar-days" } 
            }
        };
    }

}
