/*
 * Holds the values that the character's animation clips key on CharacterPrefabAnim: Loaded marks
 * the end of a cast (AnimationManager copies it into _casted), and EyeManager places the face from
 * NeckOn, Addf, Turnable, Side and ZeroPos.
 */
using UnityEngine;

public class SubAnimManager : MonoBehaviour {
	public bool Loaded;
	public bool NeckOn;
	public float Addf;
	public bool Turnable;
	public bool Side;
	public bool ZeroPos;
}
