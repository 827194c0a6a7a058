/// <summary>
/// Rendering the available premium plans
/// </summary>
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Services;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox;

public class SubscriptionCards : ComponentBase
{
    /// <summary>
    /// Read during every render. When ShowRedLabelForCoupons is true, a coupon notice is added
    /// inside the second card's wrapper.
    /// </summary>
    [Inject]
    private IConfigurationSettingsProvider ConfigurationSettingsProvider { get; init; } = default!;
    /// <summary>
    /// Typed to PremiumPlansDialogBox, so the button text and the coupon notice come from that
    /// dialog's resources, not from a resource set for this component.
    /// </summary>
    [Inject]
    private IStringLocalizer<PremiumPlansDialogBox> Localizer { get; set; } = default!;

    /// <summary>
    /// Read by position during render: index 0 feeds the Premium card, 1 the Pro card and 2 the
    /// Elite card. Rendering needs at least three entries; with the default empty list, the first
    /// index throws ArgumentOutOfRangeException.
    /// </summary>
    [Parameter]
    public List<ResponseOfGetPortalSubscriptionPrice> SubscriptionPrices { get; set; } = new();

    /// <summary>
    /// Raised with a (price id, role) pair; the card and the button for the same plan send
    /// identical pairs.
    /// </summary>
    [Parameter]
    public EventCallback<(string, UserRoles)> OnTrySubscribeUser { get; set; } = default!;

    [Parameter]
    public EventCallback OnShowSubscribeButtons { get; set; }

    /// <summary>
    /// Appended to each button container's class list; for example "d-none" yields "d-flex
    /// justify-content-center py-3 d-none". Left empty, it only adds a trailing space.
    /// </summary>
    [Parameter]
    public string HiddenInputClass { get; set; } = string.Empty;

    /// <summary>
    /// When no ancestor cascades a value, the Empty instance stays, and OnParametersSet reads its
    /// Roles.
    /// </summary>
    [CascadingParameter]
    private ResponseOfGetUser UserProperties { get; set; } = ResponseOfGetUser.Empty;

    (string text, string state) _premiumBtnState;
    (string text, string state) _proBtnState;
    (string text, string state) _eliteBtnState;

    /// <summary>
    /// The second item is appended to a button's class attribute, so the current plan gets the
    /// "disabled" class and the other plans get nothing extra.
    /// </summary>
    private (string text, string state) ButtonDisabledState => (ButtonDisabledTextState, "disabled");
    private (string text, string state) ButtonEnabledState => (ButtonEnabledTextState, string.Empty);

    /// <summary>
    /// Each read calls the localizer again, but the button fields keep the string taken at their
    /// last assignment in OnInitialized or OnParametersSet.
    /// </summary>
    private string ButtonDisabledTextState => Localizer["Currently subscribed"];
    private string ButtonEnabledTextState => Localizer["Subscribe"];

    /// <summary>
    /// Gives the three button fields a value before anything else runs. OnParametersSet, which the
    /// framework calls after this and on every parameter update, replaces all three.
    /// </summary>
    protected override void OnInitialized()
    {
        _premiumBtnState = ButtonEnabledState;
        _proBtnState = ButtonEnabledState;
        _eliteBtnState = ButtonEnabledState;
    }

    protected override void OnParametersSet()
    {
        // Only the first role counts, and an empty role list yields "Free". For example, Roles
        // ["Pro","Admin"] gives "Pro", while ["Admin","Pro"] gives "Admin" and leaves all three
        // buttons enabled.
        string subscribedPlan = UserProperties.Roles.FirstOrDefault("Free")!;

        // String == is ordinal and case-sensitive, so only the exact names Premium, Pro and Elite
        // disable a button; any other value enables all three.
        _premiumBtnState = subscribedPlan == "Premium" ? ButtonDisabledState : ButtonEnabledState;
        _proBtnState = subscribedPlan == "Pro" ? ButtonDisabledState : ButtonEnabledState;
        _eliteBtnState = subscribedPlan == "Elite" ? ButtonDisabledState : ButtonEnabledState;
    }

    /// <summary>
    /// Forwards the pair to the parent. If no handler was bound, the default EventCallback
    /// completes without doing anything.
    /// </summary>
    private async Task TrySubscribeUserAsync((string, UserRoles) subscription)
    {
        await OnTrySubscribeUser.InvokeAsync(subscription);
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "col mb-5");
        __builder.AddAttribute(2, "b-jt4f2hvml5");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "class", "card h-100 primary__grey");
        // The whole card is clickable. The lambda indexes SubscriptionPrices when the click
        // happens, not when the tree is built. Because the callback is created with this as
        // receiver, the component re-renders after the handler finishes.
        __builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[0].PriceId, UserRoles.Premium)))));
        __builder.AddAttribute(6, "b-jt4f2hvml5");
        __builder.OpenComponent<BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox.SubscriptionCardOne>(7);
        // Amount is converted to decimal because SubscriptionCardOne.Price is a decimal parameter.
        __builder.AddComponentParameter(8, "Price", (decimal)this.SubscriptionPrices[0].Amount);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(9, "\n    <div b-jt4f2hvml5></div>\n    ");
        __builder.OpenElement(10, "div");
        __builder.AddAttribute(11, "class", "d-flex justify-content-center py-3 " + HiddenInputClass);
        __builder.AddAttribute(12, "b-jt4f2hvml5");
        __builder.OpenElement(13, "button");
        __builder.AddAttribute(14, "class", "btn btn-outline-danger main__text__color portal-btn " + _premiumBtnState.state);
        __builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[0].PriceId, UserRoles.Premium)))));
        __builder.AddAttribute(16, "b-jt4f2hvml5");
        __builder.AddContent(17, _premiumBtnState.text);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(18, "\n");
        __builder.OpenElement(19, "div");
        __builder.AddAttribute(20, "class", "col mb-5");
        __builder.AddAttribute(21, "b-jt4f2hvml5");
        __builder.OpenElement(22, "div");
        __builder.AddAttribute(23, "class", "card h-100 primary__grey");
        __builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[1].PriceId, UserRoles.Pro)))));
        __builder.AddAttribute(25, "b-jt4f2hvml5");
        __builder.OpenComponent<BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox.SubscriptionCardTwo>(26);
        __builder.AddComponentParameter(27, "Price", (decimal)this.SubscriptionPrices[1].Amount);
        __builder.CloseComponent();
        // The notice sits inside the Pro card's clickable div, after the card component, so
        // clicking it also raises the Pro subscription. Its sequence numbers 28 to 31 exist only
        // inside this branch, which lets the diff add or remove the block as the flag changes.
        if (ConfigurationSettingsProvider.ShowRedLabelForCoupons)
        {
            __builder.OpenElement(28, "p");
            __builder.AddAttribute(29, "class", "text text-uppercase text-center fw-bold w-100 py-2 mb-5 coupon-message");
            __builder.AddAttribute(30, "b-jt4f2hvml5");
            __builder.AddContent(31, Localizer["Coupons accepted for this price!"]);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(32, "\n    ");
        __builder.OpenElement(33, "div");
        __builder.AddAttribute(34, "class", "d-flex flex-column align-items-center justify-content-center py-3 " + HiddenInputClass);
        __builder.AddAttribute(35, "b-jt4f2hvml5");
        __builder.OpenElement(36, "button");
        __builder.AddAttribute(37, "class", "btn btn-outline-danger main__text__color portal-btn " + _proBtnState.state);
        __builder.AddAttribute(38, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[1].PriceId, UserRoles.Pro)))));
        __builder.AddAttribute(39, "b-jt4f2hvml5");
        __builder.AddContent(40, _proBtnState.text);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(41, "\n");
        __builder.OpenElement(42, "div");
        __builder.AddAttribute(43, "class", "col mb-5");
        __builder.AddAttribute(44, "b-jt4f2hvml5");
        __builder.OpenElement(45, "div");
        __builder.AddAttribute(46, "class", "card h-100 primary__grey");
        // Third entry, paired with the Elite role; the button below sends the same pair again.
        __builder.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[2].PriceId, UserRoles.Elite)))));
        __builder.AddAttribute(48, "b-jt4f2hvml5");
        __builder.OpenComponent<BrisaRix.Portal.Client.Components.SubscriptionPlansDialogBox.SubscriptionCardThree>(49);
        __builder.AddComponentParameter(50, "Price", (decimal)this.SubscriptionPrices[2].Amount);
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.AddMarkupContent(51, "\n    ");
        __builder.OpenElement(52, "div");
        __builder.AddAttribute(53, "class", "d-flex justify-content-center py-3 " + HiddenInputClass);
        __builder.AddAttribute(54, "b-jt4f2hvml5");
        __builder.OpenElement(55, "button");
        __builder.AddAttribute(56, "class", "btn btn-outline-danger main__text__color portal-btn " + _eliteBtnState.state);
        __builder.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => (TrySubscribeUserAsync((this.SubscriptionPrices[2].PriceId, UserRoles.Elite)))));
        __builder.AddAttribute(58, "b-jt4f2hvml5");
        __builder.AddContent(59, _eliteBtnState.text);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
