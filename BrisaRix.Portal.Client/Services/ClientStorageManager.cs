/*
 * Wraps browser storage through JS interop, mainly as a small expiring cache in localStorage.
 * StoreItemWithExpiryAsync writes a JSON object holding the value and an expiry time.
 * IsStoredItemValidAsync reads that object back and deletes it once it no longer qualifies.
 */
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.Pages.Student.Courses;
using Microsoft.JSInterop;
using Newtonsoft.Json;

namespace BrisaRix.Portal.Client.Services;

public class ClientStorageManager : IClientStorageManager
{
    private readonly IJSRuntime _jsRuntime;

    public ClientStorageManager(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public async Task ClearSessionStorageAsync()
    {
        // Clears sessionStorage only; items written with an expiry live in localStorage and
        // remain.
        await _jsRuntime.InvokeVoidAsync("sessionStorage.clear");
    }

    public async Task<bool> IsStoredItemValidAsync(string key, string expectedValue)
    {
        var storedValue = await _jsRuntime.InvokeAsync<string>("localStorage.getItem", key);

        // A missing key returns false without touching storage. An existing entry passes when its
        // Value contains expectedValue as a substring and its Expiry is not yet past; e.g. Value
        // "a,b" with expectedValue "b" passes until expiry.
        if (storedValue != null)
        {
            // Retrieve the stored object
            var storedValueObj = JsonConvert.DeserializeObject<LiveEventStored>(storedValue);
            
            // Check if the value and expiry both match
            if (storedValueObj?.Value.Contains(expectedValue) == true && storedValueObj.Expiry >= DateTime.Now)
            {
                return true;
            }

            // If not valid, remove the item from localStorage
            await _jsRuntime.InvokeVoidAsync("localStorage.removeItem", key);
        }

        return false;
    }

    public async Task StoreItemWithExpiryAsync(string key, string value, TimeSpan expiryDuration)
    {
        // Expiry uses local time from DateTime.Now, the same clock IsStoredItemValidAsync compares
        // against.
        var storedItem = new
        {
            Value = value,
            // Set the expiry to the current time plus the expiry duration
            Expiry = DateTime.Now.Add(expiryDuration)
        };

        await _jsRuntime.InvokeVoidAsync("localStorage.setItem", key, JsonConvert.SerializeObject(storedItem));
    }
}
