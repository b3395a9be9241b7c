// Stand-in for UnityEngine.Font, FontStyle and CharacterInfo (Unity engine): a font whose glyph advances are
// half the size for narrow (ASCII) characters and the full size for wide ones.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal = 0,
		Bold = 1,
		Italic = 2,
		BoldAndItalic = 3
	}

	public struct CharacterInfo
	{
		public int advance { get; set; }
	}

	public class Font : Object
	{
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
		{
			info = new CharacterInfo { advance = ch < 128 ? size / 2 : size };
			return true;
		}
	}
}
