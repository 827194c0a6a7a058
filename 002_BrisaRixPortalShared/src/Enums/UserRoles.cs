namespace BrisaRix.Portal.Shared.Enums;

public enum UserRoles
{
    /// <summary>
    /// Gaps between the values leave room for new tiers. NewUserRoles mirrors these values, so
    /// changing one here changes it there too.
    /// </summary>
    Company = 10,

    Premium = 20,

    Pro = 60,

    Elite = 100,

    Configurator = 110
}
