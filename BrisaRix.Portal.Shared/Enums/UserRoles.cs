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

    Configurator = 110,

    // Roles that the portal's checks name. Each has a value of its own, so that ToString gives the
    // role's claim name.
    Student = 1,
    Subscriber = 2,
    Teacher = 3,
    Admin = 4,
    DistrictAdmin = 5,
    SubscriptionTeacher = 6,
    StudentWithPremium = 7,
    PremiumPlus = 8,
    Bronze = 21,
    Silver = 61,
    PREMIUM_USER_CLIENT = 120,
    PRO_USER_CLIENT = 121,
    ELITE_USER_CLIENT = 122
}
