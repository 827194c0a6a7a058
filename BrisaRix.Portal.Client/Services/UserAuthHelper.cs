/*
 * Answers role questions from the "role" claims of an AuthenticationState captured at
 * construction. It also maps the paid roles Premium, Pro and Elite to display names.
 */
using System.Security.Claims;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.UserController;
using Microsoft.AspNetCore.Components.Authorization;

namespace BrisaRix.Portal.Client.Services;

public class UserAuthHelper : IUserAuthHelper
{
    private readonly AuthenticationState _authStateTask;

    public UserAuthHelper(AuthenticationState authStateTask)
    {
        _authStateTask = authStateTask;
    }

    public bool HasValidRoleOrSubscription(ResponseOfGetUser userProperties)
    {
        // Either a paid role claim or an active subscription on the passed user is enough; e.g. a
        // Pro role claim gives true even with no subscription.
        var validRoles = new[] { "Premium", "Pro", "Elite" };
        var roles = _authStateTask.User.FindAll(claim => claim.Type == "role").Select(claim => claim.Value);
        return validRoles.Any(value => roles.Contains(value)) || userProperties.HasActiveSubscription;
    }

  

    public string GetUserSubscriptionName()
    {
        var validRoles = new[] { "Premium", "Pro", "Elite" };
        var roles = _authStateTask.User.FindAll(claim => claim.Type == "role").Select(claim => claim.Value).ToList();
        var hasValidRole = validRoles.Any(value => roles.Contains(value));

        if (roles.Any() && hasValidRole)
        {
            // The first paid role in claim order is mapped, e.g. claims Elite then Premium give
            // "Gold"; with no paid role the result is "Free access".
            return MapRoleWithNewName(roles.Where(value => validRoles.Contains(value)).FirstOrDefault());
        }
        
        return "Free access";
    } 
    
    public static string MapRoleWithNewName(string role)
    {
        return role switch
        {
            "Premium" => "Bronze",
            "Pro" => "Silver",
            "Elite" => "Gold",
            _ => "Free access"
        };
    }
    /// <summary>
    /// An alternate naming with no Elite case, so "Elite" maps to "Free access" here.
    /// </summary>
    public static string MapRolePremiumPro(string role)
    {
        return role switch
        {
            "Premium" => "Standard",
            "Pro" => "Premium",
            _ => "Free access"
        };
    }

    public bool HasValidRole(params UserRoles[] expectedRoles)
    {
        var userRoles = _authStateTask.User.FindAll(claim => claim.Type == "role").Select(claim => claim.Value);
        // Enum names are matched against claim values through ToString; passing no roles returns
        // false.
        return expectedRoles.Any(expectedRole => userRoles.Contains(expectedRole.ToString()));
    }

    public bool IsUserAuthenticated()
    {
        var user = _authStateTask.User;
        return user is not null && user.Identity.IsAuthenticated;
    }
}
