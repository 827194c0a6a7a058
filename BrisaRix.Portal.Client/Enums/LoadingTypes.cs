/*
 * Names the two kinds of content, jobs and details, that loading refers to.
 */
namespace BrisaRix.Portal.Client.Enums
{
    public enum LoadingTypes
    {
        Jobs,
        Details,
    }
}
