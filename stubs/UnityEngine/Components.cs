// A plain stand-in for the Unity engine, not Unity: the components and assets that src/ uses. Nothing
// is drawn or played.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material = new Material();
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
		}

		/// <summary>
		/// Only "_Color" is honoured here; Unity's SetColor sets whichever colour property is
		/// named.
		/// </summary>
		public void SetColor(string propertyName, Color value)
		{
			if (propertyName == "_Color")
			{
				color = value;
			}
		}
	}

	/// <summary>
	/// Arrays are copied in and out, as Unity does.
	/// </summary>
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		int[] indices = new int[0];
		public Vector2[] uv;

		public Vector3[] vertices
		{
			get { return (Vector3[])verts.Clone(); }
			set { verts = (Vector3[])value.Clone(); }
		}

		public void SetIndices(int[] indices, MeshTopology topology, int submesh)
		{
			this.indices = (int[])indices.Clone();
		}

		public int[] GetIndices(int submesh)
		{
			return (int[])indices.Clone();
		}

		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		/// <summary>
		/// Mass 1: the force acts over this frame's deltaTime.
		/// </summary>
		public void AddForce(Vector2 force)
		{
			velocity += force*Time.deltaTime;
		}
	}

	public class Collider2D : Component
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject { get; internal set; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
	}

	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;

		public void Play()
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the view's height in world units.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float unit = 2f*orthographicSize/Screen.height;
			return transform.position + new Vector3((position.x - Screen.width*0.5f)*unit, (position.y - Screen.height*0.5f)*unit, position.z);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here; Unity adds the required component alongside one that declares
		/// it.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	public enum Space
	{
		World,
		Self,
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver,
	}

	public enum MeshTopology
	{
		Triangles,
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
