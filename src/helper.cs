using System;
using System.IO;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Web.Caching;
using System.Transactions;
using Biomni.Directa.Sdk.V1;

public class helper
{
    public string NormalisePath(string PathName)
    {
        // Add Trailing Backslash to a Path
        if (!PathName.EndsWith("\\")) PathName += "\\";
        return PathName;
    }

    public string NormaliseURL(string Url)
    {
        // Add Trailing Backslash to a Url Path
        if (!Url.EndsWith("/")) Url += "/";
        return Url;
    }

    // Added this helper function to save time during development
    public SqlParameter CreateParameter<T>(string parameterName, SqlDbType parameterType, T parameterValue, int parameterSize)
    {
        SqlParameter objParameter = new SqlParameter();
        objParameter.ParameterName = parameterName;
        objParameter.SqlDbType = parameterType;
        objParameter.Value = parameterValue;
        // Add support for all strings
        if (parameterType == SqlDbType.VarChar || parameterType == SqlDbType.Char)
        {
            objParameter.Size = parameterSize;
        }
        return objParameter;
    }
    public void writeTrace(String Description, string Message)
    {
        // Tracing is on only when the setting is exactly "true". A missing setting or a different
        // case leaves it off.
        if (ConfigurationManager.AppSettings["TraceLog"] == "true")
        {
            writeToLog("\r\n" +
                     "---------------------------------------------------------------------\r\n" +
                     DateTime.Now.ToLongTimeString() + " " + Description + ":\r\n" +
                     Message + "\r\n" +
                     "---------------------------------------------------------------------\r\n");
        }
    }

    public void writeToLog(string LogText)
    {
        // Write to log file
        string filename = ConfigurationManager.AppSettings["LogPath"] + DateTime.Now.ToString("yyyyMMdd") + ".log";

        string fullfilename = HttpContext.Current.Request.MapPath(filename);

        // Errors are raised as application exceptions
        TextWriter finalFile;

        try
        {
            finalFile = System.IO.File.AppendText(fullfilename);

            finalFile.WriteLine(LogText);
            finalFile.Close();
        }
        catch (Exception e)
        {
            // Any I/O failure is rethrown carrying only the original message text.
            throw new ApplicationException("Error logging :" + e.Message);
        }
    }

    /// <summary>
    /// Cached by physical path with a file dependency, so the entry is dropped when the file
    /// changes. Callers receive the shared cached instance, so any change they make to it is seen
    /// by other requests.
    /// </summary>
    public XmlDocument getXMLDoc(string _file)
    {
        XmlDocument xDoc;
        string cachename = HttpContext.Current.Request.MapPath(_file);

        if (HttpContext.Current.Cache[cachename] == null)
        {
            xDoc = new XmlDocument();

            try
            {
                xDoc.Load(cachename);
            }
            catch (Exception e)
            {

                throw new ApplicationException("Error loading XML document from file " + cachename + ":" + e.Message);
            }

            CacheDependency fileDep = new CacheDependency(cachename);

            HttpContext.Current.Cache.Insert(cachename, xDoc, fileDep);
        }
        else
        {
            xDoc = (XmlDocument)HttpContext.Current.Cache[cachename];
        }
        return xDoc;
    }

    private XslCompiledTransform getXslTransform(string transformName)
    {
        XslCompiledTransform transformer = new XslCompiledTransform();
        XsltSettings settings = new XsltSettings();
        settings.EnableScript = true;
        string transformNameMapped = HttpContext.Current.Request.MapPath(transformName);
        transformer.Load(transformNameMapped, settings, null);
        return transformer;
    }

    public XmlDocument getXslTransformation(string XsltName, XmlNode xNode, XsltArgumentList ArgList)
    {
        // Returns an XML format transformation of the specified Xml and XPath
        // Note that this function will also work with a text transform defined in
        // the XSLT to return a simple pre formatted string. And that the XSLT must be in the public web service.
        // Note that this function will not work with RTF or HTMLENCODED mode. Use TransformXml or TransformBase64

        XmlDocument xmlDoc = new XmlDocument();

        XslCompiledTransform transformer = getXslTransform(XsltName);

        using (XmlWriter xWriter = xmlDoc.CreateNavigator().AppendChild())
        {
            transformer.Transform(xNode, ArgList, xWriter);
        }

        return xmlDoc;

    }

    /// <summary>
    /// Every "[" must have a matching "]" later on. If it does not, IndexOf returns -1 and the
    /// Substring call throws ArgumentOutOfRangeException. Tags cannot contain "]".
    /// </summary>
    public string ParseCommandLine(XmlDocument xDoc, XmlNamespaceManager nsMgr, string xmlTemplate)
    {
        //1. Find [  and ] for the next tag (if any)

        bool gotNextTag = true;
        int index = 0;
        string nextTag = "";
        string newCommand = xmlTemplate;

        if (newCommand.Length > 0)
        {
            string cachedCommand = newCommand;

            while (gotNextTag)
            {
                if (cachedCommand.Substring(index, 1) == "[")
                {
                    // Got a "[" so subtract this
                    index++;

                    // Got a "[" delimiter
                    int closeIndex = cachedCommand.IndexOf("]", index);

                    nextTag = cachedCommand.Substring(index, closeIndex - index);

                    string returnField = ProcessTag(xDoc, nextTag, nsMgr, false);

                    // Replacements go into newCommand while the scan walks the untouched copy, so
                    // text inserted for a tag is never scanned for further tags. For example, "Hi
                    // [NAME]" with NAME = "Ann" gives "Hi Ann". Replace changes every occurrence
                    // of the tag at once.
                    newCommand = newCommand.Replace("[" + nextTag + "]", HttpUtility.HtmlEncode(returnField));
                }
                else
                {
                    index++;
                }
                if (index >= cachedCommand.Length)
                {
                    // We have searched all the text and found no more tags
                    gotNextTag = false;
                }
            }
        }
        return newCommand;
    }

    // This function has 2 tasks - depending on if the tag is MC or SC
    // 1 - For SC, the function returns the text associated with the tag is used in the XSLT's match (or passed to the LoadXml)
    // 2 - For MC, the function should return the actual tag that should be be used in the xsl:template match

    public string ProcessTag(XmlDocument xmlDoc, string fieldCode, XmlNamespaceManager nsmgr, bool mc)
    {
        XmlHelper xh = new XmlHelper();
        string fieldValue = "";

        if (fieldCode.ToUpper().StartsWith("N:BXML"))
        {
            // Simply pass out the full xpath constructed in the tag
            fieldValue = xh.GetElement(fieldCode.Replace("[", "").Replace("]", ""), xmlDoc, nsmgr);
            
        }
        else
        {
            XmlNodeList RH_List = xmlDoc.GetElementsByTagName("RequestHeader");

            foreach (XmlNode xNode_RH in RH_List)
            {
                XmlNodeList UDFList = xNode_RH.SelectNodes("n:UserFields/n:UserField", nsmgr);
                if (UDFList.Count > 0)
                {

                    foreach (XmlNode node in UDFList)
                    {
                        // The form "CODE\Element" selects the UserField by CODE, parses its value
                        // as XML and returns the text of Element. For example, "ADDR\City" gives
                        // the City text stored inside ADDR. Segments after the second are ignored.
                        if (fieldCode.Contains("\\"))
                        {
                            string[] nestedTemplate = fieldCode.Split('\\');
                            nestedTemplate[0] = nestedTemplate[0].Replace("[", "");
                            nestedTemplate[1] = nestedTemplate[1].Replace("]", "");

                            if (node.SelectSingleNode("n:FieldCode", nsmgr).InnerText.ToUpper() == nestedTemplate[0].ToUpper())
                            {
                                if (mc)
                                {
                                    fieldValue = getUDFFromXml(nestedTemplate[0], node.SelectSingleNode("n:FieldValue", nsmgr).InnerText, nestedTemplate[1]);
                                }
                                else
                                {
                                    fieldValue = getUDFFromXml(nestedTemplate[0], node.SelectSingleNode("n:SingleValueType/n:Value", nsmgr).InnerText, nestedTemplate[1]);
                                }
                            }
                        }
                        else
                        {
                            if (node.SelectSingleNode("n:FieldCode", nsmgr).InnerText.ToUpper() ==
                                fieldCode.Replace("[", "").Replace("]", "").ToUpper())
                            {
                                if (mc)
                                {
                                    fieldValue = node.SelectSingleNode("n:FieldValue", nsmgr).InnerText;
                                }
                                else
                                {
                                    fieldValue = node.SelectSingleNode("n:SingleValueType/n:Value", nsmgr).InnerText;
                                }
                            }
                        }
                    }
                }
            }
        }

        return fieldValue;
    }

    /// <summary>
    /// The UDF value must be well-formed XML, or LoadXml throws. External resources are not
    /// resolved.
    /// </summary>
    private string getUDFFromXml(string UDFCode, string udfXml, string element)
    {
        string uTxt = "";
        XmlDocument udfDoc = new XmlDocument();
        udfDoc.XmlResolver = null;
        udfDoc.LoadXml(udfXml);
        XmlNodeList nodeList = udfDoc.GetElementsByTagName(element);
        foreach (XmlNode n in nodeList)
        {
            uTxt = n.InnerText;
        }
        return uTxt; //{value of the node}
    }

}
