using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Security;

namespace WindowFit.Helpers
{
    public static class HtmlToXamlConverter
    {
        /// <summary>
        /// Escaping runs first, so text such as "a &amp; b" or "x &lt; y" becomes entities. Only
        /// tag-shaped sequences starting with a letter or "/" are restored. For example,
        /// "&lt;b&gt;A&amp;B&lt;/b&gt;" yields "&lt;Bold&gt;A&amp;amp;B&lt;/Bold&gt;".
        /// </summary>
        public static String ConvertHtmlToXaml(String htmlString, Boolean asFlowDocument)
        {
            StringBuilder xamlBuilder = new StringBuilder();

            // Tag mapping is exact and case-sensitive, so "<BR>" or "<b class=x>" is not mapped
            // and is removed with the other unknown tags.
            xamlBuilder.AppendLine("<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">");

            // 기본 단락 시작
            xamlBuilder.AppendLine("  <Paragraph>");

            // HTML 특수 문자 이스케이프 처리 및 태그 변환
            String xamlString = SecurityElement.Escape(htmlString);
            // 이스케이프된 태그만 되돌려서 아래 매핑과 제거가 태그에만 적용되도록 함
            xamlString = Regex.Replace(xamlString, "&lt;(/?[a-zA-Z].*?)&gt;", "<$1>");

            // 기본 HTML 태그를 XAML 태그로 매핑
            xamlString = xamlString.Replace("<br>", "<LineBreak />")
                                   .Replace("<br/>", "<LineBreak />")
                                   .Replace("<strong>", "<Bold>")
                                   .Replace("</strong>", "</Bold>")
                                   .Replace("<b>", "<Bold>")
                                   .Replace("</b>", "</Bold>")
                                   .Replace("<em>", "<Italic>")
                                   .Replace("</em>", "</Italic>")
                                   .Replace("<i>", "<Italic>")
                                   .Replace("</i>", "</Italic>");

            // 매핑된 태그 외에 남은 태그 제거
            xamlString = Regex.Replace(xamlString, "<(?!/?(Bold|Italic|LineBreak)\\b).*?>", "");

            // XAML 단락에 추가
            xamlBuilder.AppendLine("    " + xamlString);

            // 단락 닫기
            xamlBuilder.AppendLine("  </Paragraph>");

            xamlBuilder.AppendLine("</FlowDocument>");

            return xamlBuilder.ToString();
        }
    }
}
