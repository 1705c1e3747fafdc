// A stand-in for the Unity engine: transforms with parents. Scale is kept but, plainly, does not
// carry over to children or to TransformVector.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		/// <summary>
		/// Unity also sends OnTransformParentChanged, and with worldPositionStays it adjusts the
		/// local scale as well; this stub does neither.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = parent;
			parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformVector(Vector3 vector) { return rotation * vector; }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { rotation = Quaternion.LookRotation(worldPosition - position, worldUp); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}

		/// <summary>Among the parent's children, or among the roots of the scene.</summary>
		public int GetSiblingIndex()
		{
			if (parent != null) return parent.children.IndexOf(this);
			return Engine.objects.Where(o => o.transform.parent == null && o.scene == gameObject.scene).ToList().IndexOf(gameObject);
		}

		internal IEnumerable<Transform> Hierarchy()
		{
			return new[] { this }.Concat(children.ToList().SelectMany(c => c.Hierarchy()));
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
	}
}
