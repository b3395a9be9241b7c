// Stand-in for UnityEngine.Transform (Unity engine): parent, children and placement of a GameObject (no rotation in world placement).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public int childCount => children.Count;

		// World position: the parents' positions and scales applied to the local one.
		public Vector3 position
		{
			get
			{
				Vector3 p = localPosition;
				for (Transform t = parentTransform; t != null; t = t.parentTransform)
				{
					Vector3 s = t.localScale, o = t.localPosition;
					p = new Vector3(o.x + s.x * p.x, o.y + s.y * p.y, o.z + s.z * p.z);
				}
				return p;
			}
			set
			{
				if (parentTransform == null)
				{
					localPosition = value;
					return;
				}
				Vector3 o = parentTransform.position, s = parentTransform.lossyScale;
				localPosition = new Vector3(Div(value.x - o.x, s.x), Div(value.y - o.y, s.y), Div(value.z - o.z, s.z));
			}
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform t = parentTransform; t != null; t = t.parentTransform)
				{
					s = new Vector3(s.x * t.localScale.x, s.y * t.localScale.y, s.z * t.localScale.z);
				}
				return s;
			}
		}

		static float Div(float a, float b)
		{
			return b == 0 ? 0 : a / b;
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			bool was = owner.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays) position = world;
			if (was != owner.activeInHierarchy) Engine.ActiveChanged(owner, !was);
		}

		// Of a placeholder prefab, a missing child is made up on request.
		public Transform GetChild(int index)
		{
			while (owner.placeholder && index >= children.Count && index >= 0)
			{
				Engine.AddChild(owner, "child" + children.Count);
			}
			return children[index];
		}

		/// <summary>
		/// Only the names of direct children are matched, whereas Unity also takes a path such as
		/// "a/b" and searches deeper.
		/// </summary>
		public Transform Find(string n)
		{
			foreach (Transform child in children)
			{
				if (child.owner.name == n) return child;
			}
			if (owner.placeholder) return Engine.AddChild(owner, n).transform;
			return null;
		}

		/// <summary>
		/// The angles are added component by component and never wrapped, unlike Unity, whose
		/// localEulerAngles reads back within 0 to 360 and whose Rotate composes rotations in local
		/// space.
		/// </summary>
		public void Rotate(Vector3 eulers)
		{
			Vector3 e = localEulerAngles;
			localEulerAngles = new Vector3(e.x + eulers.x, e.y + eulers.y, e.z + eulers.z);
		}
	}
}
