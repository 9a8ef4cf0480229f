/*
 * Checks helper's tag filling, XML loading, tracing and small utilities against the sample request
 * in web/. Tests that need MapPath, Cache or the log folder run through Web.Host.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using Xunit;

public class HelperTests
{
    [Fact]
    public void ParseCommandLine_FillsPlainNestedAndXPathTags()
    {
        XmlNamespaceManager nsMgr;
        XmlDocument request = Web.Request(out nsMgr);
        // [colour] still finds COLOUR, so tag lookup ignores case. The XPath tag relies on the n
        // prefix bound in Web.Request, and the unknown [NONE] becomes empty.
        string html = new helper().ParseCommandLine(request, nsMgr, "<p>[colour]</p><p>[SIZE\\w]</p><p>[n:BXML/n:RequestHeader/n:RequestID]</p><p>[NONE]</p>");
        Assert.Equal("<p>Blue &amp; Green</p><p>10</p><p>42</p><p></p>", html);
    }

    [Fact]
    public void ProcessTag_Multicheck_ReadsFieldValue()
    {
        XmlNamespaceManager nsMgr;
        XmlDocument request = Web.Request(out nsMgr);
        // Passing true reads DAYS as a multicheck, giving its choices as Mon;Fri.
        Assert.Equal("Mon;Fri", new helper().ProcessTag(request, "DAYS", nsMgr, true));
    }

    [Fact]
    public void getXslTransformation_TurnsRequestIntoHtml()
    {
        string html = "<div><h1>Request 42</h1><p>Colour</p><p>Size</p></div>";
        // helper and XmlHelper must agree, so both outputs are joined with | and checked together.
        Assert.Equal(html + "|" + html, Web.Host.Transform("transform.xslt"));
    }

    [Fact]
    public void getXMLDoc_LoadsCachesAndRaisesForMissingFile()
    {
        // True shows the second call returned the same cached object instead of reloading.
        Assert.Equal("True BXML", Web.Host.LoadTwice("request.xml"));
        ApplicationException e = Assert.Throws<ApplicationException>(() => Web.Host.LoadTwice("missing.xml"));
        Assert.Contains("Error loading XML document from file", e.Message);
    }

    [Fact]
    public void writeTrace_WritesIntoTheDaysLog()
    {
        string message = "trace " + Guid.NewGuid();
        Web.Host.Trace("Test", message);
        // The day's log sits in web/ and also holds entries from earlier runs, so only this entry
        // is sought.
        string log = File.ReadAllText(Path.Combine(Web.Root, DateTime.Now.ToString("yyyyMMdd") + ".log"));
        Assert.Contains("Test:\r\n" + message + "\r\n", log);
    }

    [Fact]
    public void NormalisePathAndURL_AddTheTrailingSeparatorOnce()
    {
        helper hp = new helper();
        Assert.Equal("C:\\Logs\\", hp.NormalisePath("C:\\Logs"));
        Assert.Equal("C:\\Logs\\", hp.NormalisePath("C:\\Logs\\"));
        Assert.Equal("http://host/app/", hp.NormaliseURL("http://host/app"));
        Assert.Equal("http://host/app/", hp.NormaliseURL("http://host/app/"));
    }

    [Fact]
    public void CreateParameter_SetsSizeForStringsOnly()
    {
        helper hp = new helper();
        SqlParameter name = hp.CreateParameter("@Name", SqlDbType.VarChar, "Ann", 50);
        SqlParameter id = hp.CreateParameter("@ID", SqlDbType.Int, 42, 50);
        Assert.Equal(50, name.Size);
        Assert.Equal("Ann", name.Value);
        // The size argument is dropped for Int, leaving the default 0.
        Assert.Equal(0, id.Size);
    }
}
