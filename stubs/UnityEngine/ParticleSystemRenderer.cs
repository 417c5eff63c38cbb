// Stand-in for Unity's ParticleSystemRenderer (engine): a renderer that keeps the mesh its particles use.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
		// A mesh-mode renderer in the scene holds a mesh; a blank one stands in where none was given.
		public Mesh mesh = new Mesh();
	}
}
