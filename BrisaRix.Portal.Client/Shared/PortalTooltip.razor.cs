using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using Radzen;
using BrisaRix.Portal.Client.Components.NavMenu;
using BrisaRix.Portal.Client.Shared.NavMenuResources;

namespace BrisaRix.Portal.Client.Shared;

public partial class PortalTooltip : ComponentBase
{
    /// <summary>
    /// Index into NavMenuItems of the tooltip now shown; moves by one menu position per step, not
    /// by one tooltip slot.
    /// </summary>
    private int _currentIndex;
    /// <summary>
    /// One-based slide number passed to WizardTooltip; reset to 1 when the last Next closes the
    /// walk-through.
    /// </summary>
    private int _position = 1;
    /// <summary>
    /// Filled once in OnInitialized, in the order of _toolTipDisplayIndexes; an id with no
    /// matching item is skipped.
    /// </summary>
    private List<int> _tooltipIndexes = new();

    //We add all ElementId FROM MenuItems class that are going to have tooltips
    private List<string> _toolTipDisplayIndexes = new List<string>()
    {
        "Live Events",
        "Pathways",
        "Capture The Flag"
    };

    [Parameter]
    public List<MenuItems>? NavMenuItems { get; set; }

    [Inject]
    private TooltipService TooltipService { get; set; } = default!;

    protected override void OnInitialized()
    {
        //No list no action if not list to get the Indexes from
        if (NavMenuItems != null)
        {
            // If NavMenuItems is null the list stays empty, and First() or Last() on it throws in
            // the methods below.
            foreach (string displayIndex in _toolTipDisplayIndexes)
            {
                int menuIndex = NavMenuItems.FindIndex(item => item.ElementId == displayIndex); //Find the index of the menu item whose ElementId matches the display index
                if (menuIndex >= 0)
                {
                    _tooltipIndexes.Add(menuIndex);
                }
            }
        }
    }

    public void ShowTooltip(int? index = null, string? displayIndex = null, ElementReference elementReference = default)
    { 
        // With no index given the walk starts at the first configured tooltip, not at menu
        // position 0.
        index ??= _tooltipIndexes.First(); //the first index of our tooltips just in case no index is sent

        //This is how we get the tooltips for the menuItemContainer, and how we get the needed arguments for the Tooltip
        if (NavMenuItems != null)
        {
            // The item's own ElementId and ElementReference override any passed displayIndex and
            // elementReference whenever the menu list is set.
            var navMenuItem = NavMenuItems[(int)index];
            displayIndex = navMenuItem.ElementId;
            elementReference = navMenuItem.ElementReference;
        }

        // Kept so ShowNextTooltip and ShowPreviousTooltip step from the item on screen.
        _currentIndex = (int)index; //_currentIndex is used locally by the class so the index can be sent to its respective function

        //Opens Tooltip window
        TooltipService.Open(elementReference,
        ts => builder =>
        {
            builder.OpenComponent<WizardTooltip>(0);
            // displayIndex is null when NavMenuItems is null and no id was passed, so ToString()
            // would throw.
            builder.AddAttribute(1, nameof(WizardTooltip.Id), displayIndex.ToString());
            builder.AddAttribute(2, nameof(WizardTooltip.OnNext), EventCallback.Factory.Create(this, ShowNextTooltip));
            builder.AddAttribute(3, nameof(WizardTooltip.OnPrevious), EventCallback.Factory.Create(this, ShowPreviousTooltip));
            builder.AddAttribute(4, nameof(WizardTooltip.Position), _position); //WizardTooltip.Position is different than Radzen.TooltipPosition
            // Slide count is the number of configured ids, so with ids at menu positions 2, 3 and
            // 4 the tooltip shows slides 1 to 3.
            builder.AddAttribute(5, nameof(WizardTooltip.NumberOfSlides), _tooltipIndexes.Count);
            builder.CloseComponent();
        },
        new TooltipOptions { CssClass = "wizard-tooltip", Position = Radzen.TooltipPosition.Bottom, CloseTooltipOnDocumentClick = false, Duration = null });
    }

    /*
     * If the next button is clicked increment the _currentIndex, so it points to the next item of the menuItemContainer
     * This method is sent to the tooltip Component, to get the clicking on the next button
     * the index is increased to get the next element reference and display index in the main menuItemContainer to create a new tooltip
     */
    public void ShowNextTooltip()
    {
        // Stepping by one only follows the configured tooltips while their menu indexes are
        // consecutive and ascending; with indexes 2, 3 and 4 the walk goes 2, 3, 4 and Next on 4
        // closes it.
        if (_currentIndex < _tooltipIndexes.Last())
        {
            _currentIndex++;
            _position++;
            ShowTooltip(_currentIndex); //Here we send the index to the ShowTooltip Method
        }
        else
        {
            //if the next button is clicked, but its the last index, then close tooltip
            TooltipService.Close();
            _position = 1;
        }
    }

    //The index is reduced to bring back prev tooltips
    public void ShowPreviousTooltip()
    {
        // At the first tooltip Previous does not move, but the same tooltip is opened again.
        if (_currentIndex > _tooltipIndexes.First())
        {
            _currentIndex--;
            _position--;
        }
        ShowTooltip(_currentIndex); //Here we send the index to the ShowTooltip Method
    }
}
