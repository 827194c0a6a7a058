/*
 * Gives new names to existing UserRoles values: Bronze is 20, Silver 60, Gold 100 and Company 10.
 * Casting NewUserRoles.Bronze to UserRoles therefore gives Premium, not UserRoles.Bronze (21).
 */
namespace BrisaRix.Portal.Shared.Enums;

public enum NewUserRoles
{
    Bronze = UserRoles.Premium,
    Silver = UserRoles.Pro,
    Gold = UserRoles.Elite,
    Company = UserRoles.Company
}
