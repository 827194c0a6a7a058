/*
 * Wraps a StatsDataViewModel behind IStatsViewModel, built either from an IStatsModel or from
 * ready-made stats data.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Shared.Interfaces;

namespace BrisaRix.Portal.Client.ViewModels;

internal class StatsViewModel : IStatsViewModel
{
    public static readonly StatsViewModel Empty = new StatsViewModel();

    /// <summary>
    /// Maps model fields by name. Labs done and labs count are fixed at 999 here instead of coming
    /// from the model.
    /// </summary>
    public StatsViewModel(IStatsModel model)
    {
        var approxUsersCount = model.ApproximateUserCount;
        // Passed on as a fraction; StatsDataViewModel scales it to a whole percentage.
        var careerPathPercentage = model.CareerPathPercentage;
        var onlineUsersCount = model.OnlineUsersCount;

        StatsData = new StatsDataViewModel(
            approxUserCount: approxUsersCount,
            userRank: model.UserRank,
            rankCount: model.RankCount,
            careerPathPercentage: careerPathPercentage,
            labsDone: 999,
            labsCount: 999,
            badgesAcquired: model.BadgesAcquired,
            badgesCount: model.BadgesCount,
            onlineUsers: onlineUsersCount,
            courseName: model.CourseName,
            courseId: model.CourseId,
            coursePath: model.CoursePath,
            announcement: model.Announcement,
            lastAnnouncementDate: model.LastAnnouncementDate);
    }

    /// <summary>
    /// Null falls back to the shared StatsDataViewModel.Empty; the static Empty above is built this
    /// way.
    /// </summary>
    public StatsViewModel(IStatsDataViewModel? statsData = null)
    {
        StatsData = statsData ?? StatsDataViewModel.Empty;
    }

    public IStatsDataViewModel StatsData { get; }

}
