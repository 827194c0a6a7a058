/*
 * Lists badges and whether each was awarded. Empty is one shared instance, so its Badges list is
 * shared by every holder.
 */
namespace BrisaRix.Portal.Shared.Responses.BadgesController;

public class ResponseOfGetBadges
{
    public static readonly ResponseOfGetBadges Empty = new();

    public List<Badge> Badges { get; set; } = new();

    public class Badge
    {
        public string EntityId { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public bool WasAwarded { get; set; }
    }
}
