/*
 * Checks XmlHelper's reading of fields, elements and attributes on the sample request. Its config
 * loading and schema validation are checked through the hosted app in Web.Host.
 */
using System;
using System.Xml;
using Xunit;

public class XmlHelperTests
{
    /// <summary>
    /// Compound fields come out as one Label: value&lt;br/&gt; line per part, with text
    /// HTML-escaped. In the KIT row, empty parts still get their label.
    /// </summary>
    [Theory]
    [InlineData("colour", false, "Colour", "Blue &amp; Green")]
    [InlineData("DAYS", true, "Days", "Mon;Fri")]
    [InlineData("OWNER", false, "Owner", "Name: Ann Lee<br/>Email: Ann Lee &lt;ann@example.com&gt;<br/>")]
    [InlineData("SITE", false, "Site", "Street: Smith &amp; Sons, 1 High St<br/>Town: Leeds<br/>")]
    [InlineData("KIT", false, "Kit", "RequestAssetID: 7<br/>AssetIdentifier: <br/>Tag: <br/>Type: <br/>Name: Laptop &amp; dock<br/>Owner: <br/>SerialNumber: <br/>ModelNumber: <br/>Url: <br/>")]
    public void getHeaderUDF_GivesNameAndValue(string fieldCode, bool mc, string fieldName, string fieldValue)
    {
        XmlNamespaceManager nsMgr;
        XmlDocument request = Web.Request(out nsMgr);
        string value;
        string name;
        new XmlHelper().getHeaderUDF(request, fieldCode, nsMgr, mc, out value, out name);
        Assert.Equal(fieldName, name);
        Assert.Equal(fieldValue, value);
    }

    [Fact]
    public void GetElementAndAttribute_GiveTheValueOrEmpty()
    {
        XmlNamespaceManager nsMgr;
        XmlDocument request = Web.Request(out nsMgr);
        XmlHelper xh = new XmlHelper();
        Assert.Equal("42", xh.GetElement("n:BXML/n:RequestHeader/n:RequestID", request, nsMgr));
        // A missing element or attribute yields an empty string, not null or an exception.
        Assert.Equal("", xh.GetElement("n:BXML/n:RequestHeader/n:Missing", request, nsMgr));
        Assert.Equal("Open", xh.GetElementAttribute("n:BXML/n:RequestHeader/@Status", request, nsMgr));
        Assert.Equal("", xh.GetElementAttribute("n:BXML/n:RequestHeader/@Missing", request, nsMgr));
    }

    [Fact]
    public void GetXmlConfigFile_Loads()
    {
        Assert.Equal("configuration", Web.Host.ConfigFile("Web.config"));
    }

    [Fact]
    public void ValidateXml_PassesAFittingRequestAndRaisesTheSchemaErrors()
    {
        // Validate edits a clone of the cached request, so the bad ID never reaches other tests.
        Web.Host.Validate("42");
        // A non-numeric RequestID breaks request.xsd, and the message must name both the schema
        // file and the offending value.
        ApplicationException e = Assert.Throws<ApplicationException>(() => Web.Host.Validate("forty-two"));
        Assert.Contains("request.xsd", e.Message);
        Assert.Contains("forty-two", e.Message);
    }
}
