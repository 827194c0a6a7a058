/*
 * Holds ten distinct string constants that name HTTP clients, so every reference to a client uses
 * one spelling. Because these are const, their values are compiled into the code that uses them,
 * and changing one means rebuilding that code.
 */
namespace BrisaRix.Portal.Shared.Constants;

public class HttpClientNames
{
    public const string ExternalLmsApi = "ExternalLmsApiClientName";

    public const string ExternalLmsDiscoveryApi = "ExternalLmsDiscoveryApiClientName";

    public const string BadgerServerApi = "BadgerServerApiClientName";

    public const string AuthorityServerApi = "AuthorityServerApiClientName";

    public const string GalrizoWordPressApi = "GalrizoWordPressApiClientName";

    public const string CtfServerApi = "CtfServerApiClientName";

    /// <summary>
    /// This name and the next do not end in "ClientName" as the others do, so refer to the constant
    /// rather than building the string.
    /// </summary>
    public const string AuthorizedPortalHttpClientName = "AuthorizedPortalHttpClient";

    public const string UnauthorizedPortalHttpClientName = "UnauthorizedPortalHttpClient";

    public const string GoogleNewsApi = "GoogleNewsApiClientName";

    public const string CareerFlowApi = "CareerFlowApiClientName";
}
