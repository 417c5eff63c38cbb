// Stand-in for Unity's Shader (engine): a named shader; Find gives the same one for the same name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name] = s;
			}
			return s;
		}
	}
}
