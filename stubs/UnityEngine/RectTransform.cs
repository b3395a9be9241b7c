// Stand-in for UnityEngine.RectTransform (Unity engine): the placement of a UI element; every stand-in object carries one.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		// With centred anchors the anchored position is the local one.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		// Anchors the rectangle to one edge of the parent: inset from that edge, size along its axis.
		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			Vector2 p = anchoredPosition, s = sizeDelta;
			switch (edge)
			{
				case Edge.Left: p.x = inset + size * pivot.x; s.x = size; break;
				case Edge.Right: p.x = -inset - size * (1 - pivot.x); s.x = size; break;
				case Edge.Top: p.y = -inset - size * (1 - pivot.y); s.y = size; break;
				case Edge.Bottom: p.y = inset + size * pivot.y; s.y = size; break;
			}
			anchoredPosition = p;
			sizeDelta = s;
		}
	}
}
