/*
 * Builds a styled HTML span from text: Create sets the content, chained setters record font size,
 * color, bold, italic and underline, and GetContent renders them into an inline style attribute.
 * The defaults are no size, no family, not bold, italic or underlined, and a black color.
 */
using System.Drawing;
using System.Text;

namespace Payroll.PDFEZ.Models
{
	public class SpanEz
	{
		private int? FontSize { get; set; }	
		private string FontName { get; set; }
		private bool Bold { get; set; }
		private bool Italic { get; set; }
		private bool Underline { get; set; }
		private Color FontColor { get; set; } = Color.Black;
		private string Content { get; set; }

		public SpanEz()
		{
			this.Bold = false;
			this.Italic = false;	
			this.Underline = false;
		}

		public static SpanEz Create(string content)
		{
			return new SpanEz
			{
				Content = content,
			};
		}

		/// <summary>
		/// Appends only the declarations that are set, in a fixed order, then always a color, and
		/// inserts the content verbatim; e.g. bold with size 12 and content Hi gives &lt;span
		/// style='font-weight: bold; font-size: 12px; color: #000000; '&gt;Hi&lt;/span&gt;.
		/// </summary>
		private string ToHtml()
		{
			var html = new StringBuilder();

			html.Append("<span style='");

			if (this.Bold)
			{
				html.Append("font-weight: bold; ");
			}

			if (this.Italic)
			{
				html.Append("font-style: italic; ");
			}

			if (this.Underline)
			{
				html.Append("text-decoration: underline; ");
			}

			if (this.FontSize.HasValue)
			{
				html.Append($"font-size: {this.FontSize}px; ");
			}

			if (!string.IsNullOrEmpty(FontName))
			{
				html.Append($"font-family: {this.FontName}; ");
			}

			html.Append($"color: {ToHex(this.FontColor)}; ");

			html.Append($"'>{this.Content}</span>");

			return html.ToString();
		}

		public string GetContent()
        {
			return ToHtml();
        }

		public string ToHex(Color color)
		{
		    // Formats each channel as two uppercase hex digits and drops alpha; e.g. R 255, G 128,
		    // B 0 gives #FF8000.
		    return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		public virtual SpanEz SetFontSize(int size)
		{
			// Each setter is virtual and returns this so calls chain, e.g.
			// SpanEz.Create("x").SetBold().SetFontSize(10).
			this.FontSize = size;

			return this;
		}
		public virtual SpanEz SetFontColor(Color color)
        {
			this.FontColor = color;

			return this;
        }
		public virtual SpanEz SetBold(bool bold = true)
        {
			this.Bold = bold;

			return this;
        }
		public virtual SpanEz SetItalic(bool italic = true)
        {
			this.Italic = italic;

			return this;
        }
		public virtual SpanEz SetUnderlined(bool underline = true)
        {
			this.Underline = underline;

			return this;
        }
	}
}
