/*
 * Publishes the inspector-assigned skill and effect prefab arrays as static tables on Start.
 */
using UnityEngine;

public class SkillDataBaseScript : MonoBehaviour {
	public static GameObject[] SkillDB;
	public GameObject[] _SkillDB;
	public static GameObject[] EffectDB;
	public GameObject[] _EffectDB;

	void Start () {
		SkillDB = _SkillDB;
		EffectDB = _EffectDB;
	}
}
