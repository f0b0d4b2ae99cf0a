// Stand-in for the Unity 3.x engine (UnityEngine): the built-in components and assets the scripts touch.
// They hold their values; nothing is rendered, animated or heard. Cameras project with a plain perspective.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture { }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		/// <summary>
		/// Any property name other than "_MainTex" is dropped here, while Unity stores a texture
		/// under any property the shader has.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { if (propertyName == "_MainTex") mainTexture = texture; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Renderer : Component
	{
		public bool enabled = true, castShadows, receiveShadows;
		public Material material = new Material();
		public Material[] materials = new Material[0];
		/// <summary>
		/// In this stub the bounds are centred on the object's position and sized by its lossy
		/// scale. In Unity they come from the mesh, in world space.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class ParticleRenderer : Renderer { }

	public class Rigidbody : Component
	{
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float minSize = 0.1f, maxSize = 0.1f;
		public Vector3 rndVelocity;
	}

	public class ParticleAnimator : Component
	{
		public Color[] colorAnimation = new Color[5];
		public Vector3 force, rndForce;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
	}

	/// <summary>Holds the clip last played; no clip advances, so a played clip plays until stopped.</summary>
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public AnimationState playing;
		public bool isPlaying { get { return playing != null; } }
		/// <summary>
		/// This starts the clip at once and ignores fadeLength and mode. Unity queues the clip
		/// after the current one when the mode is CompleteOthers.
		/// </summary>
		public AnimationState CrossFadeQueued(string clip, float fadeLength, QueueMode mode)
		{
			return playing = new AnimationState { name = clip };
		}
		public void CrossFade(string clip) { playing = new AnimationState { name = clip }; }
		public void Stop() { playing = null; }
	}

	public class GUIElement : Behaviour { }

	public class GUITexture : GUIElement
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Vector2 pixelOffset;
		public Font font;
		public int fontSize;
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing: each clip started is written to the log.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			isPlaying = clip != null;
			if (clip != null) Debug.Log("[audio] " + name + " plays " + clip.name + (loop ? " (loop)" : "") + " at volume " + volume.ToString("0.##"));
		}
		public void PlayOneShot(AudioClip shot, float volumeScale)
		{
			if (shot != null) Debug.Log("[audio] " + name + " plays " + shot.name + " once at volume " + (volume * volumeScale).ToString("0.##"));
		}
		public void Stop() { isPlaying = false; }
	}

	/// <summary>A plain perspective camera: projects world points to the viewport and the screen and back.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		/// <summary>
		/// This returns the first active, enabled camera regardless of tag. Unity returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject g in Engine.objects)
					if (!g.destroyed && g.active && g.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		float aspect { get { return pixelHeight == 0f ? 1f : pixelWidth / pixelHeight; } }
		float halfHeight { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Quaternion r = transform.rotation;
			Vector3 l = new Quaternion(-r.x, -r.y, -r.z, r.w) * (p - transform.position);
			if (l.z == 0f) return new Vector3(0.5f, 0.5f, 0f);
			return new Vector3(0.5f + l.x / (l.z * halfHeight * aspect) * 0.5f, 0.5f + l.y / (l.z * halfHeight) * 0.5f, l.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float vx = (p.x - rect.x * Screen.width) / pixelWidth, vy = (p.y - rect.y * Screen.height) / pixelHeight;
			Vector3 l = new Vector3((vx - 0.5f) * 2f * halfHeight * aspect * p.z, (vy - 0.5f) * 2f * halfHeight * p.z, p.z);
			return transform.position + transform.rotation * l;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, 1f));
			return new Ray(transform.position, far - transform.position);
		}
	}
}
