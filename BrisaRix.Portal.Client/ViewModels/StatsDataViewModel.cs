/*
 * Immutable bundle of dashboard statistics: user counts and rank, career path progress, labs,
 * badges, online users, current course and latest announcement. Every constructor argument
 * defaults to StatCardViewModel.EmptyValue or EmptyText, so callers can name just the values they
 * have. Apart from career path progress, values are stored exactly as given. Counts come in
 * done/total pairs such as LabsDone and LabsCount, or BadgesAcquired and BadgesCount.
 */
using BrisaRix.Portal.Client.Interfaces;

namespace BrisaRix.Portal.Client.ViewModels;

internal class StatsDataViewModel : IStatsDataViewModel
{
    /// <summary>
    /// Spells out every sentinel explicitly; each matches the corresponding parameter default.
    /// </summary>
    public static readonly StatsDataViewModel Empty = new StatsDataViewModel(StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue, StatCardViewModel.EmptyValue
        , StatCardViewModel.EmptyText, StatCardViewModel.EmptyText, StatCardViewModel.EmptyText, StatCardViewModel.EmptyText, StatCardViewModel.EmptyText);

    /// <summary>
    /// Named arguments let callers such as StatsViewModel pass values in any order; omitted ones
    /// keep their sentinel.
    /// </summary>
    public StatsDataViewModel(
        int approxUserCount = StatCardViewModel.EmptyValue,
        int userRank = StatCardViewModel.EmptyValue,
        int rankCount = StatCardViewModel.EmptyValue,
        float careerPathPercentage = StatCardViewModel.EmptyValue,
        int labsDone = StatCardViewModel.EmptyValue,
        int labsCount = StatCardViewModel.EmptyValue,
        int badgesAcquired = StatCardViewModel.EmptyValue,
        int badgesCount = StatCardViewModel.EmptyValue,
        int onlineUsers = StatCardViewModel.EmptyValue,
        string courseName = StatCardViewModel.EmptyText,
        string courseId = StatCardViewModel.EmptyText,
        string coursePath = StatCardViewModel.EmptyText,
        string announcement = StatCardViewModel.EmptyText,
        string lastAnnouncementDate = StatCardViewModel.EmptyText)
    {
        ApproxUserCount = approxUserCount;
        UserRank = userRank;
        RankCount = rankCount;
        // Takes a fraction and stores a whole percentage. For example, 0.456 becomes 45.6 and
        // rounds to 46. Math.Round rounds halves to even, so 0.125 gives 12.5 and then 12.
        CareerPathPercentage = (int)Math.Round(careerPathPercentage * 100);
        LabsDone = labsDone;
        LabsCount = labsCount;
        BadgesAcquired = badgesAcquired;
        BadgesCount = badgesCount;
        OnlineUsers = onlineUsers;
        CourseName = courseName;
        CourseId = courseId;
        CoursePath = coursePath;
        Announcement = announcement;
        LastAnnouncementDate = lastAnnouncementDate;
    }

    public int ApproxUserCount { get; }
    public int UserRank { get; }
    public int RankCount { get; }
    public int CareerPathPercentage { get; }
    public int LabsDone { get; }
    public int LabsCount { get; }
    public int BadgesAcquired { get; }
    public int BadgesCount { get; }
    public int OnlineUsers { get; }
    public string CourseName { get; }
    public string CourseId { get; }
    public string CoursePath { get; }
    public string Announcement { get; }
    public string LastAnnouncementDate { get; }
}
