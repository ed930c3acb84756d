/*
 * Prints three addresses built from one base URI using the referenced library's extension methods.
 */
#:project ../src/Hydra.Uri.Extents.csproj
using Hydra.Uri.Extents;

var uri = new Uri("https://api.example.com/v1/?page=2");
var query = new Dictionary<string, string> { ["q"] = "a b" };
Console.WriteLine(uri.Combine(query, true, "users", "42").AbsoluteUri);
Console.WriteLine(uri.Combine(false, "users").AbsoluteUri);
Console.WriteLine(uri.AddQueryParameters(query).AbsoluteUri);
