/*
 * Unity component holding a single per-instance player-control flag.
 */
using UnityEngine;

public class PlayerVariables : MonoBehaviour
{
    /// <summary>
    /// Not static; starts false unless set in the Inspector.
    /// </summary>
    public bool _inControl;
}
