// Stand-in for UnityEngine.UI.Text (Unity engine): a UI label. Its preferred height is its line count times the
// font size times the line spacing (no wrapping: the stand-in has no layout width).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		static Font builtinFont;
		Font ownFont;

		public virtual string text { get; set; } = "";
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public float lineSpacing { get; set; } = 1f;

		// Unity gives a new Text the built-in Arial font.
		public Font font
		{
			get => ownFont ?? (builtinFont ??= new Font { name = "Arial" });
			set => ownFont = value;
		}

		public virtual float preferredHeight
		{
			get
			{
				if (string.IsNullOrEmpty(text))
				{
					return 0;
				}
				int lines = text.Split('\n').Length;
				return lines * fontSize * lineSpacing;
			}
		}
	}
}
