using Xunit;

namespace Hydra.Uri.Extents.Tests;

public class UriExtentTests
{
    // The explicit page wins over the original one; the rest of the query is kept.
    [Fact]
    public void CombineRebuildsPathAndQuery()
    {
        var uri = new System.Uri("https://api.example.com/v1/?page=2&sort=name");
        var query = new Dictionary<string, string> { ["q"] = "a b&c", ["page"] = "5" };
        Assert.Equal("https://api.example.com/v1/users/42?q=a%20b%26c&page=5&sort=name",
            uri.Combine(query, true, "users", "/42/").AbsoluteUri);
    }

    // With no parameters left the address has no '?'.
    [Fact]
    public void CombineDropsQuery()
    {
        Assert.Equal("http://h/a/b", new System.Uri("http://h/a?x=1").Combine(false, "b").AbsoluteUri);
    }

    [Fact]
    public void AddQueryParametersPutsNewOnesFirst()
    {
        var query = new Dictionary<string, string> { ["y"] = "2" };
        Assert.Equal("http://h/a/b?y=2&x=1",
            new System.Uri("http://h/a/b?x=1").AddQueryParameters(query).AbsoluteUri);
        // A bare name and a repeated key stay as they were.
        Assert.Equal("http://h/a?y=2&f&x=1&x=2",
            new System.Uri("http://h/a?f&x=1&x=2").AddQueryParameters(query).AbsoluteUri);
    }

    [Fact]
    public void SegmentsSkipBlanksAndEscapeSlash()
    {
        var uri = new System.Uri("http://h/a");
        Assert.Equal("http://h/a", uri.Combine(false, null!).AbsoluteUri);
        Assert.Equal("http://h/a/b%2Fc", uri.Combine(false, "", " ", "b/c").AbsoluteUri);
    }

    // An unescaped '%3F' would turn the rest of the path into a query.
    [Fact]
    public void BasePathStaysEscaped()
    {
        Assert.Equal("http://h/a%3Fb/c", new System.Uri("http://h/a%3Fb").Combine(false, "c").AbsoluteUri);
    }
}
