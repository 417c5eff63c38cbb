// Stand-in for Unity's Renderer (engine): keeps its materials and bounds, draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_SharedMaterial;

		// The mesh's box in the object's own space; the host sets it for objects whose size the code reads.
		public Bounds localBounds;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// A scene renderer holds a material; one is made on first use where none was given.
		public Material sharedMaterial
		{
			get
			{
				if ((object)m_SharedMaterial == null)
				{
					m_SharedMaterial = new Material(Shader.Find("Standard"));
					m_SharedMaterial.name = "Default-Material";
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; }
		}

		// As in Unity, the first use makes this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				Material shared = sharedMaterial;
				if ((object)shared.owner != this)
				{
					Material copy = new Material(shared);
					copy.name = shared.name + " (Instance)";
					copy.owner = this;
					m_SharedMaterial = copy;
				}
				return m_SharedMaterial;
			}
			set { m_SharedMaterial = value; }
		}

		// The world-space box around localBounds, as the transform places, turns and scales it.
		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 e = localBounds.extents;
				Vector3 ax = t.TransformVector(new Vector3(e.x, 0f, 0f));
				Vector3 ay = t.TransformVector(new Vector3(0f, e.y, 0f));
				Vector3 az = t.TransformVector(new Vector3(0f, 0f, e.z));
				Vector3 ext = new Vector3(
					Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
					Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
					Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
				return new Bounds(t.TransformPoint(localBounds.center), ext * 2f);
			}
		}
	}
}
