/*
 * Lets a student buy a gift-card subscription for someone else. On load, the price list is read by
 * position: entries 0, 1 and 2 become Premium, Pro and Elite, and Premium is preselected. Picking
 * a tier updates ActualPlanPrice and Role, and picking a duration updates Duration. NewPrice is
 * kept as the tier amount times Duration. SendPriceAsync needs a receiver email before it opens a
 * Stripe checkout in payment mode. Errors while loading are only written to the console, while
 * errors in the other handlers set ShowError.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.PaymentController;
using BrisaRix.Portal.Shared.Responses.PaymentController;
using BrisaRix.Portal.Shared.Responses.UserController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using System.Net.Http.Json;

namespace BrisaRix.Portal.Client.Pages.Student.GiftCard
{
    [Layout(typeof(StudentLayout))]
    [Route("/giftcards")]
    public partial class GiftCard : ComponentBase
    {
        [CascadingParameter] public ResponseOfGetUser? UserResponse { get; set; }
        [Inject] private IStringLocalizer<GiftCard>? Localizer { get; set; }
        [Inject]
        private HttpClient HttpClient { get; init; } = default!;
        [Inject] private IPortalStripeClientService StripeService { get; init; } = default!;
        private List<ResponseOfGetPortalSubscriptionPrice>? _giftcardsPrices;
        private ResponseOfGetPrices? _responseOfGetPrices;
        private bool ShowError = false;
        /// <summary>
        /// Duration is the multiplier for the price and is sent to checkout; it starts at one.
        /// </summary>
        public sbyte Duration = 1;
        public ResponseOfGetPortalSubscriptionPrice? ActualPlanPrice { get; set; }
        public UserRoles Role { get; set; }
        public string? ReceiverMail { get; set; }
        public decimal? NewPrice;
        /// <summary>
        /// The label starts hidden with the "d-none" class and is revealed by SendPriceAsync when
        /// no receiver email is given.
        /// </summary>
        private string? ReceiverLabelClass = "d-none";
        protected override async Task OnInitializedAsync()
        {
            ShowError = false;
            try
            {
                var giftcardsPricesResponse = await HttpClient.GetAsync(
                        ApiRouting.PaymentControllerRoutes.GetGiftCardsPrices);

                giftcardsPricesResponse.EnsureSuccessStatusCode();

                string giftcardsPricesResponseBody = await giftcardsPricesResponse.Content.ReadAsStringAsync();

                // The indexing below needs at least three entries. With fewer, it throws into the
                // catch, and _responseOfGetPrices stays null.
                _giftcardsPrices = JsonConvert.DeserializeObject<List<ResponseOfGetPortalSubscriptionPrice>>(giftcardsPricesResponseBody);

                _responseOfGetPrices = new ResponseOfGetPrices
                {
                    Premium = _giftcardsPrices![0],
                    Pro = _giftcardsPrices[1],
                    Elite = _giftcardsPrices[2]
                };

                ActualPlanPrice = _responseOfGetPrices.Premium;
                Role = UserRoles.Premium;
                // Because Duration starts at 1, the first price shown is the Premium amount
                // itself.
                NewPrice = ActualPlanPrice?.Amount;

                ShowError = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error : " + e.Message);
            }
        }
        /// <summary>
        /// The new price comes from the Duration field, not from value, so Duration must already
        /// hold the new choice. For example, an amount of 20 with Duration 3 gives 60.
        /// </summary>
        private void OnChange(sbyte value)
        {
            NewPrice = ActualPlanPrice!.Amount * Duration;
        }
        private void ChangeActualPrice(ResponseOfGetPortalSubscriptionPrice price)
        {
            try
            {
                ActualPlanPrice = price;
                // The price is recomputed before the tier is matched, so NewPrice is current even
                // if matching later throws.
                NewPrice = ActualPlanPrice.Amount * Duration;

                // Role follows the matched tier; if no tier matches, Role keeps its previous
                // value, which starts as Premium.
                if (price.Equals(_responseOfGetPrices!.Premium))
                {
                    Role = UserRoles.Premium;
                }
                else if (price.Equals(_responseOfGetPrices.Pro))
                {
                    Role = UserRoles.Pro;
                }
                else if (price.Equals(_responseOfGetPrices.Elite))
                {
                    Role = UserRoles.Elite;
                }
            }
            catch (Exception)
            {
                ShowError = true;
            }
        }
        private async Task SendPriceAsync()
        {
            try
            {
                // A whitespace-only address counts as missing. The hidden label is shown and no
                // checkout starts.
                if (string.IsNullOrWhiteSpace(ReceiverMail))
                {
                    ReceiverLabelClass = "";
                    return;
                }

                // UserEmail carries the receiver's address, and Role is the tier found by
                // ChangeActualPrice, or Premium if none was picked.
                await StripeService.StartDynamicCheckoutSessionAsync(new RequestOfPortalDynamicCheckoutSession()
                {
                    PriceId = ActualPlanPrice!.PriceId,
                    Duration = Duration,
                    Role = Role,
                    SesionMode = "payment",
                    UserEmail = ReceiverMail
                });
            }
            catch (Exception)
            {
                // A failed checkout start is not rethrown; it only sets the flag.
                ShowError = true;
            }
        }
    }
}
