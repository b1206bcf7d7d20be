/*
 * Unit tests for three helper classes. The HTML-to-XAML tests check which tags become Bold, Italic
 * or LineBreak and which are dropped. The key-converter tests check display names and conversion
 * between WPF Key and WinForms Keys. The URL tests start a one-request HttpListener on a free
 * loopback port. The helper under test calls that server, and the test then checks the title
 * decoding, the favicon path and the fallbacks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using WindowFit.Helpers;
using Xunit;
using Keys = System.Windows.Forms.Keys;

namespace WindowFit.Tests
{
    public class HtmlToXamlConverterTests
    {
        /// <summary>
        /// Parses the converter output as XML and returns the Paragraph directly under the root,
        /// looked up in the root's own namespace.
        /// </summary>
        static XElement Paragraph(string html)
        {
            var doc = XDocument.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(html, true));
            return doc.Root.Element(doc.Root.Name.Namespace + "Paragraph");
        }

        [Fact]
        public void ListedTagsMapToBoldItalicAndLineBreak()
        {
            var p = Paragraph("<b>굵게</b><br>다음 <strong>강조</strong><br/><i>기울임</i><em>!</em>");
            var ns = p.Name.Namespace;

            // Both b and strong are expected to become Bold, in source order.
            Assert.Equal(new[] { "굵게", "강조" }, p.Elements(ns + "Bold").Select(e => e.Value));
            Assert.Equal(new[] { "기울임", "!" }, p.Elements(ns + "Italic").Select(e => e.Value));
            // The HTML-style br and the self-closed br/ must each give one LineBreak.
            Assert.Equal(2, p.Elements(ns + "LineBreak").Count());
        }

        [Fact]
        public void OtherTagsAreDroppedAndTextStaysEscaped()
        {
            // The anchor and span tags should be removed while their text survives, and the raw
            // ampersand and lone less-than sign should come through as literal text.
            var p = Paragraph("<a href=\"x\">Tom & Jerry</a> < 3 <span>끝</span>");

            Assert.False(p.HasElements);
            Assert.Equal("Tom & Jerry < 3 끝", p.Value.Trim());
        }
    }

    public class KKeyConverterTests
    {
        [Theory]
        [InlineData(Key.D7, "7")]
        [InlineData(Key.NumPad4, "Num 4")]
        [InlineData(Key.OemPlus, "=")]
        [InlineData(Key.Next, "PageDown")]
        [InlineData(Key.F10, "F10")]
        public void FriendlyKeyNames(Key key, string expected)
        {
            Assert.Equal(expected, KKeyConverter.ToFriendlyKeyName(key));
        }

        [Fact]
        public void KeysConvertBothWaysAndUnmappedGivesZero()
        {
            Assert.Equal(Keys.F10, KKeyConverter.KeyToKeys(Key.F10));
            Assert.Equal(Key.F10, KKeyConverter.KeysToKey(Keys.F10));
            // Apps has no mapping in either direction, so both conversions are expected to return
            // zero.
            Assert.Equal((Keys)0, KKeyConverter.KeyToKeys(Key.Apps));
            Assert.Equal((Key)0, KKeyConverter.KeysToKey(Keys.Apps));
        }
    }

    public class UrlHelperTests
    {
        /// <summary>
        /// Binding to port 0 lets the OS choose a free port; the listener is stopped at once so the
        /// port number can be reused by the caller.
        /// </summary>
        static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // 127.0.0.1에서 한 번의 요청에 답하는 서버
        static async Task<T> WithServer<T>(Func<HttpListenerContext, byte[]> respond, Func<string, Task<T>> call)
        {
            string root = $"http://127.0.0.1:{FreePort()}/";
            using var listener = new HttpListener();
            listener.Prefixes.Add(root);
            listener.Start();
            // Serves exactly one request; a second request from the helper would never be
            // answered.
            var serve = Task.Run(async () =>
            {
                var context = await listener.GetContextAsync();
                byte[] body = respond(context);
                // A null body means the response is closed with only its status, as the 404 test
                // needs.
                if (body != null)
                    context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            T result = await call(root + "page/index.html");
            // Waits up to three seconds for the serving task before the using block disposes the
            // listener.
            await Task.WhenAny(serve, Task.Delay(3000));
            return result;
        }

        [Fact]
        public async Task PageTitleIsTrimmedAndDecodedWithTheMetaCharset()
        {
            var euckr = Encoding.GetEncoding("euc-kr");
            string title = await WithServer(
                _ => euckr.GetBytes("<html><head><meta charset=\"euc-kr\"><title>\n  윈도우 핏 홈  \n</title></head></html>"),
                UrlHelper.GetPageTitleAsync);

            // The title bytes are EUC-KR and padded with newlines and spaces, so passing needs
            // both the meta charset and trimming.
            Assert.Equal("윈도우 핏 홈", title);
        }

        [Fact]
        public async Task PageTitleIsTheUrlWhenNothingAnswers()
        {
            // A fresh free port with no listener, so the request fails and the URL itself is
            // expected back.
            string url = $"http://127.0.0.1:{FreePort()}/";

            Assert.Equal(url, await UrlHelper.GetPageTitleAsync(url));
        }

        [Fact]
        public async Task FaviconComesFromTheSiteRoot()
        {
            string asked = null;
            var icon = await WithServer(context =>
            {
                // The helper is given page/index.html, so recording the path shows it asks the
                // site root for /favicon.ico instead.
                asked = context.Request.Url.AbsolutePath;
                using var png = new MemoryStream();
                // A distinctive 5x3 PNG proves the returned image is the decoded response body.
                using (var bitmap = new Bitmap(5, 3))
                    bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }, UrlHelper.GetFaviconAsync);

            Assert.Equal("/favicon.ico", asked);
            Assert.Equal(new Size(5, 3), icon.Size);
        }

        [Fact]
        public async Task MissingFaviconGivesNull()
        {
            var icon = await WithServer(context =>
            {
                context.Response.StatusCode = 404;
                return null;
            }, UrlHelper.GetFaviconAsync);

            Assert.Null(icon);
        }
    }
}
