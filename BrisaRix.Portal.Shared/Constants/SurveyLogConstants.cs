/*
 * Holds a single survey log key, the lowercase string "onboarding".
 */
namespace BrisaRix.Portal.Shared.Constants;

public static class SurveyLogConstants
{
    public const string Onboarding = "onboarding";
}
