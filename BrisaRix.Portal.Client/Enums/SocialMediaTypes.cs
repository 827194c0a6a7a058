/*
 * Lists five link kinds: four social networks and a personal website.
 */
namespace BrisaRix.Portal.Client.Enums
{
    public enum SocialMediaTypes
    {
        Twitter,
        GitHub,
        LinkedIn,
        Instagram,
        Website        
    }
}
