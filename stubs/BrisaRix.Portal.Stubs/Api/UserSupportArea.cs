// Stand-in for the portal REST API's user-support controller: Pro students book one-to-one sessions
// with the support staff of Data/user-support.json (staff members and their weekly hours, sessions
// per month). GET api/user-support answers the sessions left this month; POST books one, in a free
// half-hour slot of the staff member's hours, while any are left.
using BrisaRix.Portal.Shared.Request.UserSupportController;
using BrisaRix.Portal.Shared.Responses.UserSupportController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class UserSupportArea : IApiArea
{
    public const string Role = "Pro";

    public sealed class SupportSeed
    {
        public int SessionsPerMonth { get; set; }
        public List<ResponseOfGetStaffMembers.StaffMember> Staffs { get; set; } = [];
    }

    public sealed record Booking(int UserId, string StaffMemberId, DateTime StartDate, DateTime BookedAt);

    public sealed class SupportBookings
    {
        public SupportSeed Seed { get; } = SeedData.Load<SupportSeed>("user-support");
        public List<Booking> Bookings { get; } = [];

        public int AttemptsLeft(int userId, DateTime now) => Math.Max(0, Seed.SessionsPerMonth
            - Bookings.Count(b => b.UserId == userId && b.BookedAt.Year == now.Year && b.BookedAt.Month == now.Month));
    }

    public void AddServices(IServiceCollection services) => services.AddSingleton<SupportBookings>();

    public void MapEndpoints(IEndpointRouteBuilder endpoints)
    {
        var app = endpoints.MapGroup("").RequireAuthorization();
        app.MapGet("/" + UserSupportControllerRoutes.GetStaffMembers(), (HttpContext ctx, SupportBookings support) =>
            ForPro(ctx, _ => Results.Ok(new ResponseOfGetStaffMembers { Staffs = support.Seed.Staffs })));

        app.MapGet("/" + UserSupportControllerRoutes.GetUserSupportCount(), (HttpContext ctx, SupportBookings support) =>
            ForPro(ctx, user => { lock (support) return Results.Ok(new ResponseOfGetUserSupport { AttemptsLeft = support.AttemptsLeft(user.Id, DateTime.Now) }); }));

        app.MapPost("/" + UserSupportControllerRoutes.SetSupportSessions(), (RequestOfUserSupportBooking body, HttpContext ctx, SupportBookings support) => ForPro(ctx, user =>
        {
            var staff = support.Seed.Staffs.FirstOrDefault(s => s.Id == body.StaffMemberID);
            if (staff == null) return Results.BadRequest("Unknown staff member.");
            var start = body.StartDate;
            var hours = staff.WorkingHours?.FirstOrDefault(h => h.Day == start.DayOfWeek.ToString())?.HourStamps ?? [];
            var inHours = hours.Any(h => TimeSpan.Parse(h.StartDate!) <= start.TimeOfDay && start.TimeOfDay <= TimeSpan.Parse(h.FinishDate!)
                && (start.TimeOfDay - TimeSpan.Parse(h.StartDate!)).TotalMinutes % 30 == 0);
            if (start <= DateTime.Now || !inHours) return Results.BadRequest("The staff member has no session at that time.");
            lock (support)
            {
                if (support.AttemptsLeft(user.Id, DateTime.Now) == 0) return Results.Conflict("No sessions left this month.");
                if (support.Bookings.Any(b => b.StaffMemberId == staff.Id && b.StartDate == start)) return Results.Conflict("That session is already booked.");
                support.Bookings.Add(new Booking(user.Id, staff.Id!, start, DateTime.Now));
                return Results.Ok(new ResponseOfGetUserSupport { AttemptsLeft = support.AttemptsLeft(user.Id, DateTime.Now) });
            }
        }));
    }

    /// <summary>Only the Pro role books support sessions (the portal shows the booking to Pro only).</summary>
    private static IResult ForPro(HttpContext ctx, Func<StubUser, IResult> handle) =>
        ctx.CurrentUser() is not { } user ? Results.Unauthorized()
        : user.Roles.Contains(Role) ? handle(user) : Results.Forbid();
}
