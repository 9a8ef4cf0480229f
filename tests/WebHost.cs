using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Xml;
using System.Xml.Xsl;
using FrontOfficeReqFieldHTMLGenerator;
using Xunit;

// The tests share one hosted AppDomain and one day's log file: they run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the helpers in an ASP.NET-hosted AppDomain whose root is the tests' web/ folder, so that
// MapPath, Cache and the appSettings of web/Web.config work; results come back as strings
public class WebHost : MarshalByRefObject
{
    private static StringWriter Begin(string query)
    {
        StringWriter output = new StringWriter();
        // The helpers reach MapPath, Cache and the request through HttpContext.Current. Each call
        // therefore sets a fresh context whose response is written into output.
        HttpContext.Current = new HttpContext(new SimpleWorkerRequest("Generator.ashx", query, output));
        return output;
    }

    public string Generate(string query)
    {
        StringWriter output = Begin(query);
        new Generator().ProcessRequest(HttpContext.Current);
        // The response is buffered, so without Flush output would still be empty here.
        HttpContext.Current.Response.Flush();
        return output.ToString();
    }

    public string Transform(string xsltName)
    {
        Begin("");
        helper hp = new helper();
        XmlDocument request = hp.getXMLDoc("request.xml");
        XsltArgumentList args = new XsltArgumentList();
        args.AddParam("title", "", "Request 42");
        return hp.getXslTransformation(xsltName, request, args).OuterXml + "|" +
               new XmlHelper().getXslTransformation(xsltName, request, args).OuterXml;
    }

    public string LoadTwice(string fileName)
    {
        Begin("");
        helper hp = new helper();
        XmlDocument first = hp.getXMLDoc(fileName);
        // True only when getXMLDoc hands back its cached document instead of loading again.
        return ReferenceEquals(first, hp.getXMLDoc(fileName)) + " " + first.DocumentElement.Name;
    }

    public string ConfigFile(string fileName)
    {
        Begin("");
        return new XmlHelper().GetXmlConfigFile(fileName).DocumentElement.Name;
    }

    public void Trace(string description, string message)
    {
        Begin("");
        new helper().writeTrace(description, message);
    }

    public void Validate(string requestId)
    {
        Begin("");
        // Clone before editing, because getXMLDoc returns a cached instance. Changing it would
        // alter request.xml for every later call in this AppDomain.
        XmlDocument request = (XmlDocument)new helper().getXMLDoc("request.xml").CloneNode(true);
        request.GetElementsByTagName("RequestID")[0].InnerText = requestId;
        new XmlHelper().ValidateXml("request.xsd", request);
    }
}

public static class Web
{
    // xunit shadow-copies the assembly: its CodeBase is where web/ was copied
    public static readonly string Root = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Web).Assembly.CodeBase).LocalPath), "web");
    /// <summary>
    /// Created once, so every test runs in this one AppDomain and shares its cache. Calls cross
    /// into it through the MarshalByRefObject proxy.
    /// </summary>
    public static readonly WebHost Host = (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", Root);

    public static XmlDocument Request(out XmlNamespaceManager nsMgr)
    {
        XmlDocument request = new XmlDocument();
        request.Load(Path.Combine(Root, "request.xml"));
        nsMgr = new XmlNamespaceManager(request.NameTable);
        nsMgr.AddNamespace("n", "http://www.biomni.com/Schemas");
        return request;
    }
}
