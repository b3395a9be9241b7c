// Stand-in for UnityEngine.Material and Shader (Unity engine): a material keeps the shader and the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		// The project's shaders are not here: Find gives a shader carrying the asked name.
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Shader shader { get; set; }

		public void SetColor(string name, Color value) => properties[name] = value;
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetTexture(string name, Texture value) => properties[name] = value;
	}
}
