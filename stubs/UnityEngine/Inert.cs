// Part of the stand-in for the Unity engine: rendering, physics, audio and editor types, kept inert (they hold values only).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		public Material material { get { return mat ?? (mat = new Material("Diffuse")); } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];
		public bool updateWhenOffscreen;
	}

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// These ignore their arguments, where Unity's change the drawn line.
		/// </summary>
		public void SetVertexCount(int count) { }
		public void SetPosition(int index, Vector3 position) { }
		public void SetWidth(float start, float end) { }
		public void SetColors(Color start, Color end) { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Color color = Color.white;
		public Material(string shader) { this.shader = new Shader { name = shader }; }
		public Material() : this("Diffuse") { }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>No pixels move; the rects lay the textures side by side across [0,1].</summary>
		public Rect[] PackTextures(Texture2D[] textures, int padding)
		{
			// Padding is ignored and this texture keeps its size, where Unity resizes it to hold
			// the packed atlas.
			Rect[] rects = new Rect[textures.Length];
			float total = 0, x = 0;
			foreach (Texture2D t in textures) total += Math.Max(t == null ? 0 : t.width, 1);
			for (int i = 0; i < textures.Length; i++)
			{
				float w = Math.Max(textures[i] == null ? 0 : textures[i].width, 1) / total;
				rects[i] = new Rect(x, 0, w, 1);
				x += w;
			}
			return rects;
		}
	}

	public class Mesh : Object
	{
		public Vector2[] uv = new Vector2[0];
		public int subMeshCount = 1;
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			// Only the uv arrays are joined; submeshes and matrices are ignored, where Unity
			// merges vertices and triangles too.
			List<Vector2> all = new List<Vector2>();
			foreach (CombineInstance c in combine) if (c.mesh != null) all.AddRange(c.mesh.uv);
			uv = all.ToArray();
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Camera : Behaviour
	{
		public float depth;
		public float nearClipPlane = 0.3f;

		/// <summary>The first active, enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		/// <summary>A 60 degree perspective look along the camera's forward; x and y in pixels, z the depth.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = Screen.height / 2 / 0.57735f / Math.Max(v.z, 0.01f);
			return new Vector3(Screen.width / 2 + v.x * k, Screen.height / 2 + v.y * k, v.z);
		}

		/// <summary>The inverse of WorldToScreenPoint; z is the depth in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float k = Screen.height / 2 / 0.57735f / Math.Max(s.z, 0.01f);
			return transform.position + transform.rotation * new Vector3((s.x - Screen.width / 2) / k, (s.y - Screen.height / 2) / k, s.z);
		}
	}

	public class Light : Behaviour { }

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	public class ParticleEmitter : Component
	{
		public void Emit(int count) { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material = new PhysicMaterial();
	}

	public class BoxCollider : Collider { }

	public class MeshCollider : Collider { }

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class LayerMask
	{
		static readonly List<string> names = new List<string>();
		/// <summary>Each new name gets the next user layer from 8.</summary>
		public static int NameToLayer(string name)
		{
			// Unity returns -1 for a name not defined in the project.
			if (!names.Contains(name)) names.Add(name);
			return 8 + names.IndexOf(name);
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Stays playing until Stop, where Unity's isPlaying turns false when a non-looping clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	public enum PrimitiveType { Sphere = 0, Cube = 3 }

	public enum FontStyle { Normal = 0 }
}
