/*
 * Builds query parameters. HandleQueryValue trims a value, stores it under its key in place of any
 * earlier one, and drops the key when the value is blank.
 */
using System.Collections.Specialized;
using System.Web;

namespace BrisaRix.Portal.Shared.Pagination;

public class QueryStringHandler
{
    public QueryStringHandler()
    {
        QueryParameters = HttpUtility.ParseQueryString(string.Empty);
    }

    public NameValueCollection QueryParameters { get; init; }

    internal void HandleQueryValue(string key, string value)
    {
        value = value?.Trim();

        if (string.IsNullOrEmpty(value))
        {
            QueryParameters.Remove(key);
            return;
        }

        // Removing the key first stops Add from appending a second value to the same key.
        if (QueryParameters.Get(key) != null)
        {
            QueryParameters.Remove(key);
        }
        QueryParameters.Add(key, value);
    }
}
