// Stand-in for Unity 4's Transform: position, rotation and scale, local to a parent Transform; the world values are
// the parent's translation, rotation and scale applied to the local ones, and stay consistent when either side moves.
// Parenting (which may activate or deactivate a subtree), children, directions, Rotate / RotateAround and the point
// conversions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World = 0,
		Self = 1
	}

	public class Transform : Component
	{
		internal Vector3 m_v3LocalPosition = Vector3.zero;
		internal Quaternion m_qLocalRotation = Quaternion.identity;
		internal Vector3 m_v3LocalScale = Vector3.one;
		internal Transform m_transParent;
		internal List<Transform> m_listChildren = new List<Transform>();

		internal Transform()
		{
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_v3LocalPosition; }
			set { m_v3LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_qLocalRotation; }
			set { m_qLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_v3LocalScale; }
			set { m_v3LocalScale = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return (object)m_transParent == null ? m_v3LocalPosition : m_transParent.TransformPoint(m_v3LocalPosition); }
			set { m_v3LocalPosition = (object)m_transParent == null ? value : m_transParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_transParent == null ? m_qLocalRotation : m_transParent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = (object)m_transParent == null ? value : Quaternion.Inverse(m_transParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Scales multiply per axis here, with no regard to rotation. A child turned 90° about z
		/// under a parent scaled (2, 1, 1) gets (2, 1, 1) here, where Unity, which reads the world
		/// matrix, gives about (1, 2, 1). The parent setter below keeps this per-axis scale.
		/// </summary>
		public Vector3 lossyScale
		{
			get { return (object)m_transParent == null ? m_v3LocalScale : Vector3.Scale(m_transParent.lossyScale, m_v3LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
		}

		// ---- conversions ----

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 v = m_v3LocalPosition + m_qLocalRotation * Vector3.Scale(m_v3LocalScale, position);
			return (object)m_transParent == null ? v : m_transParent.TransformPoint(v);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 v = (object)m_transParent == null ? position : m_transParent.InverseTransformPoint(position);
			v = Quaternion.Inverse(m_qLocalRotation) * (v - m_v3LocalPosition);
			return divide(v, m_v3LocalScale);
		}

		// a / b per axis, 0 where b is 0
		internal static Vector3 divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : 0f, b.y != 0f ? a.y / b.y : 0f, b.z != 0f ? a.z / b.z : 0f);
		}

		// ---- turning ----

		public void Rotate(Vector3 eulerAngles)
		{
			m_qLocalRotation = m_qLocalRotation * Quaternion.Euler(eulerAngles);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				m_qLocalRotation = m_qLocalRotation * Quaternion.AngleAxis(angle, axis);
			else
				rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// ---- hierarchy ----

		// keeps the world position, rotation and scale; the subtree may become active or inactive
		public Transform parent
		{
			get { return m_transParent; }
			set
			{
				if (ReferenceEquals(value, m_transParent))
					return;
				if (isChildOf(value, this))
				{
					Debug.LogError("Cannot set the parent of the GameObject '" + name + "' to one of its own children.");
					return;
				}
				Vector3 v3Pos = position;
				Quaternion qRot = rotation;
				Vector3 v3Scale = lossyScale;
				List<GameObject> list = Engine.collectTree(m_goThis);
				bool[] arBefore = Engine.activeStates(list);

				setParentRaw(value);
				position = v3Pos;
				rotation = qRot;
				Vector3 v3ParentScale = (object)value != null ? value.lossyScale : Vector3.one;
				m_v3LocalScale = divide(v3Scale, v3ParentScale);

				Engine.applyActivation(list, arBefore);
			}
		}

		private static bool isChildOf(Transform t, Transform parent)
		{
			while ((object)t != null)
			{
				if (ReferenceEquals(t, parent))
					return true;
				t = t.m_transParent;
			}
			return false;
		}

		// moves this transform under another one without any message or position change
		internal void setParentRaw(Transform parent)
		{
			if ((object)m_transParent != null)
				m_transParent.m_listChildren.Remove(this);
			m_transParent = parent;
			if ((object)parent != null)
				parent.m_listChildren.Add(this);
		}

		public int childCount
		{
			get { return m_listChildren.Count; }
		}

		/// <summary>
		/// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_listChildren[index];
		}
	}
}
