/*
 * Builds certification API paths under "api/certification".
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class CertificationControllerRoutes
{
    internal const string Root = "api/certification";

    internal const string Student = "student";
    
    internal const string Listing = "listing";

    public static string GetCertification() => $"{Root}/{Listing}";

    /// <summary>
    /// Gives the same text as Root; UnSetCertifications adds the certification id as a further
    /// segment.
    /// </summary>
    public static string SetCertifications() => Root;

    public static string UnSetCertifications(int certificationId) => $"{Root}/{certificationId}";

    /// <summary>
    /// A null userId gives "api/certification/student/?id=" with an empty value; 7 gives
    /// "api/certification/student/?id=7".
    /// </summary>
    public static string GetStudentCertifications(int? userId) => $"{Root}/{Student}/?id={userId}";
}
