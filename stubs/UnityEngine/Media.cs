// Stand-in for the Unity engine, not the real thing: cameras, lights, sound, animation, materials
// and UI that draw and play nothing, and only keep the state the scripts set and read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Behaviour
	{
		List<string> set = new List<string>();

		/// <summary>
		/// Any name is accepted here, unlike Unity, which warns about a parameter the controller
		/// does not define.
		/// </summary>
		public void SetBool(string name, bool value)
		{
			set.Remove(name);
			if (value)
				set.Add(name);
		}

		public bool GetBool(string name) => set.Contains(name);

		/// <summary>A trigger reads as true through GetBool once set.</summary>
		public void SetTrigger(string name) => SetBool(name, true);
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Texture : Object { }

	public class Sprite : Object { }

	public class Material : Object
	{
		public Texture mainTexture;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction listeners;

		public void AddListener(UnityAction call) => listeners += call;
		public void RemoveListener(UnityAction call) => listeners -= call;
		public void Invoke() => listeners?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite overrideSprite;
		public float fillAmount = 1f;

		/// <summary>
		/// This stub leaves the size unchanged, unlike Unity, which resizes the RectTransform to
		/// the sprite's native pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}
