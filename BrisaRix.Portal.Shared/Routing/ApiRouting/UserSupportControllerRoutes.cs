/*
 * Builds user support paths; the count lookup and session setting share "api/user-support", and
 * staff members sit one segment below it.
 */
namespace BrisaRix.Portal.Shared.Routing.ApiRouting;

public class UserSupportControllerRoutes
{
    internal const string Root = "api/user-support";

    internal const string StaffMembers = "staff-members";

    public static string GetUserSupportCount() => Root;
    
    public static string SetSupportSessions() => Root;
    
    public static string GetStaffMembers() => $"api/user-support/{StaffMembers}";
}
