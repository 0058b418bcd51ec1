/*
 * Plug-in stand-in for the colour picker's drag handle: SetDragPoint places the handle at a point
 * of its strip (0..1 on each axis), and a drag sends OnDrag with the point to the scripts beside it.
 */
using UnityEngine;

public class Draggable : MonoBehaviour
{
	public Vector3 point;

	void SetDragPoint(Vector3 p)
	{
		point = p;
	}

	public void Drag(Vector3 p)
	{
		point = p;
		SendMessage("OnDrag", p);
	}
}
