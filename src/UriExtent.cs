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
        Dictionary<string,string> allQueryParams = new Dictionary<string, string>(queryParams);
        if (keepQueryString) {
            NameValueCollection? collection = HttpUtility.ParseQueryString(uri.Query);
            foreach (string key in collection.Keys) {
                // TryAdd keeps the explicit parameter when a key also exists in the original
                // query.
                allQueryParams.TryAdd(key, collection[key]!);
            }
        }

        var query = "";
        var keyValuePairs = allQueryParams.Select(q => $"{q.Key}={System.Uri.EscapeDataString(q.Value)}");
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
