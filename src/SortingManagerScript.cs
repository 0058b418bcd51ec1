/*
 * Sets z to y - 10 + SubValue each frame: y 2 with SubValue 0 gives z -8.
 */
using UnityEngine;

public class SortingManagerScript : MonoBehaviour {

    [SerializeField]
    private float SubValue;

    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, -10 + transform.position.y + SubValue);
    }
}
