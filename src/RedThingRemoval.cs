/*
 * Destroys its own GameObject when Die runs. SendAoE schedules this through Invoke.
 */
using UnityEngine;

public class RedThingRemoval : MonoBehaviour {

    public void Die()
    {
        Destroy(gameObject);
    }
}
