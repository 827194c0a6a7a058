namespace BrisaRix.Portal.Shared.Interfaces;

/// <summary>
/// Represents a container model containing information pertaining to
/// index page.
/// </summary>
public interface IStatsModel
{
    /// <summary>
    /// Gets the estimated count of platform users.
    /// </summary>
    int ApproximateUserCount { get; init; }

    /// <summary>
    /// Gets the rank of the current user.
    /// </summary>
    int UserRank { get; init; }

    /// <summary>
    /// Gets the count of users with <see cref="UserRank" /> as rank.
    /// </summary>
    int RankCount { get; init; }

    /// <summary>
    /// Gets the percentage value of current user's career-path completion.
    /// </summary>
    float CareerPathPercentage { get; init; }

    /// <summary>
    /// Gets the count of users who are currently online.
    /// </summary>
    int OnlineUsersCount { get; init; }

    /// <summary>
    /// Gets the count of badges whose prerequisites have already been
    /// attained by the user.
    /// </summary>
    int BadgesCount { get; init; }

    /// <summary>
    /// Gets the count of badges user has already earned.
    /// </summary>
    int BadgesAcquired { get; init; }

    /// <summary>
    /// Gets the name of the course associated with the current user.
    /// </summary>
    string CourseName { get; init; }

    /// <summary>
    /// Gets the course identifier associated with the current user.
    /// </summary>
    string CourseId { get; init; }

    /// <summary>
    /// Gets the course path associated with the current user.
    /// </summary>
    string CoursePath { get; init; }

    /// <summary>
    /// Announcement text shown on the index page.
    /// </summary>
    string Announcement { get; init; }

    /// <summary>
    /// The date is held as a string, so any parsing or formatting happens in the consumer.
    /// </summary>
    string LastAnnouncementDate { get; init; }
}
