/*
 * Names four custom fields as string constants, so every lookup of these fields uses one exact
 * spelling.
 */
namespace BrisaRix.Portal.Shared.Constants;

public static class CustomZohoFields
{
    public const string SubscriptionPlan = "Subscription_Plan";

    public const string LiveEventsRegistration = "Live_Events_Registration";

    public const string LoginTimes = "Login_Times";

    public const string LastLogin = "Last_Login";
}
