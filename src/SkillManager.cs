/*
 * Awake instantiates each skill prefab as a child and sets its SkillVars.skillNum to its array
 * index, which then names that skill's icon.
 */
using UnityEngine;

public class SkillManager : MonoBehaviour 
{

	[SerializeField]
	public Transform[] skills;
	public Transform[] _scriptSkills;
	// Use this for initialization
	void Awake () 
	{
		_scriptSkills = new Transform[skills.Length];
		for (int i = 0; i <= skills.Length-1;i++)
		{
			_scriptSkills[i] = (Transform)Instantiate(skills[i]);
			_scriptSkills[i].parent = transform;
			_scriptSkills[i].GetComponent<SkillVars>().skillNum = i;
		}
	}
	

}
