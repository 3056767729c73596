// Stand-in for the HtmlAgilityPack fork's HtmlWeb that the scrapers were written against (static
// Timeout, PreRequest/PreRequestWithTrace/PostResponse handlers over VELSAFEN.Net's
// BACHttpWebRequest/BACHttpWebResponse, RedirectUrl, the transport item m_aTransport). The DOM
// (HtmlDocument, HtmlNode) is NuGet's HtmlAgilityPack. This file is compiled as source into the
// projects that use it, so this HtmlWeb takes the place of NuGet's (CS0436).
using System;
using System.IO;
using System.Net;
using System.Text;
using VELSAFEN.Net;

namespace HtmlAgilityPack
{
    public partial class HtmlWeb
    {
        public delegate bool PreRequestHandler(BACHttpWebRequest request);
        public delegate bool PreRequestHandlerWithTrace(BACHttpWebRequest request, StringBuilder traceBuffer);
        public delegate void PostResponseHandler(BACHttpWebRequest request, BACHttpWebResponse response, StringBuilder traceBuffer);

        /// <summary>Request timeout in milliseconds, for every HtmlWeb of the process.</summary>
        public static int Timeout = 100000;

        public PreRequestHandler PreRequest;
        public PreRequestHandlerWithTrace PreRequestWithTrace;
        public PostResponseHandler PostResponse;

        /// <summary>The library's transport for this dialog (PIN/TAN form fields).</summary>
        protected BACTransportItem m_aTransport;

        public bool UseCookies { get; set; }

        /// <summary>The HTTP status of the last answer.</summary>
        public HttpStatusCode StatusCode { get; protected set; }

        /// <summary>Where the last answer redirected to (it is not followed for a POST); null if it did not.</summary>
        public string RedirectUrl { get; protected set; }

        public HtmlDocument Load(string url)
        {
            return Load(url, "GET", null);
        }

        public HtmlDocument Load(string url, StringBuilder traceBuffer)
        {
            return Load(url, "GET", traceBuffer);
        }

        public HtmlDocument Load(string url, string method)
        {
            return Load(url, method, null);
        }

        /// <summary>
        /// Requests a page: the PreRequest handlers prepare the request (a false answer stops it),
        /// the PostResponse handlers see the answer, and the page is parsed into a document.
        /// </summary>
        public HtmlDocument Load(string url, string method, StringBuilder traceBuffer)
        {
            RedirectUrl = null;
            BACHttpWebRequest request = new BACHttpWebRequest(new Uri(url));
            request.Method = method;
            request.Timeout = Timeout;
            if (traceBuffer != null)
                traceBuffer.Append("\r\n").Append(method).Append(' ').Append(url).Append("\r\n");

            if (PreRequest != null)
                foreach (PreRequestHandler handler in PreRequest.GetInvocationList())
                    if (!handler(request))
                        return null;
            if (PreRequestWithTrace != null)
                foreach (PreRequestHandlerWithTrace handler in PreRequestWithTrace.GetInvocationList())
                    if (!handler(request, traceBuffer))
                        return null;

            request.Request.AllowAutoRedirect = method == "GET" && request.GetAutoRedirect();
            if (method == "POST" && request.ContentLength < 0)
                request.ContentLength = 0;
            BACHttpWebResponse response = request.GetResponse();
            StatusCode = response.StatusCode;
            int status = (int)response.StatusCode;
            string location = response.Headers[HttpResponseHeader.Location];
            if (status >= 300 && status < 400 && !string.IsNullOrEmpty(location))
                RedirectUrl = new Uri(response.ResponseUri, location).AbsoluteUri;
            if (traceBuffer != null)
                traceBuffer.Append(status).Append(' ').Append(response.ResponseUri).Append("\r\n");

            if (PostResponse != null)
                PostResponse(request, response, traceBuffer);

            HtmlDocument doc = new HtmlDocument();
            Encoding encoding;
            try { encoding = Encoding.GetEncoding(response.CharacterSet); }
            catch (ArgumentException) { encoding = Encoding.UTF8; }
            doc.Load(response.GetResponseStream(), encoding);
            return doc;
        }
    }
}
