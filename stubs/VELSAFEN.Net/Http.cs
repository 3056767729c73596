// Stand-in for VELSAFEN.Net's HTTP transport (outside banking library, not on NuGet): thin wrappers
// over System.Net.HttpWebRequest/HttpWebResponse, the transport item through which the library
// learns a page's PIN/TAN fields, and the library's text helpers (Tools).
using System;
using System.IO;
using System.Net;
using System.Text;

namespace VELSAFEN.Net
{
    public partial class BACHttpWebRequest
    {
        private readonly HttpWebRequest request;

        public BACHttpWebRequest(Uri uri)
        {
            request = (HttpWebRequest)WebRequest.Create(uri);
        }

        public HttpWebRequest Request { get { return request; } }
        public WebHeaderCollection Headers { get { return request.Headers; } }
        public CookieContainer CookieContainer { get { return request.CookieContainer; } set { request.CookieContainer = value; } }
        public long ContentLength { get { return request.ContentLength; } set { request.ContentLength = value; } }
        public string ContentType { get { return request.ContentType; } set { request.ContentType = value; } }
        public string Method { get { return request.Method; } set { request.Method = value; } }
        public int Timeout { get { return request.Timeout; } set { request.Timeout = value; } }
        public Stream GetRequestStream() { return request.GetRequestStream(); }

        /// <summary>Whether the caller follows a redirect answer itself after this request.</summary>
        public bool GetAutoRedirect() { return true; }

        public BACHttpWebResponse GetResponse()
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                response = ex.Response as HttpWebResponse;
                if (response == null)
                    throw;
            }
            return new BACHttpWebResponse(response);
        }
    }

    /// <summary>The answer to a request; the body is read once and can be read again.</summary>
    public partial class BACHttpWebResponse
    {
        private readonly byte[] body;

        public BACHttpWebResponse(HttpWebResponse response)
        {
            StatusCode = response.StatusCode;
            ContentType = response.ContentType ?? "";
            CharacterSet = string.IsNullOrEmpty(response.CharacterSet) ? "utf-8" : response.CharacterSet;
            ResponseUri = response.ResponseUri;
            Headers = response.Headers;
            using (Stream s = response.GetResponseStream())
            using (MemoryStream m = new MemoryStream())
            {
                s.CopyTo(m);
                body = m.ToArray();
            }
            response.Close();
        }

        public HttpStatusCode StatusCode { get; private set; }
        public string ContentType { get; private set; }
        public string CharacterSet { get; private set; }
        public Uri ResponseUri { get; private set; }
        public WebHeaderCollection Headers { get; private set; }
        public Stream GetResponseStream() { return new MemoryStream(body, false); }
    }

    /// <summary>
    /// The library's transport for a dialog: the scrapers report the form fields that take the
    /// PIN and TAN, so the library can fill them.
    /// </summary>
    public partial class BACTransportItem
    {
        public BACTransportItem()
        {
            FormFields = new System.Collections.Generic.List<string[]>();
        }

        /// <summary>Fields as { kind, name, label, value, minLength, maxLength }.</summary>
        public System.Collections.Generic.List<string[]> FormFields { get; private set; }

        public void UpdateFormField(string kind, string name)
        {
            string[] field = FormFields.Find(f => f[0] == kind);
            if (field == null)
                FormFields.Add(new[] { kind, name, "", "", "0", "0" });
            else
                field[1] = name;
        }

        public void AppendFormField(string kind, string name, string label, string value, int minLength, int maxLength)
        {
            FormFields.Add(new[] { kind, name, label, value, minLength.ToString(), maxLength.ToString() });
        }
    }

    public static partial class Tools
    {
        public static Encoding LogFileEncoding = Encoding.UTF8;

        /// <summary>Prepares the process for HTTPS requests to bank sites.</summary>
        public static void PrepareHttpRequest()
        {
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
            ServicePointManager.Expect100Continue = false;
        }

        /// <summary>The FinTS character set (ISO 8859-1): characters outside it become '?';
        /// with escape the syntax characters + : ' ? are escaped with '?'.</summary>
        public static string ConvertStringToHBCI(string text, bool escape)
        {
            if (text == null)
                return null;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                char d = c > 255 ? '?' : c;
                if (escape && (d == '+' || d == ':' || d == '\'' || d == '?') && c <= 255)
                    sb.Append('?');
                sb.Append(d);
            }
            return sb.ToString();
        }

        /// <summary>DTA text (upper case, umlauts as in DTAUS) back to readable text.</summary>
        public static string ConvertDTAToString(string text)
        {
            return text == null ? null : text.Replace('[', 'Ä').Replace('\\', 'Ö').Replace(']', 'Ü').Replace('~', 'ß');
        }

        /// <summary>Text to the DTA character set: upper case, umlauts as [ \ ] ~, others as space.</summary>
        public static string ConvertANSI2DTA(string text)
        {
            if (text == null)
                return null;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text.ToUpperInvariant())
            {
                switch (c)
                {
                    case 'Ä': sb.Append('['); break;
                    case 'Ö': sb.Append('\\'); break;
                    case 'Ü': sb.Append(']'); break;
                    case 'ß': sb.Append('~'); break;
                    default:
                        sb.Append((c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || " .,&-/+*$%".IndexOf(c) >= 0 ? c : ' ');
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
