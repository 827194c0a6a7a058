/*
 * Rebuilds the role claims of an authenticated user after the base factory creates the principal.
 * Its existing role claims are removed and replaced by one claim per entry read from the account's
 * additional properties under the identity's role claim type, whether that entry is a JSON array
 * or a single value. The resulting roles are then written to the console.
 */
using System;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using System.Text.Json;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication.Internal;

namespace BrisaRix.Common.Components;

/// Code based on https://github.com/dotnet/aspnetcore/issues/37752#issuecomment-1496540250
public class CustomUserFactory : AccountClaimsPrincipalFactory<RemoteUserAccount>
{
    public CustomUserFactory(IAccessTokenProviderAccessor accessor)
        : base(accessor) { }

    public override async ValueTask<ClaimsPrincipal> CreateUserAsync(RemoteUserAccount account, RemoteAuthenticationUserOptions options)
    {
        Console.WriteLine("Enter Claims mapping");
        // Inittal load of ClaimsPrincipal. Claims can't be modified at this step.
        var user = await base.CreateUserAsync(account, options);
        if (user.Identity != null && user.Identity.IsAuthenticated)
        {
            var identity = (ClaimsIdentity)user.Identity;
            // Create copy of user roles and remove them from ClaimsIdentity, duplicates will occur.
            var roles = identity.FindAll(identity.RoleClaimType).ToArray();
            // Replacement runs only when at least one role claim existed, so users without roles
            // keep their identity unchanged.
            if (roles.Any())
            {
                foreach (var role in roles)
                    identity.RemoveClaim(role);
                var claimValue = account.AdditionalProperties[identity.RoleClaimType];
                if (claimValue is JsonElement element)
                {
                    // For example, ["admin","user"] adds two claims and "admin" adds one; a null
                    // JSON string becomes an empty-string claim.
                    if (element.ValueKind == JsonValueKind.Array)
                    {
                        foreach (var item in element.EnumerateArray())
                            identity.AddClaim(new Claim(options.RoleClaim, item.GetString() ?? string.Empty));
                    }
                    else
                    {
                        identity.AddClaim(new Claim(options.RoleClaim, element.GetString() ?? string.Empty));
                    }
                }
            }
        }
        // Only claims whose type is exactly "role" are listed here.
        var mappedRoles = user
            .FindAll((Claim claim) => claim.Type == "role")
            .Select((claim) => claim.Value);
        Console.WriteLine($"Mapped user roles: {string.Join(", ", mappedRoles)}");
        return user;
    }
}
