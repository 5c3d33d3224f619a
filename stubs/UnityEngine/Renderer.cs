// Stand-in of the Unity engine (UnityEngine.Renderer): what draws an object; it keeps its materials
// and draws nothing. The renderer's own materials are its shared ones.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] mMaterials = new Material[0];

		public Renderer()
		{
			enabled = true;
			castShadows = true;
			receiveShadows = true;
		}

		public bool enabled { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		public Material material
		{
			get { return (mMaterials.Length > 0) ? mMaterials[0] : null; }
			set
			{
				if (mMaterials.Length == 0)
					mMaterials = new Material[1];
				mMaterials[0] = value;
			}
		}

		public Material[] materials
		{
			get { return sharedMaterials; }
			set { sharedMaterials = value; }
		}

		// A copy of the array in each direction, as the engine hands it.
		public Material[] sharedMaterials
		{
			get { return (Material[])mMaterials.Clone(); }
			set { mMaterials = (value != null) ? (Material[])value.Clone() : new Material[0]; }
		}
	}
}
