// Stand-in for UnityEngine.TextAsset (Unity engine): a text file from Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset()
		{
		}

		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}
}
