// Stand-in for the Unity engine: Transform, the place of a GameObject in the tree (no rotation or scale maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Position, rotation, scale and children of a GameObject; enumerates its direct children.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Quaternion rotation { get => localRotation; set => localRotation = value; }

		/// <summary>position = parent.position + localPosition.</summary>
		public Vector3 position
		{
			get => p is null ? localPosition : p.position + localPosition;
			set => localPosition = p is null ? value : value - p.position;
		}

		/// <summary>Setting it keeps the world position and re-evaluates the object's live state.</summary>
		public Transform parent
		{
			get => p;
			set
			{
				if (ReferenceEquals(value, p))
					return;
				Vector3 world = position;
				p?.children.Remove(this);
				p = value;
				value?.children.Add(this);
				position = world;
				Engine.Refresh(go);
			}
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		/// <summary>Finds a descendant by a path "a/b/c" of names, inactive ones too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string n in path.Split('/'))
			{
				t = t.children.Find(c => c.go.name == n);
				if (t is null)
					return null;
			}
			return t;
		}

		public Transform FindChild(string path) => Find(path);
	}
}
