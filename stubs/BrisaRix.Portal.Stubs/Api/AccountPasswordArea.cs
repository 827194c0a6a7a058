// Stand-in for the portal REST API's account controller, password part: POST api/account/changepw.
// The old password must match the stored one; the new one then replaces it in the UserStore, so the
// stand-in's sign-in page accepts only the new password from then on.
using BrisaRix.Portal.Shared.Enums;
using BrisaRix.Portal.Shared.Request.AccountController;
using BrisaRix.Portal.Shared.Responses.AccountController;
using BrisaRix.Portal.Shared.Routing.ApiRouting;
using BrisaRix.Portal.Stubs.Users;

namespace BrisaRix.Portal.Stubs.Api;

public sealed class AccountPasswordArea : IApiArea
{
    public const int MinimumLength = 8;

    public void AddServices(IServiceCollection services) { }

    public void MapEndpoints(IEndpointRouteBuilder app) =>
        app.MapPost("/" + AccountControllerRoutes.PostChangePassword(), (HttpContext ctx, RequestOfChangePassword? body, UserStore users) =>
        {
            if (body == null) return Results.BadRequest("Expected a RequestOfChangePassword body.");
            if (ctx.CurrentUser() is not { } user) return Results.Unauthorized();

            if (user.Password != body.OldPassword)
                return Results.Ok(Answer(ChangePasswordRequestStatus.Incorrect, "The old password is incorrect."));
            if (string.IsNullOrWhiteSpace(body.NewPassword) || body.NewPassword.Length < MinimumLength || body.NewPassword == body.OldPassword)
                return Results.Ok(Answer(ChangePasswordRequestStatus.Invalid,
                    $"The new password must have at least {MinimumLength} characters and differ from the old one."));

            users.Update(user.Sub, u => u.Password = body.NewPassword);
            return Results.Ok(Answer(ChangePasswordRequestStatus.Success, "Your password has been changed."));
        }).RequireAuthorization();

    private static ResponseOfChangePassword Answer(ChangePasswordRequestStatus status, string message) =>
        new() { Status = status, Message = message };
}
