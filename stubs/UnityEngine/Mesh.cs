// Stand-in of the Unity engine (UnityEngine.Mesh): the vertices, their attributes and the index lists
// of the sub-meshes, kept as given.
namespace UnityEngine
{
	public class Mesh : Object
	{
		// Arrays are replaced, never changed in place, so that a copy made by Instantiate keeps its own data.
		Vector3[] mVertices = new Vector3[0];
		Vector3[] mNormals = new Vector3[0];
		Vector4[] mTangents = new Vector4[0];
		Vector2[] mUv = new Vector2[0];
		Vector2[] mUv2 = new Vector2[0];
		Color32[] mColors = new Color32[0];
		BoneWeight[] mBoneWeights = new BoneWeight[0];
		Matrix4x4[] mBindposes = new Matrix4x4[0];
		int[][] mIndices = { new int[0] };
		MeshTopology[] mTopologies = { MeshTopology.Triangles };

		public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = Copy(value); } }
		public Vector3[] normals { get { return (Vector3[])mNormals.Clone(); } set { mNormals = Copy(value); } }
		public Vector4[] tangents { get { return (Vector4[])mTangents.Clone(); } set { mTangents = Copy(value); } }
		public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = Copy(value); } }
		public Vector2[] uv2 { get { return (Vector2[])mUv2.Clone(); } set { mUv2 = Copy(value); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])mBoneWeights.Clone(); } set { mBoneWeights = Copy(value); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])mBindposes.Clone(); } set { mBindposes = Copy(value); } }

		// colors and colors32 are one vertex colour channel.
		public Color32[] colors32 { get { return (Color32[])mColors.Clone(); } set { mColors = Copy(value); } }

		public Color[] colors
		{
			get
			{
				Color[] result = new Color[mColors.Length];
				for (int i = 0; i < result.Length; i++)
					result[i] = mColors[i];
				return result;
			}
			set
			{
				Color32[] result = new Color32[(value != null) ? value.Length : 0];
				for (int i = 0; i < result.Length; i++)
					result[i] = value[i];
				mColors = result;
			}
		}

		public int vertexCount { get { return mVertices.Length; } }

		public Bounds bounds { get; set; }

		// Setting it keeps the index lists below the count and adds empty ones above it.
		public int subMeshCount
		{
			get { return mIndices.Length; }
			set
			{
				int[][] indices = new int[value][];
				MeshTopology[] topologies = new MeshTopology[value];
				for (int i = 0; i < value; i++)
				{
					indices[i] = (i < mIndices.Length) ? mIndices[i] : new int[0];
					topologies[i] = (i < mTopologies.Length) ? mTopologies[i] : MeshTopology.Triangles;
				}
				mIndices = indices;
				mTopologies = topologies;
			}
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			int[][] all = (int[][])mIndices.Clone();
			MeshTopology[] topologies = (MeshTopology[])mTopologies.Clone();
			all[submesh] = Copy(indices);
			topologies[submesh] = topology;
			mIndices = all;
			mTopologies = topologies;
		}

		public int[] GetIndices(int submesh)
		{
			return (int[])mIndices[submesh].Clone();
		}

		public MeshTopology GetTopology(int submesh)
		{
			return mTopologies[submesh];
		}

		// The sub-mesh as triangles: its own for triangles, two per quad for quads, none for lines or points.
		public int[] GetTriangles(int submesh)
		{
			int[] indices = mIndices[submesh];
			switch (mTopologies[submesh])
			{
			case MeshTopology.Triangles:
				return (int[])indices.Clone();
			case MeshTopology.Quads:
				int[] tris = new int[indices.Length / 4 * 6];
				for (int q = 0, t = 0; q + 3 < indices.Length; q += 4)
				{
					tris[t++] = indices[q];
					tris[t++] = indices[q + 1];
					tris[t++] = indices[q + 2];
					tris[t++] = indices[q];
					tris[t++] = indices[q + 2];
					tris[t++] = indices[q + 3];
				}
				return tris;
			default:
				return new int[0];
			}
		}

		// The smallest box around the vertices.
		public void RecalculateBounds()
		{
			if (mVertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(mVertices[0], Vector3.zero);
			foreach (Vector3 v in mVertices)
				b.Encapsulate(v);
			bounds = b;
		}

		static T[] Copy<T>(T[] value)
		{
			return (value != null) ? (T[])value.Clone() : new T[0];
		}
	}
}
