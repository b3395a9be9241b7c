// Stand-in for UnityEngine.Canvas (Unity engine): the UI root/sorting settings of an object.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }
		public bool overrideSorting { get; set; }
		public Camera worldCamera { get; set; }
	}
}
