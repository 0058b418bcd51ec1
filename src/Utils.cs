using UnityEngine;

public class Utils : MonoBehaviour {
	public static float GetRange(Vector3 One, Vector3 Sec) {
		return Vector2.Distance(new Vector2(One.x, One.y), new Vector2(Sec.x, Sec.y));
	}
}
