// Stand-in for the engine: Gradient (colour and alpha keys interpolated linearly, each on its own).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		/// <summary>
		/// The key arrays are kept and handed back as the same instances, so editing an element
		/// changes the gradient; Unity's getters return copies.
		/// </summary>
		public GradientColorKey[] colorKeys { get; set; } = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		public GradientAlphaKey[] alphaKeys { get; set; } = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

		public Color Evaluate(float time)
		{
			Color c = Color.white;
			int n = colorKeys.Length, i = 0;
			if (n > 0)
			{
				while (i < n - 1 && time >= colorKeys[i + 1].time) i++;
				c = i == n - 1 || time <= colorKeys[i].time ? colorKeys[i].color
					: Color.Lerp(colorKeys[i].color, colorKeys[i + 1].color, (time - colorKeys[i].time) / (colorKeys[i + 1].time - colorKeys[i].time));
			}
			n = alphaKeys.Length; i = 0;
			if (n > 0)
			{
				while (i < n - 1 && time >= alphaKeys[i + 1].time) i++;
				c.a = i == n - 1 || time <= alphaKeys[i].time ? alphaKeys[i].alpha
					: Mathf.Lerp(alphaKeys[i].alpha, alphaKeys[i + 1].alpha, (time - alphaKeys[i].time) / (alphaKeys[i + 1].time - alphaKeys[i].time));
			}
			return c;
		}
	}
}
