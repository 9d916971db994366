using System.Drawing;
using System.Text;

namespace Payroll.PDFEZ.Models
{
	/// <summary>
	/// Builds one inline-styled HTML span; only the settings that were set become CSS rules.
	/// </summary>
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
		/// Colour is always written and defaults to black; a null FontSize or empty FontName adds
		/// no rule. Content is placed as given.
		/// </summary>
		private string SetHtml()
		{
			var s =  new StringBuilder();

			s.Append("<span style='");

			if (this.Bold)
			{
				s.Append("font-weight: bold; ");
			}

			if (this.Italic)
			{
				s.Append("font-style: italic; ");
			}

			if (this.Underline)
			{
				s.Append("text-decoration: underline; ");
			}

			if (this.FontSize.HasValue)
			{
				s.Append($"font-size: {this.FontSize}px; ");
			}

			if (!string.IsNullOrEmpty(FontName))
			{
				s.Append($"font-family: {this.FontName}; ");
			}

			s.Append($"color: {ToHex(this.FontColor)}; ");

			s.Append($"'>{this.Content}</span>");

			return s.ToString();
		}

		public string GetContent()
        {
			return SetHtml();
        }

		/// <summary>
		/// Alpha is dropped; only RGB is written, e.g. Color.Red gives #FF0000.
		/// </summary>
		public string ToHex(Color color)
		{
		    return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		/// <summary>
		/// Each setter returns this so calls can be chained after Create.
		/// </summary>
		public virtual SpanEz SetFontSize(int size)
		{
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
