/*
 * Builds payment API paths under "api/payment"; some members are properties and others are
 * parameterless methods, so callers use them with or without parentheses, although all of them
 * return fixed text.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting
{
    public class PaymentControllerRoutes
    {
        internal const string Root = "api/payment";
        internal const string Checkout = "checkout";
        internal const string CheckoutDynamic = "checkout/dynamic";
        internal const string PricesAndFreeTrialInDays = "prices-and-free-trial-in-days";
        internal const string PublishableKey = "pbkey";
        internal const string Webhook = "webhook";
        internal const string PromotionCode = "promo-code";
        internal const string GiftCards = "giftcards";
        internal const string Subscription = "subscription";
        internal const string UpdateSubscription = "update-subscription";
        internal const string CancelAtPeriodEnd = "cancel-at-period-end";
        internal const string  Cancel = "cancel";
        
        /// <summary>
        /// Returns "api/payment".
        /// </summary>
        public static string ExternalCourseRoot() => Root;
        public static string ProceedCheckout() => $"{Root}/{Checkout}";

        /// <summary>
        /// Differs from ProceedCheckout only by the extra "/dynamic" segment.
        /// </summary>
        public static string ProceedDynamicCheckout() => $"{Root}/{CheckoutDynamic}";

        /// <summary>
        /// Interval "X" gives "api/payment/prices-and-free-trial-in-days/X";
        /// GetSubscriptionPricesAndFreeTrialInDays gives the same path without that last segment.
        /// </summary>
        public static string GetPrice(string paymentInterval) => $"{Root}/{PricesAndFreeTrialInDays}/{paymentInterval}";

        public static string GetSubscriptionPricesAndFreeTrialInDays => $"{Root}/{PricesAndFreeTrialInDays}";

        public static string GetGiftCardsPrices => $"{Root}/{GiftCards}";

        public static string GetPublishableKey() => $"{Root}/{PublishableKey}";

        public static string PostWebhook() => $"{Root}/{Webhook}";

        public static string PostPromotionCode => $"{Root}/{PromotionCode}";

        public static string GetSubscription => $"{Root}/{Subscription}";
        /// <summary>
        /// Reads the UpdateSubscription constant, giving "api/payment/update-subscription".
        /// </summary>
        public static string ChangeSubscription => $"{Root}/{UpdateSubscription}";
        public static string CancelSubscriptionAtPeriodEnd => $"{Root}/{CancelAtPeriodEnd}";

        /// <summary>
        /// Gives "api/payment/cancel", a path separate from the "cancel-at-period-end" one above.
        /// </summary>
        public static string CancelSubscription => $"{Root}/{Cancel}";
    }
}
