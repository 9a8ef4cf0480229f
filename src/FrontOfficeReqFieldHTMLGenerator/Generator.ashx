<%@ WebHandler Language="C#" Class="FrontOfficeReqFieldHTMLGenerator.Generator" %>
