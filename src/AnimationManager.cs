/*
 * Drives a character's Animator from state held on the parent's defaultBodyVars, and keeps this
 * object mirrored and placed relative to that parent. Awake caches components from the
 * "CharacterPrefabAnim" child and from the parent, so both must exist before the first frame. Each
 * physics step does three things in order: it clears a pairing whose partner slot in GameFrame's
 * player list is empty, it flips to match SideLeft, and then it either pushes walk state and speed
 * or fires a one-shot animation requested through AnimationStart. Update only chooses the extra
 * flying height that _refreshPos applies.
 */
using UnityEngine;

public class AnimationManager : MonoBehaviour {
	public float _offValueX=0f;
	public float _offValueY=0f;

	public float sub_offValueY;
	
	public float ScaleX = 1;
	public float ScaleY = 1;

	public int _side;
    public bool _casted = false;
    PlayerVariables playerVars;
	Vector3 theScale;

	defaultBodyVars bodyVars;
	public bool facingRight;
	public SubAnimManager _sub;

	public Animator anim;

	void Awake() {

		_sub=transform.Find("CharacterPrefabAnim").GetComponent<SubAnimManager>();
		playerVars = transform.parent.gameObject.GetComponent<PlayerVariables>();
		bodyVars = transform.parent.gameObject.GetComponent<defaultBodyVars>();
		anim = transform.Find("CharacterPrefabAnim").GetComponent<Animator>();
	}

	void Start() {

		anim.SetBool("Agro", true);
	}



	void Update() {
		if (bodyVars.Flying) {
			// Adds one unit of height while flying; it takes effect only when _refreshPos next
			// runs.
			sub_offValueY=1f;
		}else{
			sub_offValueY=0f;
		}
	}

	void FixedUpdate() {

        // A partner index that points at an empty player slot is reset here, before the code below
        // dereferences that slot.
        if (bodyVars.EmotionPartner >= 0 
            && GameFrame.ThisGameFrame.players[bodyVars.EmotionPartner] == null) {
			bodyVars.EmotionPartner = -1;
            bodyVars.eyeMood = 0;
            bodyVars.Go = 1;
            bodyVars.CancelAnimation(false);
			bodyVars.pinned=false;
		}

		//FlipCheck
		if (bodyVars.SideLeft == false && facingRight == false) {
			// In sync means SideLeft is the opposite of facingRight; when the two agree, Flip
			// brings both back into step.
			Flip();
		} else if (bodyVars.SideLeft == true && facingRight == true) {
			Flip();
		}

		if (bodyVars.AnimationStart == false) {
			// A nonzero Go cancels any paired animation on both sides. The partner is cleared
			// first, while the index is still valid, and only then is ours set to -1.
			if (bodyVars.Go != 0) {
				bodyVars.pinned=false;
				// For example, a CurrentSpeed of 2 gives an Animator speed of 1.42.
				anim.speed = 0.71f * bodyVars.CurrentSpeed;
				if (bodyVars.EmotionPartner >= 0) {
					GameFrame.ThisGameFrame.players[bodyVars.EmotionPartner].GetComponent<defaultBodyVars>().EmotionPartner=-1;
					GameFrame.ThisGameFrame.players[bodyVars.EmotionPartner].GetComponent<defaultBodyVars>().finishAnim=true;
					GameFrame.ThisGameFrame.players[bodyVars.EmotionPartner].GetComponent<defaultBodyVars>().CancelAnimation(false);
                    GameFrame.ThisGameFrame.players[bodyVars.EmotionPartner].GetComponent<defaultBodyVars>().snoutMood = 0;
                    bodyVars.EmotionPartner = -1;
					bodyVars.CancelAnimation(false);					
				}
			}
			// _side is +1 when facing right and -1 when facing left; _refreshPos uses it to mirror
			// the offset and the scale.
			_side=facingRight ? 1 : -1;
			anim.SetInteger("Go", bodyVars.Go);
			_casted = _sub.Loaded;
		} else {
			// Whichever branch runs, AnimationStart is cleared, so each request is used once; a
			// dead body starts only animation type 15.
			if (bodyVars.GetComponent<GameBodyVars>().Dead==false || bodyVars.AnimationType==15) {
				anim.SetInteger("Go", bodyVars.Go);
				anim.speed = 1f;
				// The stale FinishT is cleared before StartAnimation so an earlier finish request
				// cannot end the new animation at once.
				anim.ResetTrigger("FinishT");
				// The integer overload excludes the upper bound, so Rand is 0, 1 or 2.
				anim.SetInteger("Rand", Random.Range(0,3));
				anim.SetInteger("AnimationToStart", bodyVars.AnimationType);
				anim.SetTrigger("StartAnimation");
				bodyVars.AnimationStart = false;
			} else {
				Debug.Log("test4");
				bodyVars.AnimationStart = false;
			}
		}
		if (bodyVars.finishAnim) {
			anim.SetTrigger("FinishT");
			bodyVars.finishAnim=false;
		}
	}

	/// <summary>
	/// Flips facingRight and mirrors localScale.x, then _refreshPos sets the scale again from
	/// _side, which only FixedUpdate updates.
	/// </summary>
	public void Flip() {
		bodyVars.SideLeft = facingRight;
		facingRight = !facingRight;
		theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
		_refreshPos();
		
	}

	public void _refreshPos() {
		// Moves halfway to the target on each call. For example, parent x 10, _offValueX 0.5 and
		// _side -1 give a target of 9.5, so from 9 the object moves to 9.25.
		transform.position = Vector3.Lerp(transform.position, new Vector3(transform.parent.transform.position.x + (_offValueX * _side), transform.parent.transform.position.y + (_offValueY+sub_offValueY), transform.position.z),0.5f);
		// Facing right (_side 1) gives a negative x scale of -ScaleX.
		transform.localScale = new Vector3(- ScaleX * _side, ScaleY, 1);
	}
}
