/*
 * Plug-in stand-in for the colour picker's HSBColor: a colour as hue, saturation, brightness and
 * alpha, each 0..1, converted to and from RGB.
 */
using UnityEngine;

[System.Serializable]
public struct HSBColor
{
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a = 1f)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public static HSBColor FromColor(Color color)
	{
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float d = max - min;
		float h = 0;
		if (d > 0)
		{
			if (max == color.r) h = (color.g - color.b) / d;
			else if (max == color.g) h = 2 + (color.b - color.r) / d;
			else h = 4 + (color.r - color.g) / d;
			h /= 6;
			if (h < 0) h += 1;
		}
		return new HSBColor(h, max > 0 ? d / max : 0, max, color.a);
	}

	public Color ToColor()
	{
		float hh = (h - Mathf.Floor(h)) * 6;
		int sector = Mathf.FloorToInt(hh);
		float f = hh - sector;
		float p = b * (1 - s), q = b * (1 - s * f), t = b * (1 - s * (1 - f));
		switch (sector)
		{
			case 0: return new Color(b, t, p, a);
			case 1: return new Color(q, b, p, a);
			case 2: return new Color(p, b, t, a);
			case 3: return new Color(p, q, b, a);
			case 4: return new Color(t, p, b, a);
			default: return new Color(b, p, q, a);
		}
	}
}
