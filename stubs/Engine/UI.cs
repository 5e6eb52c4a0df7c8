// Stand-in for the Unity engine (not Unity): the UI and image-effect types the game's scripts use.
// They keep their state; nothing is drawn.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		/// <summary>The alpha a CrossFadeAlpha last faded toward.</summary>
		public float alpha = 1;
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		float _fillAmount = 1;
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Slider : Behaviour
	{
		public float value;
	}
}

namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : Behaviour { }
}
