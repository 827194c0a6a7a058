/*
 * Stores client-side values with an expiry, checks a stored value against an expected one, and
 * clears session storage.
 */
namespace BrisaRix.Portal.Client.Interfaces;

public interface IClientStorageManager
{
    Task ClearSessionStorageAsync();
    Task<bool> IsStoredItemValidAsync(string key, string expectedValue);
    Task StoreItemWithExpiryAsync(string key, string value, TimeSpan expiryDuration);
}
