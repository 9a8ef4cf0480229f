/*
 * Loads the request value "xml", binds prefix n to its schema namespace for the template's XPath
 * tags, and writes back the "template" value with its tags filled by helper.ParseCommandLine as
 * text/html. Input and output are both traced.
 */
using System.Web;
using System.Xml;

namespace FrontOfficeReqFieldHTMLGenerator
{
    public class Generator : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            // Fill the request value "template" with the fields of the Front Office request in "xml"
            helper hp = new helper();

            XmlDocument xDoc = new XmlDocument();
            // Malformed XML throws XmlException here, before anything is traced or written.
            xDoc.LoadXml(context.Request["xml"]);

            XmlNamespaceManager nsMgr = new XmlNamespaceManager(xDoc.NameTable);
            nsMgr.AddNamespace("n", "http://www.biomni.com/Schemas");

            hp.writeTrace("Request", xDoc.OuterXml);
            string html = hp.ParseCommandLine(xDoc, nsMgr, context.Request["template"]);
            hp.writeTrace("Result", html);

            context.Response.ContentType = "text/html";
            context.Response.Write(html);
        }

        public bool IsReusable
        {
            // False makes ASP.NET create a new handler for each request instead of pooling one.
            get { return false; }
        }
    }
}
