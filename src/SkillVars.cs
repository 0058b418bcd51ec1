/*
 * Holds the state shared between input, network and a skill script: other code sets the trigger
 * flags and target fields, and the skill's FixedUpdate consumes and clears them.
 */
using UnityEngine;

public class SkillVars : MonoBehaviour {


	[SerializeField]
	private Transform _Icon;


    public int AgrID = -1;

	public bool triggeredClient;
	public bool triggered;
	public bool triggeredServer;
	public bool stunTrigger;
	public bool stopTrigger;
	public bool SpriteTrigger;
	public int TargetID;
	public int skillNum;
	public Vector2 _Vector;
	public float _x;
	public float _y;

	public int Stage;


	public bool onCooldown;
	public bool RepeatBlock = false;
	public bool Repeat = false;

	public int level = 0;


    private SubAnimManager _sub;
    public Transform NewIcon;

    public int ultimate = 0;

	// Use this for initialization
	void Start () 
	{
	}

	/// <summary>
	/// Places the icon by slot ID, 1 unit apart starting 0.51 left of the camera, so slot 2 sits
	/// 1.49 to the right. It names the icon by skillNum so the skill can find it, and sets
	/// SpriteTrigger so the skill loads the icon's picture.
	/// </summary>
	public void Dispence(int ID)
	{
		NewIcon = (Transform)Instantiate(_Icon);
		NewIcon.parent = Camera.main.transform.Find ("UI");
		Camera.main.transform.Find ("UI").transform.localScale = Vector3.one * 0.8f;
		NewIcon.transform.position = new Vector3(ID - 0.51f, -4.25f, 90f) + new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y);
		NewIcon.GetComponent<SkillIconScript>().ID = ID;
		NewIcon.transform.localScale = new Vector3(2.5f, 2.5f);
		NewIcon.name = "Skill" + skillNum.ToString();
		SpriteTrigger = true;
	}
}
