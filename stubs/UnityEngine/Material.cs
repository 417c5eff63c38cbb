// Stand-in for Unity's Material (engine): keeps its shader and colours.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;

		internal Renderer owner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
		}

		/// <summary>
		/// The colour is only stored; unlike Unity, nothing here reads it back or draws with it.
		/// </summary>
		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		internal override Object CloneObject()
		{
			Material copy = (Material)base.CloneObject();
			copy.owner = null;
			copy.colors = new Dictionary<string, Color>(colors);
			return copy;
		}
	}
}
