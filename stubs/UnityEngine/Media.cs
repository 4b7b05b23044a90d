// Stand-in for Unity's Camera, renderers, materials, audio, animation and text assets (engine stand-in): plain data, no output.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps camera, renderer, audio and animation settings as plain data that draws and plays
	/// nothing; the camera maps points between world and screen through its transform and the
	/// Screen size.
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60, nearClipPlane = 0.3f;
		/// <summary>Normalized viewport rectangle.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (var c in EngineHost.comps)
					if (c is Camera cam && cam.on && cam.gameObject.tag == "MainCamera") return cam;
				return null;
			}
		}

		public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		public float aspect { get { var p = pixelRect; return p.height == 0 ? 1 : p.width / p.height; } }
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(l.z), w = h * aspect;
			var r = pixelRect;
			return new Vector3(r.x + (l.x / w + 1) / 2 * r.width, r.y + (l.y / h + 1) / 2 * r.height, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var r = pixelRect;
			float h = HalfHeight(s.z), w = h * aspect;
			var l = new Vector3(((s.x - r.x) / r.width * 2 - 1) * w, ((s.y - r.y) / r.height * 2 - 1) * h, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s)
		{
			var o = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.forward : o - transform.position);
		}
	}

	public class Material : Object
	{
	}

	public class Renderer : Component
	{
		public Material material;
	}
	public class SkinnedMeshRenderer : Renderer { }

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text = "") { this.text = text; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set here; in Unity it turns false when a non-looping clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	public enum AnimationPlayMode { Stop = 0, Queue = 1, Mix = 2 }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
	}

	/// <summary>Keeps which clip plays and the queue; states are made on first use.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>The clip playing and the one queued after it.</summary>
		public string playing, queued;

		public AnimationState this[string name]
		{
			get { if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name }; return s; }
		}
		public bool Play(string animation) { queued = null; playing = animation; return true; }
		public bool Play(string animation, AnimationPlayMode mode)
		{
			if (mode == AnimationPlayMode.Queue && playing != null) { queued = animation; return true; }
			return Play(animation);
		}
		public void Stop() { playing = queued = null; }
		public void Stop(string name) { if (playing == name) Stop(); }
		public void SyncLayer(int layer) { }
	}
}
