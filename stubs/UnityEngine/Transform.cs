// Stand-in of the Unity engine (UnityEngine.Transform): place, turn and size of an object, and its parent and children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform mParent;
		readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		internal Transform()
		{
		}

		internal List<Transform> ChildList()
		{
			return new List<Transform>(mChildren);
		}

		internal void RemoveChild(Transform child)
		{
			mChildren.Remove(child);
		}

		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (parent == mParent)
				return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (mParent != null)
				mParent.mChildren.Remove(this);
			mParent = parent;
			if (parent != null)
				parent.mChildren.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = (parent != null) ? parent.lossyScale : Vector3.one;
				mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy)
				Engine.ActiveChanged(gameObject, !wasActive);
		}

		public Transform root
		{
			get { return (mParent == null) ? this : mParent.root; }
		}

		public int childCount
		{
			get { return mChildren.Count; }
		}

		public Transform GetChild(int index)
		{
			return mChildren[index];
		}

		public IEnumerator GetEnumerator()
		{
			return mChildren.ToArray().GetEnumerator();
		}

		// Finds a child by name, or a descendant by a path of names separated by '/'.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.mChildren)
					if (child.name == part)
					{
						next = child;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public void DetachChildren()
		{
			foreach (Transform child in mChildren.ToArray())
				child.parent = null;
		}

		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return (mParent == null) ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = (mParent == null) ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (mParent == null) ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = (mParent == null) ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Public in Unity but private here. It multiplies local scales axis by axis up the chain
		/// and ignores rotation, so under a rotated parent with uneven scale it differs from
		/// Unity's lossyScale.
		/// </summary>
		Vector3 lossyScale
		{
			get
			{
				if (mParent == null)
					return mLocalScale;
				Vector3 ps = mParent.lossyScale;
				return new Vector3(ps.x * mLocalScale.x, ps.y * mLocalScale.y, ps.z * mLocalScale.z);
			}
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = mLocalPosition + mLocalRotation * new Vector3(point.x * mLocalScale.x, point.y * mLocalScale.y, point.z * mLocalScale.z);
			return (mParent == null) ? p : mParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = (mParent == null) ? point : mParent.InverseTransformPoint(point);
			p = Quaternion.Inverse(mLocalRotation) * (p - mLocalPosition);
			return new Vector3(Div(p.x, mLocalScale.x), Div(p.y, mLocalScale.y), Div(p.z, mLocalScale.z));
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Turn(Quaternion.Euler(eulerAngles), relativeTo);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (d.x != 0f || d.y != 0f || d.z != 0f)
				rotation = Quaternion.LookRotation(d, worldUp);
		}

		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self)
				mLocalRotation = mLocalRotation * q;
			else
				rotation = q * rotation;
		}

		static float Div(float a, float b)
		{
			return (b == 0f) ? 0f : a / b;
		}
	}
}
