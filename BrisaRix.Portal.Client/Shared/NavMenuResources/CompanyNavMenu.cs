/*
 * Builds the fixed company navigation menu of three sections, Hire now, Students and Jobs, each
 * with one localized link and a Font Awesome icon class. A new list is created on every call, so a
 * caller can modify it without affecting others.
 */
using System.Collections.Generic;
using BrisaRix.Portal.Client.Routing;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Shared.NavMenuResources;

public class CompanyNavMenu
{
    public static List<MenuItems> CompanyNavMenuItems(IStringLocalizer<NavMenu> localizer)
    {
        return new List<MenuItems>()
        {
            new()
            {
                Title = localizer["Hire now"],
                Anchors = new()
                {
                    new()
                    {
                        // Section titles and link texts use the same localizer keys, so one
                        // translation covers both.
                        Text = localizer["Hire now"],  
                        Link = "/hire-now",
                        Icon = "fa-solid fa-graduation-cap"
                    }
                },
                IconClasses = new() { "fa-solid fa-graduation-cap" }  
            },

            new()
            {
                Title = localizer["Students"],
                Anchors = new()
                {
                    new()
                    {
                        Text = localizer["Students"],
                        Link = ClientRouting.ContactedStudentsRoute,
                        Icon = "fa-solid fa-id-badge"
                    }
                },
                IconClasses = new() { "fa-solid fa-id-badge" }
            },

            new()
            {
                Title = localizer["Jobs"],  
                Anchors = new()
                {
                    new()
                    {
                        Text = localizer["Jobs"],
                        Link = ClientRouting.JobPostsRoute,
                        Icon = "fa-solid fa-suitcase"
                    }
                },
                IconClasses = new() { "fa-solid fa-briefcase" }  
            }
        };
    }
}
