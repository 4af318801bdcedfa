// Stand-in for the Unity engine's rendering types: Renderer, MeshRenderer, Material, Mesh, MeshFilter, Texture, Texture2D (no pixels are drawn).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		[NonSerialized] bool ownMaterial;
		/// <summary>This renderer's own material (copied from a shared one on first use, as Unity does).</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { _material = _material == null ? new Material() : new Material { _name = _material._name, mainTexture = _material.mainTexture }; ownMaterial = true; }
				return _material;
			}
		}
		internal string mainTextureName => _material != null && _material.mainTexture != null ? _material.mainTexture.name : null;
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
		public Vector2[] uv;
		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
