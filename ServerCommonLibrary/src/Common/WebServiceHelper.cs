/*
 * Makes two requests through one WebClient: a GET of url + "?WSDL", then a POST of the SOAP
 * envelope to url. Only the first xs:schema in the WSDL is searched, so the method's element must
 * be declared there; First throws InvalidOperationException when no element there has the method's
 * name.
 */
using System;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml.Linq;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Calls one method of an ASP.NET (.asmx) web service by name: the parameter names come from
    /// the service's WSDL, the arguments go in order in a SOAP 1.1 request, and the text of the
    /// method's result element comes back.
    /// </summary>
    public static class WebServiceHelper
    {
        public static object InvokeWebService(string url, string methodname, params object[] args)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                XDocument wsdl = XDocument.Parse(client.DownloadString(url + "?WSDL"));
                XNamespace xs = "http://www.w3.org/2001/XMLSchema";
                XElement schema = wsdl.Descendants(xs + "schema").First();
                string serviceNamespace = (string)schema.Attribute("targetNamespace");
                string[] names = schema.Elements(xs + "element")
                    .First(e => (string)e.Attribute("name") == methodname)
                    .Descendants(xs + "element").Select(e => (string)e.Attribute("name")).ToArray();

                StringBuilder body = new StringBuilder();
                // Arguments are matched to names by position and the shorter list wins: with 3
                // parameter names and 2 args, only two child elements are written.
                for (int i = 0; i < names.Length && i < args.Length; i++)
                    body.AppendFormat("<{0}>{1}</{0}>", names[i], SecurityElement.Escape(Convert.ToString(args[i])));
                string envelope = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><{0} xmlns=\"{1}\">{2}</{0}></soap:Body></soap:Envelope>",
                    methodname, serviceNamespace, body);

                client.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                client.Headers["SOAPAction"] = "\"" + serviceNamespace.TrimEnd('/') + "/" + methodname + "\"";
                XDocument answer = XDocument.Parse(client.UploadString(url, envelope));
                XElement result = answer.Descendants(XName.Get(methodname + "Result", serviceNamespace)).FirstOrDefault();
                // A response without a methodname + "Result" element in the service namespace,
                // such as a void method's, gives null.
                return result == null ? null : result.Value;
            }
        }
    }
}
