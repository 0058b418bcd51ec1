/*
 * Drives the character creation screen. On start it asks the server for this player's stored
 * character, applies local defaults and passes colour picker changes to indic. UI buttons call the
 * Change* and SetColorMode methods, which update the fields here and forward to the
 * CharacterColorManager preview. SetColors clamps the colours and paints them onto CharPrefab's
 * child renderers. StartGame sends every choice as one '#'-separated string built by GetAllInfo,
 * and SendCharacterInfo parses a string in that same layout back into the fields and the preview.
 */
using UnityEngine;
using UnityEngine.UI;
public class CreatingCharacterColor : MonoBehaviour {
	
	public Transform CharPrefab;
	/// <summary>
	/// Which colour the picker edits, as set by SetColorMode: 0 coat, 1 mane, 2 eye, 3 second mane.
	/// </summary>
	public int CurrentMode;
	public GameObject CP1;
	public GameObject CP2;
	public GameObject CP0;
	public GameObject CP3;
	public Color ManeColor;
	public Color CoatColor;
	public Color EyeColor;
	public Color ManeColor2;

	/// <summary>
	/// Mane and Tail are indexes that ChangeMane and ChangeTail clamp to
	/// 0..ManesDatabase.global.Amount-1. Male is 1 for male and 0 otherwise.
	/// </summary>
	public int Mane = 1;
	public int Tail = 1;
	public int Male;
	public int CM = 1;

	public ColorIndicator indic;
	public ColorPicker picker;
	public int Race;

	private Vector3 ColorPos = new Vector3(130, 220, -9.999504f);

	/// <summary>
	/// When false, RefreshColors paints ManeColor into the second mane slot as well, so ManeColor2
	/// ends up equal to ManeColor.
	/// </summary>
	public bool SubMode = false;

	[SerializeField] private GameObject snout, eye, CMgo;
	[SerializeField] private CharacterColorManager _char;
	[SerializeField] private Button _butt;
	[SerializeField] private Slider slid;

	private void Awake(){
	}

	void Start () {
		SubMode = true;
		// Legacy RPCs are matched by method name on scripts that share the NetworkView, so
		// RequestChar has an empty local declaration at the end of this class.
		GetComponent<NetworkView>().RPC("RequestChar", RPCMode.Server, StaticNetInfo.id);
		_char.ChangeMane(Mane);
		_char.ChangeTail(Tail);
		// Starting state: the picker edits the coat, sex is 0 (not male) and race is 3.
		SetColorMode(0);
		ChangeSex(0);
		ChangeRace(3);
		picker.onValueChanged.AddListener(delegate(Color color)
		{
			Debug.Log("test");
			indic.ApplyColor(color);
		});
	}

	private void Update(){
		// Copied every frame, so the slider is the only source of _add2 while this screen runs.
		// EyeManager adds _add2 to the face's vertical position, and GetAllInfo sends it as field
		// 8.
		_char.GetComponent<EyeManager>()._add2 = slid.value;
	}
	/// <summary>
	/// The argument is ignored and each call flips SubMode. Turning it off disables the second-mane
	/// button, repaints both mane slots with ManeColor and moves the picker back to the coat, so it
	/// is no longer left on mode 3.
	/// </summary>
	public void CheckSubMane(int a){
		if(SubMode == false){
			SubMode = true;
			_butt.interactable = true;
		}else {
			SubMode = false;
			_butt.interactable = false;
			SetColors(ManeColor, CoatColor, EyeColor, ManeColor);
			SetColorMode(0);
		}
	}
	public void ChangeCM(int a){
		CM = a;
		_char.ChangeCM(a);
	}

	public void ChangeMane(int a){
		// Only a == 1 steps forward and any other value steps back. At the ends the clamp holds
		// the index: with Amount 5, Mane 4 becomes 5 and is clamped back to 4.
		if(a == 1) { Mane ++; }else{ Mane --; }
		if(Mane >=ManesDatabase.global.Amount) Mane = ManesDatabase.global.Amount - 1;
		if(Mane < 0) Mane = 0;
		_char.ChangeMane(Mane);
	}

	public void ChangeTail(int a){
		if(a == 1) { Tail ++; }else{ Tail --; }
		if(Tail >=ManesDatabase.global.Amount) Tail = ManesDatabase.global.Amount - 1;
		if(Tail < 0) Tail = 0;
		_char.ChangeTail(Tail);
	}

	public void ChangeRace(int a){
		_char.ChangeRace(a);
		Race = a;
	}

	public void ChangeSex(int a){
		bool male = a == 1;
		snout.GetComponent<Animator>().SetBool("Male", male);
		eye.GetComponent<Animator>().SetBool("Male", male);
		Male = a;
	}

	/// <summary>
	/// Each RGB channel is raised to at least 0.1, so (0,0,0) is stored as (0.1,0.1,0.1); alpha is
	/// untouched. The clamped values are kept in the fields, so GetAllInfo sends them.
	/// </summary>
	public void SetColors(Color Mane, Color Coat, Color Eye, Color Mane2){
		ManeColor = Mane;
		CoatColor = Coat;
		EyeColor = Eye;
		ManeColor2 = Mane2;

		if(ManeColor.r < 0.1f) ManeColor.r = 0.1f;
		if(ManeColor.g < 0.1f) ManeColor.g = 0.1f;
		if(ManeColor.b < 0.1f) ManeColor.b = 0.1f;

		if(CoatColor.r < 0.1f) CoatColor.r = 0.1f;
		if(CoatColor.g < 0.1f) CoatColor.g = 0.1f;
		if(CoatColor.b < 0.1f) CoatColor.b = 0.1f;

		if(EyeColor.r < 0.1f) EyeColor.r = 0.1f;
		if(EyeColor.g < 0.1f) EyeColor.g = 0.1f;
		if(EyeColor.b < 0.1f) EyeColor.b = 0.1f;

		if(ManeColor2.r < 0.1f) ManeColor2.r = 0.1f;
		if(ManeColor2.g < 0.1f) ManeColor2.g = 0.1f;
		if(ManeColor2.b < 0.1f) ManeColor2.b = 0.1f;

		// These child names are fixed paths under CharPrefab, and Transform.Find returns null if a
		// name changes. Mane colour goes to the tail, the mane and Horn_0; eye colour goes only to
		// EyeColor; coat colour goes to everything else.
		CharPrefab.Find("Tail").Find("TailMain").GetComponent<Renderer>().material.color = ManeColor;
		CharPrefab.Find("Tail").Find("TailSub").GetComponent<Renderer>().material.color = ManeColor2;
		CharPrefab.Find("Ear").Find("Main").Find("Mane").GetComponent<Renderer>().material.color = ManeColor;
		CharPrefab.Find("Ear").Find("Main").Find("Mane").Find("ManeSub").GetComponent<Renderer>().material.color = ManeColor2;
		CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeColor").GetComponent<Renderer>().material.color = EyeColor;
		CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeSuperBack").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Ear").Find("Main").Find("Eye").Find("EyeSmalLLashes").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Ear").Find("Main").Find("Face").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Ear").Find("Main").Find("Ear").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("BackLeg").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Ear").Find("Main").Find("Horn_0").GetComponent<Renderer>().material.color = ManeColor;
		CharPrefab.Find("Ear").Find("Main").Find("Horn_1").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Ear").Find("Main").Find("Snout").GetComponent<Renderer>().material.color = CoatColor;
		CharPrefab.Find("Wing").GetComponent<Renderer>().material.color = CoatColor;
	}

	public void StartGame(){
		GetComponent<NetworkView>().RPC("SendCharacterInfo", RPCMode.Server, StaticNetInfo.id, GetAllInfo(), Network.player);
	}

	public void SetColorMode(int a){
		CurrentMode = a;
		// All four CP objects are moved far off screen at (-1000, -1000).
		CP0.transform.position = new Vector3(-1000, -1000, -100);
		CP1.transform.position = new Vector3(-1000, -1000, -100);
		CP2.transform.position = new Vector3(-1000, -1000, -100);
		CP3.transform.position = new Vector3(-1000, -1000, -100);

		// A mode outside 0..3 leaves the picker's current colour unchanged.
		if(a == 0) picker.CurrentColor = CoatColor;
		if(a == 1) picker.CurrentColor = ManeColor;
		if(a == 2) picker.CurrentColor = EyeColor;
		if(a == 3) picker.CurrentColor = ManeColor2;
	}
	public void RefreshColors(){
		// Alpha is forced to 1 before repainting, and SetColors then applies the 0.1 channel
		// floor.
		ManeColor.a = 1;
		CoatColor.a = 1;
		EyeColor.a = 1;
		ManeColor2.a = 1;
		if(SubMode == true) SetColors(ManeColor, CoatColor, EyeColor, ManeColor2);
		if(SubMode == false) SetColors(ManeColor, CoatColor, EyeColor, ManeColor);
	}

	string GetAllInfo(){
		// Ten fields in a fixed order: mane hex, coat hex, eye hex, race, male, mane index, tail
		// index, second-mane hex, _add2, CM. SendCharacterInfo reads them back by the same
		// indexes, so changing the order means changing both methods.
		return Utils.ColorToHex(ManeColor) + "#" + Utils.ColorToHex(CoatColor) + "#" +
		Utils.ColorToHex(EyeColor) + "#" + Race + "#" + Male + "#" + Mane + "#" + Tail + "#" + 
		Utils.ColorToHex(ManeColor2) + "#" + _char.GetComponent<EyeManager>()._add2 + "#" + CM;
	}
	[RPC] void AcceptedPlayer(Vector3 pos){ 
		// Stores the spawn position for the next scene, then loads level 2.
		StaticNetInfo.InitialPosition = pos;
		Application.LoadLevel(2);
	}
	[RPC] void SendCharacterInfo(int id, string info, NetworkPlayer sender){ 
		Debug.Log(id + " " + info);
		// A string with fewer than ten fields throws IndexOutOfRangeException. A malformed number
		// makes int.Parse or float.Parse throw.
		string[] fields = info.Split(new char[]{'#'});
		ManeColor = Utils.HexToColor(fields[0]);
		CoatColor = Utils.HexToColor(fields[1]);
		EyeColor = Utils.HexToColor(fields[2]);
		Race = int.Parse(fields[3]);
		ChangeSex(int.Parse(fields[4]));
		
		// Unlike ChangeMane and ChangeTail, these indexes are not clamped against ManesDatabase.
		_char.ChangeMane(int.Parse(fields[5]));
		Mane = int.Parse(fields[5]);
		_char.ChangeTail(int.Parse(fields[6]));
		Tail = int.Parse(fields[6]);

		ManeColor2 = Utils.HexToColor(fields[7]);

		_char.GetComponent<EyeManager>()._add2 = float.Parse(fields[8]);
		// The slider is set as well, because otherwise Update would overwrite _add2 with the old
		// slider value on the next frame.
		slid.value = float.Parse(fields[8]);

		CM = int.Parse(fields[9]);
		ChangeCM(CM);

		ChangeRace(Race);
		// The colour fields were assigned directly above, so this call is what repaints the model
		// and applies the alpha and 0.1 floor.
		RefreshColors();

		Debug.Log(ManeColor);
		
		// When the mane is (0.6, 0.6, 0.6) and the eye matches it, all four colours are replaced
		// with random ones. These pass through SetColors, so each channel ends up in 0.1..1.
		if(ManeColor == new Color(0.6f, 0.6f, 0.6f) && ManeColor == EyeColor){
			SetColors(new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f)), 
			          new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f)), 
			          new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f)), 
			          new Color(Random.Range(0f,1f),Random.Range(0f,1f),Random.Range(0f,1f)));
		}
	}
	[RPC] void RequestChar(int z){
	}
}
