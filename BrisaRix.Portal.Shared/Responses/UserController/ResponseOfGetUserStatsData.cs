/*
 * Holds statistics about a user's rank, progress, labs, badges, current course and latest
 * announcement; init-only setters mean values can be set only in an object initializer.
 */
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Shared.Responses.UserController
{
    public class ResponseOfGetUserStatsData: IStatsModel
    {
        /// <summary>
        /// In this shared instance every count is zero and every text field is null.
        /// </summary>
        public static readonly ResponseOfGetUserStatsData Empty = new();
        
        public int ApproximateUserCount { get; init; }
        public int UserRank { get; init; }
        public int RankCount { get; init; }
        public float CareerPathPercentage { get; init; }
        public int LabsDone { get; init; }
        public int LabsCount { get; init; }
        public int BadgesAcquired { get; init; }
        public int BadgesCount { get; init; }
        public int OnlineUsersCount { get; init; }
        public string? CourseName { get; init; }
        public string? CourseId { get; init; }
        public string? CoursePath { get; init; }
        public string? Announcement { get; init; }
        public string? LastAnnouncementDate { get; init; }
    }
}
