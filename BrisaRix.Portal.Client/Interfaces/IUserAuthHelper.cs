/*
 * Answers authorization questions about the current user: sign-in state, role matches against
 * UserRoles values, subscription name, and a combined role-or-subscription check.
 */
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Responses.UserController;

namespace BrisaRix.Portal.Client.Interfaces;

public interface IUserAuthHelper
{
    bool HasValidRoleOrSubscription(ResponseOfGetUser userProperties);

    string GetUserSubscriptionName();

    bool HasValidRole(params UserRoles[] expectedRoles);

    bool IsUserAuthenticated();
}
