/*
 * Keeps the colour from the latest OnColorChange message and draws it each GUI pass as an RGB hex
 * label to the right of the screen centre.
 */
using UnityEngine;
using System;

public class ExampleColorReceiver : MonoBehaviour {
	Color color;
	
	// Messages sent across all objects with this script, with the same parameter.
	void OnColorChange (HSBColor color) {
		this.color = color.ToColor();
	}
	
	// Display it as a hex string.
	void OnGUI () {
		Rect pixelRect = Camera.main.pixelRect;
		Rect r1 = new Rect(pixelRect.center.x + pixelRect.height/6 + 50, pixelRect.center.y, 100, 100);
		GUI.Label(r1, "#" + ToHex(color.r) + ToHex(color.g) + ToHex(color.b));
	}
	
	// Convert from 0..1 to 0..FF.
	string ToHex(float n) {
		// The value is truncated, not rounded: 0.5 gives 127, which is "7F", and 0.02 gives 5,
		// padded to "05".
		return ((int)(n * 255)).ToString("X").PadLeft(2, '0');
	}
}
