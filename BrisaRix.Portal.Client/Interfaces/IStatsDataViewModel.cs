/*
 * Provides a user's dashboard figures as integers, covering users, rank, career path, labs, badges
 * and online count. It also provides the current course and the latest announcement as strings.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IStatsDataViewModel
{
    int ApproxUserCount { get; }
    
    int UserRank { get; }

    int RankCount { get; }
    
    int CareerPathPercentage { get; }
    
    int LabsDone { get; }
    
    int LabsCount { get; }
    
    int BadgesAcquired { get; }
    
    int BadgesCount { get; }
    
    int OnlineUsers { get; }
    
    string CourseName { get; }
    
    string CourseId { get; }
    
    string CoursePath { get; }
    
    string Announcement { get; }
    
    string LastAnnouncementDate { get; }
}
