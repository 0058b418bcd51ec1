/*
 * Rescales with camera zoom and screen height: size 11, 666 pixels and mult 0.5 give scale 1.
 */
using UnityEngine;

public class ScreenHeigthPositionAuto : MonoBehaviour
{
	public float mult = 0.5f;
	void LateUpdate ()
    {
		transform.localScale = Vector3.one * (Camera.main.orthographicSize / 5.5f) / (Camera.main.pixelHeight / 666.0f) * mult;
	}
}
