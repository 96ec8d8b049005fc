// Stand-in for the Unity engine's assets, sound, rendering and platform parts (AudioClip, AudioSource, AudioListener,
// Texture, Material, Renderer, Mesh, ParticleSystem, Camera, RenderSettings, Gizmos, GUI, Animator, AndroidJava*):
// they keep their state and draw or sound nothing; there is no Android runtime, so its calls throw.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A blank clip: one second of silence at 44.1 kHz.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;
		public int frequency = 44100;
	}

	/// <summary>Keeps the play state and position in real time; a clip that does not loop ends after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public float dopplerLevel = 1f;
		bool playing;
		float startedAt, pausedAt = -1f;

		float elapsed { get { return pausedAt >= 0f ? pausedAt : Time.unscaledTime - startedAt; } }

		public bool isPlaying { get { return playing && pausedAt < 0f && (loop || clip == null || elapsed < clip.length); } }

		public int timeSamples { get { return clip == null ? 0 : (int)(elapsed % clip.length * clip.frequency); } }

		/// <summary>Starts the clip, or resumes it where Pause left it.</summary>
		public void Play()
		{
			startedAt = Time.unscaledTime - (pausedAt >= 0f ? pausedAt : 0f);
			pausedAt = -1f;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			pausedAt = -1f;
		}

		public void Pause()
		{
			if (isPlaying)
				pausedAt = elapsed;
		}

		/// <summary>Says which clip would sound, and how loud.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("[Sound] " + clip.name + " volume " + volume * volumeScale);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Texture mainTexture;

		public Material()
		{
		}

		internal Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			mainTexture = source.mainTexture;
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }

		public Color GetColor(string propertyName)
		{
			Color color;
			return colors.TryGetValue(propertyName, out color) ? color : new Color(0f, 0f, 0f, 0f);
		}
	}

	/// <summary>Each renderer holds its own materials, one by default.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };

		public Material material { get { return materials[0]; } }
	}

	public class Mesh : Object
	{
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
	}

	public class Camera : Behaviour
	{
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get {
				foreach (GameObject go in Engine.Live())
					if (go.tag == "MainCamera" && go.GetComponent<Camera>() != null && go.GetComponent<Camera>().enabled)
						return go.GetComponent<Camera>();
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f);
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public enum ScaleMode
	{
		StretchToFill,
	}

	public static class GUI
	{
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	}

	/// <summary>An animator with no states: it is in none of them.</summary>
	public class Animator : Behaviour
	{
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
	}

	/// <summary>There is no Android runtime here: every call throws.</summary>
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject() { throw new PlatformNotSupportedException("no Android runtime"); }

		public T Call<T>(string methodName, params object[] args) { throw new PlatformNotSupportedException("no Android runtime"); }
		public T GetStatic<T>(string fieldName) { throw new PlatformNotSupportedException("no Android runtime"); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}
