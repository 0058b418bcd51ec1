/*
 * Holds a basic-attack sprite object assigned in the inspector; no method here reads it.
 */
using UnityEngine;

public class CustomGraphic : MonoBehaviour 
{
    [SerializeField]
    public GameObject BasicAttackSprite;

    public CustomGraphic()
	{
	}
}
