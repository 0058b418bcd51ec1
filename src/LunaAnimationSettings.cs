/*
 * Every physics step, copies the serialized X and Y offsets into the sibling AnimationManager and
 * asks it to refresh its position. Awake also caches the child Animator.
 */
using UnityEngine;

public class LunaAnimationSettings : MonoBehaviour {
	Animator anim;
	AnimationManager _manager;
	[SerializeField]
	float _xOFF;
	[SerializeField]
	float _yOFF;
	int Standing;
	int Walking;
	int StandingAgro;
	int StandingToFlyingTransition;
	int StandingToFlyingTransition2;
	int Flying;
	void Awake(){
		anim = transform.Find("CharacterPrefabAnim").GetComponent<Animator>();
		_manager = gameObject.GetComponent<AnimationManager>();
	}
	void FixedUpdate(){
		_manager._offValueY = _yOFF;
		_manager._offValueX = _xOFF;
		_manager._refreshPos();
	}
}
