/*
 * Renders one badge as a card, with the badge image on top and its name below. The image and text
 * classes are chosen from WasAwarded, so badges not yet awarded look different. BadgeList creates
 * one for each badge.
 */
using BrisaRix.Portal.Shared.Responses.BadgesController;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Badges;

public class BadgeCard : ComponentBase
{
    [Parameter] public ResponseOfGetBadges.Badge Badge { get; set; }

    /// <summary>
    /// An awarded badge adds no extra image class; any other badge adds not-awarded.
    /// </summary>
    private string ImageClass
    {
        get
        {
            return Badge.WasAwarded
                ? ""
                : "not-awarded";
        }
    }
    
    /// <summary>
    /// Awarded names use main__text__color, and the rest use the dimmed text-white-50.
    /// </summary>
    private string TextClass
    {
        get
        {
            return Badge.WasAwarded
                ? "main__text__color"
                : "text-white-50";
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "card h-100 secondary__grey");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "card-img-top text-center p-1");
        builder.OpenElement(4, "img");
        // With WasAwarded false the class becomes "w-75 not-awarded". With it true the class is
        // "w-75" plus a trailing space, which does not change class matching.
        builder.AddAttribute(5, "class", "w-75 " + ImageClass);
        builder.AddAttribute(6, "src", Badge.Image);
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "card-body text-center p-0");
        builder.OpenElement(9, "p");
        builder.AddAttribute(10, "class", TextClass);
        builder.AddContent(11, Badge.Name);
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }
}
