// Stand-in for the portal API's report writer: lays text lines out on A4 pages of a plain PDF 1.4
// file. It uses the standard Helvetica fonts (nothing embedded) with WinAnsi text, so characters
// outside Latin-1 print as '?' (dashes and curly quotes as their plain forms); long lines wrap at
// word boundaries.
using System.Globalization;
using System.Text;

namespace BrisaRix.Portal.Stubs.Api;

public static class PdfWriter
{
    private const int PageHeight = 842, Margin = 56, BodySize = 10, HeadingSize = 14, WrapAt = 95;

    public static byte[] Write(IEnumerable<(string Text, bool Heading)> lines)
    {
        var pages = new List<StringBuilder>();
        StringBuilder? page = null;
        var y = 0;
        foreach (var (text, heading) in lines)
        {
            var size = heading ? HeadingSize : BodySize;
            foreach (var part in heading ? [text] : Wrap(text))
            {
                var step = size + (heading ? 12 : 4);
                if (page == null || y - step < Margin)
                {
                    pages.Add(page = new StringBuilder());
                    y = PageHeight - Margin + step;
                }
                y -= step;
                page.Append(CultureInfo.InvariantCulture, $"BT /{(heading ? "F2" : "F1")} {size} Tf {Margin} {y} Td ({Escape(part)}) Tj ET\n");
            }
        }
        if (pages.Count == 0) pages.Add(new StringBuilder());

        // Objects: 1 catalog, 2 page tree, 3 and 4 fonts, then a page and its content stream per page.
        var objects = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            $"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, i) => $"{5 + 2 * i} 0 R"))}] /Count {pages.Count} >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
        };
        for (var i = 0; i < pages.Count; i++)
        {
            objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 {PageHeight}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {6 + 2 * i} 0 R >>");
            var content = pages[i].ToString();
            objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(content)} >>\nstream\n{content}endstream");
        }

        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (var i = 0; i < objects.Count; i++)
        {
            offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
        }
        var xref = Encoding.Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
        foreach (var offset in offsets) pdf.Append($"{offset:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }

    private static IEnumerable<string> Wrap(string text)
    {
        var line = new StringBuilder();
        foreach (var word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            if (line.Length > 0 && line.Length + 1 + word.Length > WrapAt)
            {
                yield return line.ToString();
                line.Clear();
            }
            line.Append(line.Length > 0 ? " " : "").Append(word);
        }
        yield return line.ToString();
    }

    private static string Escape(string text) => new(text
        .Select(c => c switch { '\u2013' or '\u2014' => '-', '\u2018' or '\u2019' => '\'', '\u201C' or '\u201D' => '"', _ => c })
        .Select(c => c > 255 || char.IsControl(c) ? '?' : c)
        .SelectMany(c => c is '\\' or '(' or ')' ? new[] { '\\', c } : [c]).ToArray());
}
