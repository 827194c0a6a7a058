/*
 * Holds one pathway card's title, description and link; all must be set.
 */
namespace BrisaRix.Portal.Client.Components.PathwaySection
{
	public class PathwaySectionInfromation
	{
        public required string Title { get; set; }
        public required string Description { get; set; }
        public required string Link { get; set; }
    }
}
