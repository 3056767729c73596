using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using mshtml;
using Rendazo.Windows.Controls;
using Rendazo.Zalbenix.DHtml;
using Xunit;

namespace Zalbenix.Controls.Tests
{
    public class BrowserTests
    {
        internal static void PumpUntil(Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        [Fact]
        public void NavigatedPageIsDrivenByDHtmlUtilsAndPostsItsForm()
        {
            HttpListener portal = new HttpListener();
            int port = 18000 + new Random().Next(2000);
            string prefix = "http://127.0.0.1:" + port + "/";
            portal.Prefixes.Add(prefix);
            portal.Start();
            string posted = null;
            portal.BeginGetContext(ar =>
            {
                HttpListenerContext ctx = portal.EndGetContext(ar);
                posted = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                byte[] answer = Encoding.UTF8.GetBytes("<html><body><p id='done'>ok</p></body></html>");
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }, null);

            string page = Path.Combine(Path.GetTempPath(), "zc-page-" + Guid.NewGuid().ToString("N") + ".html");
            File.WriteAllText(page, "<html><body><form name='main' method='post' action='" + prefix + "cms.aspx'>" +
                "<input type='hidden' name='serial' id='serial' value='A1'/>" +
                "<select id='kind' name='kind'><option>Einzel</option><option>Netz</option></select>" +
                "<input type='submit' name='send' value='Senden'/></form><div id='status'></div></body></html>");
            try
            {
                using (Form form = new Form())
                using (CyleVel browser = new CyleVel())
                {
                    List<string> events = new List<string>();
                    browser.BeforeNavigate += (s, e) => events.Add("before " + e.Url.Scheme);
                    browser.NavigateComplete2 += (s, e) => events.Add("complete2 " + e.Url.Scheme);
                    browser.DocumentComplete += (s, e) => events.Add("document " + e.Url.Scheme);
                    form.Controls.Add(browser);
                    form.Show();
                    browser.NavigateEx(page, CyleVel.NavigateOptions.NoHistory);
                    PumpUntil(() => events.Contains("document file"));
                    Assert.Equal(new[] { "before file", "complete2 file", "document file" }, events);

                    HTMLDocument doc = (HTMLDocument)browser.Webbrowser.Document;
                    Assert.Equal("A1", DHtmlUtils.GetHiddenFields(doc, "main", false)["serial"]);
                    DHtmlUtils.SetElementValue(doc, "serial", "value", "B2");
                    DHtmlUtils.SetSelectValue(doc, "kind", "netz");
                    Assert.True(DHtmlUtils.AddHiddenElement(doc, "main", "job", "job", "Activation"));
                    DHtmlUtils.SetText(doc, "Bitte warten", "status", "color: red", false);
                    Assert.Equal("Bitte warten", DHtmlUtils.GetElementById(doc, "status").innerText);

                    Assert.True(DHtmlUtils.Submit(doc, "main"));
                    PumpUntil(() => events.Contains("document http"));
                    Assert.Equal("serial=B2&kind=Netz&job=Activation", posted);
                    Assert.Equal("ok", ((DispHTMLDocument)browser.Webbrowser.Document).getElementById("done").innerText);
                }
            }
            finally
            {
                portal.Close();
                File.Delete(page);
            }
        }

        [Fact]
        public void UnnamedFormsAndFieldsDoNotStopTheNamedForm()
        {
            string missing = Path.Combine(Path.GetTempPath(), "zc-missing-" + Guid.NewGuid().ToString("N") + ".html");
            using (Form form = new Form())
            using (CyleVel browser = new CyleVel())
            {
                string navigated = null;
                browser.BeforeNavigate += (s, e) => navigated = e.Url.LocalPath;
                form.Controls.Add(browser);
                form.Show();
                browser.Navigate("about:blank");
                PumpUntil(() => navigated != null);
                Assert.True(browser.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes("<html><body><form><input type='text'/><input type='hidden' name='job' value='unset'/></form>" +
                    "<form name='main' method='post' action='" + new Uri(missing).AbsoluteUri + "'><input type='button' value='Drucken'/></form></body></html>"))));
                HTMLDocument doc = (HTMLDocument)browser.Webbrowser.Document;

                Assert.True(DHtmlUtils.AddHiddenElement(doc, "main", "job", "job", "Activation"));
                // the hidden fields of all forms, as the program logs them before a post: one entry per name
                Assert.Equal("Activation", DHtmlUtils.GetHiddenFields(doc, "", false)["job"]);
                Assert.True(DHtmlUtils.Submit(doc, "main"));
                PumpUntil(() => navigated == missing);
            }
        }

        [Fact]
        public void HtmlFromStreamReplacesThePageAndCompletes()
        {
            using (Form form = new Form())
            using (CyleVel browser = new CyleVel())
            {
                int completed = 0;
                browser.DocumentComplete += (s, e) => completed++;
                form.Controls.Add(browser);
                form.Show();
                browser.Navigate("about:blank");
                PumpUntil(() => completed == 1);
                Assert.True(browser.LoadFromStream(new MemoryStream(Encoding.UTF8.GetBytes("<html><body><b id='w'>Bitte warten...</b></body></html>"))));
                IHTMLDocument2 doc = (IHTMLDocument2)browser.Webbrowser.Document;
                Assert.Equal("complete", doc.readyState);
                Assert.Equal("Bitte warten...", ((DispHTMLDocument)doc).getElementById("w").innerText);
                PumpUntil(() => completed == 2);
            }
        }

        [Fact]
        public void MissingPageRaisesNavigateError()
        {
            using (Form form = new Form())
            using (CyleVel browser = new CyleVel())
            {
                int status = 0;
                browser.NavigateError += (s, e) => status = e.StatusCode;
                form.Controls.Add(browser);
                form.Show();
                browser.Navigate(Path.Combine(Path.GetTempPath(), "zc-missing-" + Guid.NewGuid().ToString("N") + ".html"));
                PumpUntil(() => status != 0);
                Assert.Equal(unchecked((int)0x800C0005), status);
            }
        }
    
        [Fact]
        public void HostUiHandlerBlocksKeysAndOffersTheContextMenu()
        {
            using (Form form = new Form())
            using (CyleVel browser = new CyleVel())
            {
                form.Controls.Add(browser);
                form.Show();
                ComInterfaces.IDocHostUIHandler host = browser;
                Guid group = Guid.Empty;
                ComClasses.tagMSG f5 = new ComClasses.tagMSG { message = 0x100, wParam = (IntPtr)0x74, lParam = (IntPtr)0x003F0001 };
                Assert.Equal(HRESULT.S_OK, host.TranslateAccelerator(ref f5, ref group, 0));
                browser.AllowRefresh = true;
                Assert.Equal(HRESULT.S_FALSE, host.TranslateAccelerator(ref f5, ref group, 0));

                uint menu = 99;
                ComClasses.tagPOINT pt = new ComClasses.tagPOINT { x = 5, y = 7 };
                Assert.Equal(HRESULT.S_FALSE, host.ShowContextMenu(4, ref pt, null, null));
                browser.DisplayContextMenu += (s, e) => { menu = e.dwID; e.handled = true; e.x = 1; };
                Assert.Equal(HRESULT.S_OK, host.ShowContextMenu(0, ref pt, null, null));
                Assert.Equal(0u, menu);
                Assert.Equal(1, pt.x);

                browser.LockBrowserUpdate(true);
                browser.LockBrowserUpdate(false);
                browser.RefreshBrowser();
            }
        }
    }
}
