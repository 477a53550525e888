// Stand-in for the Unity engine (not Unity): Transform (parent and children, local and world position and scale kept consistent).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition;
		internal Vector3 mLocalScale = Vector3.one;
		/// <summary>Local rotation as euler angles (degrees, 0..360).</summary>
		internal Vector3 mEuler;

		#region hierarchy
		/// <summary>Setting the parent keeps the world position and scale.</summary>
		public Transform parent {
			get { return mParent; }
			set {
				if (value == mParent) return;
				for (Transform t = value; t != null; t = t.mParent) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				var before = Lifecycle.ActiveStates(gameObject);
				SetParentQuiet(value);
				position = pos;
				Vector3 ps = value != null ? value.lossyScale : Vector3.one;
				// Only position and scale are carried over; mEuler keeps its local angles, so
				// under a rotated parent the world rotation changes, while Unity keeps it.
				mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
				Lifecycle.ApplyActiveChanges(before);
			}
		}
		internal void SetParentQuiet(Transform p)
		{
			if (mParent != null) mParent.mChildren.Remove(this);
			mParent = p;
			if (p != null) p.mChildren.Add(this);
		}
		/// <summary>The children, in order (a copy, so the loop may move them).</summary>
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		#endregion

		#region local
		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Vector3 localEulerAngles {
			get { return mEuler; }
			set { mEuler = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f)); }
		}
		#endregion

		#region world
		Quaternion WorldRotation {
			get {
				Quaternion q = Quaternion.Euler(mEuler);
				return mParent != null ? Quaternion.Mul(mParent.WorldRotation, q) : q;
			}
		}
		public Vector3 position {
			get { return mParent != null ? mParent.TransformPoint(mLocalPosition) : mLocalPosition; }
			set { mLocalPosition = mParent != null ? mParent.InverseTransformPoint(value) : value; }
		}
		public Vector3 lossyScale { get { return mParent != null ? Vector3.Scale(mParent.lossyScale, mLocalScale) : mLocalScale; } }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		public Vector3 TransformPoint(Vector3 p) { return position + Quaternion.Rotate(WorldRotation, Vector3.Scale(lossyScale, p)); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Rotate(Quaternion.Inverse(WorldRotation), p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		#endregion
	}
}
