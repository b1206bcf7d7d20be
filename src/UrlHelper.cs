/*
 * Fetches a web page's title and a site's favicon over HTTP. Each method returns a fallback
 * instead of throwing: the original URL for the title, null for the icon. Each call creates and
 * disposes its own HttpClient.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace WindowFit
{
    internal class UrlHelper
    {
        public static async Task<string> GetPageTitleAsync(string url)
        {
            try
            {
                var uri = new Uri(url);
                // ServicePointManager.SecurityProtocol is a process-wide setting, so this changes
                // it for more than this one request.
                if (uri.Scheme.Equals("https", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
                    }
                    catch
                    {
                        // 구형 .NET Framework라면 Tls13 미지원일 수 있음
                        ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    }
                }

                using var client = new System.Net.Http.HttpClient();

                client.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (Windows NT 10.0; Win64; x64)");

                // 인코딩 자동 감지
                byte[] rawBytes = await client.GetByteArrayAsync(url);
                Encoding enc = Encoding.UTF8;

                // meta charset 기반 추정
                string raw = Encoding.UTF8.GetString(rawBytes);
                var match = System.Text.RegularExpressions.Regex.Match(
                    raw, "<meta.*?charset=['\"]?([a-zA-Z0-9\\-_]+)['\"]?",
                    System.Text.RegularExpressions.RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    string charset = match.Groups[1].Value.ToLower();
                    try
                    {
                        enc = Encoding.GetEncoding(charset);
                    }
                    catch { }
                }

                string html = enc.GetString(rawBytes);

                // Singleline lets the lazy match span line breaks inside the title, and only the
                // first title element is used.
                var regex = new Regex(@"<title[^>]*>(.*?)</title>",
                                      RegexOptions.IgnoreCase | RegexOptions.Singleline);
                var result = regex.Match(html);
                if (result.Success)
                    return result.Groups[1].Value.Trim();
            }
            catch (Exception)
            {
            }

            // 실패 시 원본 URL 반환
            return url;
        }

        /// <summary>
        /// Requests only /favicon.ico on the URL's scheme and authority, so a path such as /a/b is
        /// dropped while any port is kept. The caller owns the returned Image and is responsible
        /// for disposing it.
        /// </summary>
        public static async Task<Image> GetFaviconAsync(string url)
        {
            try
            {
                var uri = new Uri(url);
                string faviconUrl = uri.Scheme + "://" + uri.Authority + "/favicon.ico";

                using var client = new System.Net.Http.HttpClient();
                byte[] data = await client.GetByteArrayAsync(faviconUrl);

                // GDI+는 이미지가 살아 있는 동안 스트림을 읽으므로 닫지 않는다
                var ms = new MemoryStream(data);

                return Image.FromStream(ms);
            }
            catch
            {
                return null;
            }
        }
    }
}
