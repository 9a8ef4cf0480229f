/*
 * Loads XML and XSLT files from paths mapped against the current web request, checks XML against a
 * schema and reads values out of it by XPath. GetElement and GetElementAttribute turn any failure
 * into an empty string, and getHeaderUDF uses GetElement to fill asset lines. getHeaderUDF
 * searches the user fields of every RequestHeader for a field code and builds an HTML-encoded
 * display string whose shape depends on the field's last child element. Every method that maps a
 * path needs HttpContext.Current to be set.
 */
using System;
using System.IO;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Transactions;
using Biomni.Directa.Sdk.V1;


public class XmlHelper
{
    public XmlDocument GetXmlConfigFile(string fileName)
    {
        XmlDocument xmlDoc = new XmlDocument();
        // The file name is mapped relative to the current request. Load throws if the file is
        // missing or is not well-formed XML.
        xmlDoc.Load(HttpContext.Current.Request.MapPath(fileName));
        return xmlDoc;
    }

    public void ValidateXml(string xsdSchemaFile, XmlNode xmlNode)
    {
        string validationError = "";

        string schemaFile = HttpContext.Current.Request.MapPath(xsdSchemaFile);

        XmlReaderSettings settings = new XmlReaderSettings();

        settings.Schemas.Add("http://www.biomni.com/Schemas", schemaFile);
        settings.ValidationType = ValidationType.Schema;
        // The handler collects every validation message, each followed by ";", instead of stopping
        // at the first one, so all errors are reported together.
        settings.ValidationEventHandler += ((sender, args) =>
        {
            validationError += args.Message + ";";
        });

        StringReader stream = new StringReader(xmlNode.OuterXml);
        using (XmlReader reader = XmlReader.Create(stream, settings))
        {
            if (reader != null)
            {
                // Reading the whole node is what runs the validation, so the loop body needs
                // nothing.
                while (reader.Read())
                {
                }
                reader.Close();
            }
        }

        // The exception is raised only after the whole node has been read, and it carries the
        // mapped schema path and all collected messages.
        if (validationError != "")
        {
            throw new ApplicationException("Error validating XML document against schema file " + schemaFile + ":" + validationError);
        }
    }

    public string GetElement(string xPath, XmlNode xmlNode, XmlNamespaceManager nsmgr)
    {
        string result = "";
        try
        {
            // If the XPath matches nothing, SelectSingleNode returns null and reading InnerText
            // throws. The catch turns that, and any invalid XPath, into "".
            result = xmlNode.SelectSingleNode(xPath, nsmgr).InnerText.Trim();
        }
        catch (System.Exception)
        {
            //We do not want unhandled exceptions as the users will not see exceptions. Therefore passback an empty value instead
        }
        return result;
    }

    public string GetElementAttribute(string xPath, System.Xml.XmlNode xmlNode, System.Xml.XmlNamespaceManager nsmgr)
    {
        string result = "";
        try
        {
            // Value is null for element nodes, so Trim throws and the result is "". The XPath must
            // therefore select an attribute or text node, such as "@id".
            result = xmlNode.SelectSingleNode(xPath, nsmgr).Value.Trim();
        }
        catch (System.Exception)
        {
            //We do not want unhandled exceptions as the users will not see exceptions. Therefore passback an empty value instead
        }
        return result;
    }

    private XslCompiledTransform getXslTransform(string transformName)
    {
        XslCompiledTransform transformer = new XslCompiledTransform();
        XsltSettings settings = new XsltSettings();
        // EnableScript lets the stylesheet run embedded script blocks. The transform is loaded and
        // compiled again on every call.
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

        // The writer appends the transform output as children of the empty document, and disposing
        // it at the end of the using block completes that output before the document is returned.
        using (XmlWriter xWriter = xmlDoc.CreateNavigator().AppendChild())
        {
            transformer.Transform(xNode, ArgList, xWriter);
        }

        return xmlDoc;

    }

    /// <summary>
    /// Both outputs start empty and stay empty if no field code matches. Matching is done across
    /// all headers and fields, so later matches overwrite fieldName, while the User, Address and
    /// Assets branches append to fieldValue with each match.
    /// </summary>
    public void getHeaderUDF(XmlDocument xmlDoc, string fieldCode, System.Xml.XmlNamespaceManager nsmgr, bool mc, out string fieldValue, out string fieldName)
    {
        fieldName = "";
        fieldValue = "";

        XmlNodeList RH_List = xmlDoc.GetElementsByTagName("RequestHeader");

        foreach (XmlNode xNode_RH in RH_List)
        {
            XmlNodeList UDFList = xNode_RH.SelectNodes("n:UserFields/n:UserField", nsmgr);
            foreach (XmlNode node in UDFList)
            {
                // The comparison ignores case through ToUpper. A UserField without a FieldCode
                // child makes this line throw.
                if (node.SelectSingleNode("n:FieldCode", nsmgr).InnerText.ToUpper() == fieldCode.ToUpper())
                {
                    fieldName = node.SelectSingleNode("n:FieldName", nsmgr).InnerText;

                    if (mc == false)
                    {
                        //For compatibility issues we will not use a xsl core function here to uppercase field value
                        //There are two records: FieldValue with multicheck or SingleValueType. Only use one. That based on the last. SingleValueType = value
                        int lastIndex = node.ChildNodes.Count - 1;

                        if (node.ChildNodes[lastIndex].Name == "User")
                        {
                            for (int i = 0; i < node.ChildNodes[lastIndex].ChildNodes.Count; i++)
                            {
                                // Each child of User becomes "Name: encoded text<br/>". For
                                // example, an Email child with the text a&b gives "Email:
                                // a&amp;b<br/>".
                                fieldValue += node.ChildNodes[lastIndex].ChildNodes[i].Name + ": " + HttpUtility.HtmlEncode(node.ChildNodes[lastIndex].ChildNodes[i].InnerText) + "<br/>";
                            }
                        }

                        // The non-short-circuit & evaluates both sides. That has no effect here,
                        // because both sides are plain property reads.
                        if (node.ChildNodes[lastIndex].Name == "Assets" & node.ChildNodes[lastIndex].ChildNodes.Count > 0)
                        {
                            XmlNodeList assetList = node.SelectNodes("n:Assets/n:Asset", nsmgr);
                            if (assetList.Count > 0)
                            {
                                foreach (XmlNode asset in assetList)
                                {
                                    // Assets without child nodes are skipped. A missing
                                    // sub-element still gives a line with an empty value, such as
                                    // "Tag: <br/>", because GetElement returns "".
                                    if (asset.HasChildNodes)
                                    {
                                        fieldValue += "RequestAssetID: " + HttpUtility.HtmlEncode(GetElement("n:RequestAssetID", asset, nsmgr)) + "<br/>";
                                        fieldValue += "AssetIdentifier: " + HttpUtility.HtmlEncode(GetElement("n:AssetIdentifier", asset, nsmgr)) + "<br/>";
                                        fieldValue += "Tag: " + HttpUtility.HtmlEncode(GetElement("n:Tag", asset, nsmgr)) + "<br/>";
                                        fieldValue += "Type: " + HttpUtility.HtmlEncode(GetElement("n:Type", asset, nsmgr)) + "<br/>";
                                        fieldValue += "Name: " + HttpUtility.HtmlEncode(GetElement("n:Name", asset, nsmgr)) + "<br/>";
                                        fieldValue += "Owner: " + HttpUtility.HtmlEncode(GetElement("n:Owner", asset, nsmgr)) + "<br/>";
                                        fieldValue += "SerialNumber: " + HttpUtility.HtmlEncode(GetElement("n:SerialNumber", asset, nsmgr)) + "<br/>";
                                        fieldValue += "ModelNumber: " + HttpUtility.HtmlEncode(GetElement("n:ModelNumber", asset, nsmgr)) + "<br/>";
                                        fieldValue += "Url: " + HttpUtility.HtmlEncode(GetElement("n:Url", asset, nsmgr)) + "<br/>";
                                    }
                                }
                            }

                        }
                        if (node.ChildNodes[lastIndex].Name == "Address")
                        {
                            for (int i = 0; i < node.ChildNodes[lastIndex].ChildNodes.Count; i++)
                            {
                                fieldValue += node.ChildNodes[lastIndex].ChildNodes[i].Name + ": " + HttpUtility.HtmlEncode(node.ChildNodes[lastIndex].ChildNodes[i].InnerText) + "<br/>";
                            }
                        }
                        if (node.ChildNodes[lastIndex].Name == "SingleValueType")
                        {
                            // This branch assigns fieldValue instead of appending, so only this
                            // one encoded value is kept.
                            fieldValue = HttpUtility.HtmlEncode(node.SelectSingleNode("n:SingleValueType/n:Value", nsmgr).InnerText);
                        }
                    }
                    else
                    {
                        //For MultiCheck only object available. forms we choose.
                        fieldValue = HttpUtility.HtmlEncode(node.SelectSingleNode("n:FieldValue", nsmgr).InnerText);
                    }

                }
            }

        }
    }

    /// <summary>
    /// Parses udfXml with the XmlResolver set to null, so no external resources are resolved.
    /// Returns the inner text of the last element with the given tag name, or "" if there is none.
    /// Malformed XML makes LoadXml throw.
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
        return uTxt;
    }
}
