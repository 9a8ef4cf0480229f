/*
 * Runs the handler end to end in the hosted app with a URL-encoded query and checks the exact HTML
 * written.
 */
using System.IO;
using System.Web;
using Xunit;

public class GeneratorTests
{
    [Fact]
    public void ProcessRequest_WritesTheFilledTemplate()
    {
        string xml = File.ReadAllText(Path.Combine(Web.Root, "request.xml"));
        string query = "xml=" + HttpUtility.UrlEncode(xml) + "&template=" + HttpUtility.UrlEncode("<p>[COLOUR] [SIZE\\h]</p>");
        // The & in the field comes back escaped.
        Assert.Equal("<p>Blue &amp; Green 20</p>", Web.Host.Generate(query));
    }
}
