/*
 * Moves the eye highlight and iris toward a look point each frame. In SoloLook that point is the
 * mouse. Otherwise it is the body's target player, or else the mouse for the local player and an
 * eased LookPos for everyone else. GetVector turns the offset into a small displacement. Update
 * also places and mirrors the face (Main) from the facing side and AnimationManager's _sub flags.
 */
using UnityEngine;

public class EyeManager : MonoBehaviour {

	[SerializeField] private Transform EyeFront;
	[SerializeField] private Transform EyeColor;
	[SerializeField] private Transform Eye;
	[SerializeField] private Transform Face;
	[SerializeField] private Transform Main;
	
	/// <summary>
	/// Rest positions of the highlight and the iris; the displacement from GetVector is added to
	/// them.
	/// </summary>
	private Vector3 FrontDef = new Vector3(0.03f, -0.065f, -0.003f);
	private Vector3 ColorDef = new Vector3(0.03f, -0.035f, -0.002f);

	private AnimationManager _man;

	private int EyeTarget;

	private defaultBodyVars _body;

	[SerializeField] public float _add2 = 0.0f;
	private bool canSee;

	[SerializeField] private GameObject AMbody;

	private float maxRange = 0.033f;
	private float minRange = 0.010f;

	public bool SoloLook = false;
	public Vector3 LookPos;
	public Vector3 NewLookPos;

	void Awake(){
		_body = GetComponent<defaultBodyVars>();
		_man = AMbody.GetComponent<AnimationManager>();
		// For a standalone preview, every script on this object is disabled and then this one is
		// re-enabled. The scripts and collider on the child "CharacterPrefab", which must exist,
		// are disabled too.
		if(SoloLook){
			MonoBehaviour[] result = GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour script in result){
				script.enabled = false;
			}
			enabled = true;
			
			result = transform.Find("CharacterPrefab").GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour script in result){
				script.enabled = false;
			}
			transform.Find("CharacterPrefab").GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// The length is minRange + offset/150 with offset capped at 3, so 0.010 to 0.030. For example,
	/// p=(3,0) gives atan2=π/2, then 0 after subtracting π/2, which yields (0.03,0,0). p=(0,1)
	/// gives (0, about 0.0167, 0), so the result points the same way as p.
	/// </summary>
	private Vector3 GetVector(Vector2 p){
		float angle = Mathf.Atan2(p.x, p.y);
		float offset = p.magnitude;
		if(offset > 3) offset = 3;
		angle -= Mathf.PI / 2;
		return new Vector3(Mathf.Cos(angle) * (minRange + offset / 150), -Mathf.Sin(angle) * (minRange + offset / 150), 0);
	}
	void Update(){
		float x = Input.mousePosition.x;
		float y = Input.mousePosition.y;
		Vector2 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0));
		Vector2 p = new Vector2(mousePos.x - Eye.position.x, 
		                        mousePos.y - Eye.position.y);
		Vector2 toLook = mousePos;
		bool steady = false;
		Vector3 displacement = new Vector3();

		if(SoloLook){
			displacement = GetVector(p);
		}else{
			canSee = true;
			// canSee is cleared when the target slot is empty, so the target branches below skip
			// it. TargetID must still index inside players.
			if(_body.TargetID > -1){
				if(GameFrame.ThisGameFrame.players[_body.TargetID] == null) canSee = false;
			}
			// The local player looks at its target if there is one and otherwise keeps the mouse
			// offset.
			if(_body.ID == StaticNetInfo.id) {
				if(_body.TargetID >= 0 && canSee){
					p = new Vector2(GameFrame.ThisGameFrame.players[_body.TargetID].transform.position.x - Eye.position.x, 
					                GameFrame.ThisGameFrame.players[_body.TargetID].transform.position.y - Eye.position.y);
					toLook = GameFrame.ThisGameFrame.players[_body.TargetID].transform.position;
				}
				displacement = GetVector(p);
			} else {
				if(_body.TargetID >= 0 && canSee){
					p = new Vector2(GameFrame.ThisGameFrame.players[_body.TargetID].transform.position.x - Eye.position.x, 
					                GameFrame.ThisGameFrame.players[_body.TargetID].transform.position.y - Eye.position.y);
					toLook = GameFrame.ThisGameFrame.players[_body.TargetID].transform.position;
					displacement = GetVector(p);
				}else{
					// Each frame LookPos moves 7% of the remaining way toward NewLookPos, so the
					// easing speed depends on frame rate.
					LookPos = Vector3.Lerp(LookPos, NewLookPos, 0.07f);
					toLook = LookPos;
					displacement = GetVector(new Vector2(LookPos.x - Eye.position.x, LookPos.y - Eye.position.y));
				}
			}
		}


		float sep;
		if(AMbody.GetComponent<AnimationManager>()._sub.NeckOn == true){
			sep = AMbody.GetComponent<AnimationManager>()._sub.Addf;
		}else{
			sep = 0;
		}
		// sep is the extra vertical shift while the neck flag is on, and _add2 comes from the
		// creation slider.
		Vector3 RightPos = new Vector3(-0.1f, -0.121f + sep + _add2, Main.transform.localPosition.z);
		Vector3 LeftPos = new Vector3(-0.19f, -0.120f + sep + _add2, Main.transform.localPosition.z);
		Vector3 zeroPos = new Vector3(0, 0, Main.transform.localPosition.z);
		// mirrored flips the eye displacement horizontally. It starts true when facing side 1 and
		// flips whenever the face is turned toward the left position.
		bool mirrored = _man._side == 1;

		if(toLook != Vector2.zero && AMbody.GetComponent<AnimationManager>()._sub.Turnable){
			bool rightLook;
			// The look point counts as in front when it lies on the side the body faces, for
			// either facing direction.
			if((transform.position.x <= toLook.x && _man._side == 1) ||
			   (transform.position.x >= toLook.x && _man._side == -1)){
				rightLook = true;
			}else{
				rightLook = false;
			}
			if(AMbody.GetComponent<AnimationManager>()._sub.Side == false){
				if(rightLook){
					zeroPos = RightPos;
					Main.transform.localScale = new Vector3(-0.45f, 0.45f, 1);
				}else{
					zeroPos = LeftPos;
					Main.transform.localScale = new Vector3(0.45f, 0.45f, 1);
					mirrored = !mirrored;
				}
			}else{
				if(rightLook){
					zeroPos = LeftPos;
					Main.transform.localScale = new Vector3(-0.45f, 0.45f, 1);
				}else{
					zeroPos = RightPos;
					Main.transform.localScale = new Vector3(0.45f, 0.45f, 1);
					mirrored = !mirrored;
				}
			}
		}else{
			// When the face cannot turn, only the position depends on Side; the x scale is -0.45
			// in both cases.
			if(AMbody.GetComponent<AnimationManager>()._sub.Side){
				zeroPos = LeftPos;
				Main.transform.localScale = new Vector3(-0.45f, 0.45f, 1);
			}else{
				zeroPos = RightPos;
				Main.transform.localScale = new Vector3(-0.45f, 0.45f, 1);
			}
		}

		// The ZeroPos flag overrides every placement above and puts the face at its origin.
		if(AMbody.GetComponent<AnimationManager>()._sub.ZeroPos) zeroPos = new Vector3(0, 0, Main.transform.localPosition.z);
		Main.transform.localPosition = zeroPos;
		
		EyeFront.localPosition = FrontDef + Vector3.Scale(displacement, new Vector3(mirrored ? -1 : 1, 1, 1));
		// The iris moves 0.7 times as far as the highlight, and both take the flipped x when mirrored
		// is set.
		EyeColor.localPosition = ColorDef + Vector3.Scale(displacement, new Vector3(mirrored ? -0.7f : 0.7f, 0.7f, 1));
	}
}
