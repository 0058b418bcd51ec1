/*
 * Scene 1, the character creator: GM with CreatingCharacterColor, the preview pony, the colour
 * picker with its indicator and hue strip, the face slider, the cutie-mark grid and the buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void Creator()
	{
		Camera();
		GameObject gm = Obj("GM", null, typeof(CreatingCharacterColor), typeof(NetworkView));
		Network.AllocateSceneView(gm.GetComponent<NetworkView>());
		CreatingCharacterColor creator = gm.GetComponent<CreatingCharacterColor>();
		GameObject pony = Pony("Preview", false);
		Transform look = pony.transform.Find("CharacterPrefab/CharacterPrefabAnim");

		GameObject picker = Obj("ColorPicker", null, typeof(ColorPicker));
		GameObject indicator = Obj("Indicator", picker.transform, typeof(SpriteRenderer), typeof(ColorIndicator));
		indicator.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
		Obj("HueStrip", picker.transform, typeof(Draggable), typeof(ColorHuePicker));

		Set(creator, "CharPrefab", look);
		for (int i = 0; i < 4; i++) Set(creator, "CP" + i, Obj("CP" + i, null));
		Set(creator, "indic", indicator.GetComponent<ColorIndicator>());
		Set(creator, "picker", picker.GetComponent<ColorPicker>());
		Set(creator, "snout", look.Find("Ear/Main/Snout").gameObject);
		Set(creator, "eye", look.Find("Ear/Main/Eye").gameObject);
		Set(creator, "CMgo", look.Find("Cutiemark").gameObject);
		Set(creator, "_char", pony.GetComponent<CharacterColorManager>());
		Set(creator, "slid", Obj("FaceSlider", null, typeof(Slider)).GetComponent<Slider>());
		Set(creator, "_butt", Button("SecondMane", null, creator, "SetColorMode", 3).GetComponent<Button>());

		GameObject toggle = Obj("CutiemarkToggle", null, typeof(Toggle));
		Obj("Seleciton", toggle.transform, typeof(Image));
		GameObject grid = Obj("Cutiemarks", null, typeof(ToggleGroup), typeof(CutiemarkChoosingScript));
		CutiemarkChoosingScript marks = grid.GetComponent<CutiemarkChoosingScript>();
		marks.prefab = Engine.Prefab(toggle);
		marks._group = grid.GetComponent<ToggleGroup>();
		marks._sc = creator;

		Button("ManeNext", null, creator, "ChangeMane", 1);
		Button("ManeBack", null, creator, "ChangeMane", 0);
		Button("TailNext", null, creator, "ChangeTail", 1);
		Button("TailBack", null, creator, "ChangeTail", 0);
		for (int r = 1; r <= 3; r++) Button("Race" + r, null, creator, "ChangeRace", r);
		Button("Female", null, creator, "ChangeSex", 0);
		Button("Male", null, creator, "ChangeSex", 1);
		Button("Coat", null, creator, "SetColorMode", 0);
		Button("ManeColor", null, creator, "SetColorMode", 1);
		Button("EyeColor", null, creator, "SetColorMode", 2);
		Button("SubMane", null, creator, "CheckSubMane", 0);
		Button("StartGame", null, creator, "StartGame");
	}
}
