/*
 * Static helpers: planar distance, colour to and from six-digit hex, and parsing Vector3 text.
 * defaultBodyVars uses the last three to pack and unpack unit status strings.
 */
using UnityEngine;
using System.Globalization;

public class Utils : MonoBehaviour {
	public static float GetRange(Vector3 One, Vector3 Sec) {
		// z is ignored, so (0,0,5) and (3,4,-2) are 5 apart.
		return Vector2.Distance(new Vector2(One.x, One.y), new Vector2(Sec.x, Sec.y));
	}

	// Six hex digits, RRGGBB; alpha is not kept.
	public static string ColorToHex(Color c) {
		return ((int)Mathf.Round(Mathf.Clamp01(c.r) * 255)).ToString("X2") + ((int)Mathf.Round(Mathf.Clamp01(c.g) * 255)).ToString("X2")
			+ ((int)Mathf.Round(Mathf.Clamp01(c.b) * 255)).ToString("X2");
	}

	public static Color HexToColor(string hex) {
		// Alpha is always 1. "FF8000" gives (1, about 0.502, 0).
		int v = int.Parse(hex, NumberStyles.HexNumber);
		return new Color(((v >> 16) & 255) / 255f, ((v >> 8) & 255) / 255f, (v & 255) / 255f, 1);
	}

	// Reads what Vector3.ToString writes: "(x, y, z)".
	public static Vector3 getVector3(string s) {
		// Parsing is culture-invariant, so the decimal separator must be a dot.
		string[] p = s.Trim('(', ')', ' ').Split(',');
		return new Vector3(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture), float.Parse(p[2], CultureInfo.InvariantCulture));
	}
}
