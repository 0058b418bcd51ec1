/*
 * Moves its drag point to a given color's hue and broadcasts the dragged x position as the new
 * hue.
 */
using UnityEngine;

public class ColorHuePicker : MonoBehaviour {

	void SetColor(HSBColor color)
    {
        SendMessage("SetDragPoint", new Vector3(color.h, 0, 0));
    }

    void OnDrag(Vector3 point)
    {
        transform.parent.BroadcastMessage("SetHue", point.x);
    }
}
