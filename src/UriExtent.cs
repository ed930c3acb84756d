/*
 * Rebuilds an address from its scheme and authority, its trimmed path plus escaped extra segments,
 * and a query built from given parameters, optionally merged with the original query. The shorter
 * overloads both delegate to the full Combine.
 */
using System.Collections.Specialized;
using System.Web;

namespace Hydra.Uri.Extents;


public static class UriExtent
{

    public static System.Uri Combine(
        this System.Uri uri,
        Dictionary<string, string> queryParams,
        bool keepQueryString,
        params string[] pathElements)
    {
        // The base path is kept as AbsolutePath gives it, still escaped, while added segments
        // are escaped.
        List<string> escapedPathElements = [uri.AbsolutePath.Trim('/')];
        // A null array counts as empty, and blank segments are skipped.
        foreach (string pathElement in (pathElements??[]).Where(e=> !string.IsNullOrWhiteSpace(e))) {
            escapedPathElements.Add(System.Uri.EscapeDataString(pathElement.Trim('/')));
        }
        
        var path = string.Join("/", escapedPathElements.Where(p=> !string.IsNullOrWhiteSpace(p)));
        // Each key holds all its values, so that a repeated key stays separate parameters.
        Dictionary<string, string?[]> allQueryParams =
            queryParams.ToDictionary(q => q.Key, q => new string?[] { q.Value });
        if (keepQueryString) {
            NameValueCollection? collection = HttpUtility.ParseQueryString(uri.Query);
            foreach (string key in collection.Keys) {
                // TryAdd keeps the explicit parameter when a key also exists in the original
                // query.
                if (key != null) {
                    allQueryParams.TryAdd(key, collection.GetValues(key)!);
                } else {
                    // Bare names, with no '=', come under a null key; each is kept with no value.
                    foreach (string name in collection.GetValues(key)!) {
                        allQueryParams.TryAdd(name, [null]);
                    }
                }
            }
        }

        var query = "";
        var keyValuePairs = allQueryParams.SelectMany(q => q.Value.Select(v =>
            System.Uri.EscapeDataString(q.Key) + (v == null ? "" : $"={System.Uri.EscapeDataString(v)}")));
        if (keyValuePairs.Any()) {
            query = "?" + string.Join("&", keyValuePairs);
        }

        return new System.Uri(
            new System.Uri($"{uri.Scheme}://{uri.Authority}"), $"{path}{query}"
        );
    }

    public static System.Uri Combine(this System.Uri uri,
        bool keepQueryString, params string[] pathElements)
    {
        return uri.Combine(new Dictionary<string, string>(), keepQueryString, pathElements);
    }

    public static System.Uri AddQueryParameters(
        this System.Uri uri,
        Dictionary<string, string> queryParams)
    {
        return uri.Combine(queryParams, true);
    }
}
