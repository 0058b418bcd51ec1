/*
 * Has no behaviour: Start and Update are empty.
 */
using UnityEngine;

public class SlowingSkillProjectileScript : MonoBehaviour {

	void Start () 
    {
	}

	void Update () 
    {
	}

}
