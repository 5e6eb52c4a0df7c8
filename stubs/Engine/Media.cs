// Stand-in for the Unity engine (not Unity): camera, materials and renderers, particles, audio and
// animation. Nothing is drawn or heard: each sound that starts prints one line with its clip's
// name, and animators keep the values they are given.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); } }
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		public Material[] materials { get { return (Material[])sharedMaterials.Clone(); } set { sharedMaterials = (Material[])value.Clone(); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public static class RenderSettings
	{
		public static bool fog;
		public static Material skybox;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play(bool withChildren = true) { isPlaying = true; }
		public void Stop(bool withChildren = true) { isPlaying = false; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		internal static void Sound(AudioClip clip) { Debug.Log("[sound] " + (clip == null ? "(no clip)" : clip.name)); }
		public void Play() { isPlaying = true; Sound(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { Sound(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Sound(clip); }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetTrigger(string name) { values[name] = true; }
		/// <summary>A bool's value, or whether a trigger has been set.</summary>
		public bool GetBool(string name) { return values.TryGetValue(name, out bool v) && v; }
	}

	public class AnimationClip : Object
	{
		public AnimationClip(string name) { this.name = name; }
	}

	/// <summary>Legacy animation: one clip plays at a time, until another is crossfaded in.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		public AnimationClip clip;
		public void AddClip(AnimationClip clip, string newName) { clips[newName] = clip; }
		public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out AnimationClip c) ? c : null; }
		public void CrossFade(string animation) { playing = animation; }
		public bool IsPlaying(string name) { return playing == name; }
	}
}
