// Stand-in for Unity's Mesh (engine): keeps its vertices.
namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0];

		// Like Unity, get and set copy the array.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = (Vector3[])value.Clone(); }
		}

		internal override Object CloneObject()
		{
			Mesh copy = (Mesh)base.CloneObject();
			copy.m_Vertices = (Vector3[])m_Vertices.Clone();
			return copy;
		}
	}
}
