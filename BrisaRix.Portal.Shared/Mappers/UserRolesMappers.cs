using BrisaRix.Portal.Shared.Enums;
namespace BrisaRix.Portal.Shared.Mappers;

public class UserRolesMappers
{
    //Returns the new name of a certain suscription, it's intended to be used after receiving a LegacyRole name from ZennoMex auth
    public static string GetSubscriptionLevelNewNameFromLegacy(UserRoles role)
    {
        // Every other role, including any added later, maps to "Free".
        return role switch
        {
            UserRoles.Premium => "Bronze",
            UserRoles.Pro => "Silver",
            UserRoles.Elite => "Gold",
            _ => "Free",
        };
    }
}
