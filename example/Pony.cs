/*
 * The pony's parts and the units' prefabs, named as the scripts find them.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static GameObject Sprite(string name, Transform parent) => Obj(name, parent, typeof(SpriteRenderer));

	// The pony's look: CharacterPrefab with its animation child and every part the colour, mane and
	// eye scripts look up. In the world its collider takes the mouse (MouseOverScript).
	public static GameObject Pony(string name, bool world)
	{
		GameObject body = Obj(name, null);
		GameObject cp = Obj("CharacterPrefab", body.transform, typeof(AnimationManager), typeof(BoxCollider));
		cp.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1, 1);
		cp.GetComponent<BoxCollider>().center = new Vector3(0, 0.4f, 0);
		if (world) cp.AddComponent<MouseOverScript>();
		if (world) cp.AddComponent<LunaAnimationSettings>();
		GameObject anim = Obj("CharacterPrefabAnim", cp.transform, typeof(SubAnimManager), typeof(Animator), typeof(SpriteRenderer), typeof(CastClip));
		Transform tail = Obj("Tail", anim.transform).transform;
		Sprite("TailMain", tail);
		Sprite("TailSub", tail);
		Transform main = Obj("Main", Obj("Ear", anim.transform).transform, typeof(Animator)).transform;
		Transform mane = Sprite("Mane", main).transform;
		Sprite("ManeSub", mane);
		Sprite("ManeSubBack", mane);
		GameObject eye = Obj("Eye", main, typeof(Animator));
		if (world) eye.AddComponent<EyeEmotionsManager>();
		foreach (string part in new[] { "EyeColor", "EyeSuperBack", "EyeSmalLLashes", "EyeLashes", "EyeFront" }) Sprite(part, eye.transform);
		foreach (string part in new[] { "Face", "Ear", "Horn_0", "Horn_1" }) Sprite(part, main);
		GameObject snout = Obj("Snout", main, typeof(SpriteRenderer), typeof(Animator));
		Obj("SnoutPos", main).transform.localPosition = new Vector3(0.3f, 0.1f, 0);
		Obj("MagicAnchor", main).transform.localPosition = new Vector3(0.1f, 0.4f, 0);
		foreach (string part in new[] { "BackLeg", "secondbackleg", "Wing", "Cutiemark" }) Sprite(part, anim.transform);
		Obj("_target", anim.transform);

		body.AddComponent<CharacterColorManager>();
		body.AddComponent<EyeManager>();
		Set(body.GetComponent<CharacterColorManager>(), "snout", snout);
		Set(body.GetComponent<CharacterColorManager>(), "eye", eye);
		EyeManager eyes = body.GetComponent<EyeManager>();
		Set(eyes, "EyeFront", eye.transform.Find("EyeFront"));
		Set(eyes, "EyeColor", eye.transform.Find("EyeColor"));
		Set(eyes, "Eye", eye.transform);
		Set(eyes, "Face", main.Find("Face"));
		Set(eyes, "Main", main);
		Set(eyes, "AMbody", cp);
		eyes.SoloLook = !world;
		return body;
	}

	// A unit of the world: what moving, fighting and the AI need, with its stat preset and skills.
	// The hitbox, bars, buffs and name plate are the prefabs GameBodyVars makes its own.
	public static GameObject Unit(string name, GameObject look, Type preset, params GameObject[] skills)
	{
		GameObject u = look ?? Obj(name, null);
		u.name = name;
		if (look == null)
		{
			GameObject cp = Obj("CharacterPrefab", u.transform, typeof(AnimationManager), typeof(BoxCollider), typeof(MouseOverScript));
			cp.GetComponent<BoxCollider>().center = new Vector3(0, 0.3f, 0);
			Obj("_target", Obj("CharacterPrefabAnim", cp.transform, typeof(SubAnimManager), typeof(Animator), typeof(SpriteRenderer), typeof(CastClip)).transform);
		}
		foreach (Type t in new[] { typeof(NetworkView), typeof(Rigidbody2D), typeof(defaultBodyVars), typeof(GameBodyVars), typeof(ObjectMovingRules),
			typeof(CharacterStats), typeof(PersonalBubbleManager), typeof(AIManager), typeof(PlayerVariables), typeof(SkillManager), preset })
			u.AddComponent(t);
		defaultBodyVars d = u.GetComponent<defaultBodyVars>();
		d.anim = u.transform.Find("CharacterPrefab/CharacterPrefabAnim").GetComponent<Animator>();
		d.MagicAnchor = u.transform.Find("CharacterPrefab/CharacterPrefabAnim/Ear/Main/MagicAnchor")?.gameObject;
		d.IsAPlayer = look != null;
		d.SideLook = -1;
		GameBodyVars v = u.GetComponent<GameBodyVars>();
		Set(v, "_hitBoxMain", unitParts[0]);
		Set(v, "_BarsMain", unitParts[1]);
		Set(v, "BuffManager", unitParts[2]);
		Set(v, "ShowName", unitParts[3]);
		u.GetComponent<SkillManager>().skills = Array.ConvertAll(skills, s => s.transform);
		return Engine.Prefab(u);
	}

	static GameObject[] unitParts;

	// The prefabs every unit instantiates in GameBodyVars.Awake.
	static void UnitParts()
	{
		GameObject hit = Obj("FullBlackCircle", null);
		GameObject box = Obj("Hitbox", hit.transform, typeof(CircleCollider2D));
		box.tag = "Player";
		box.layer = 11;
		box.GetComponent<CircleCollider2D>().radius = 0.3f;
		box.transform.localPosition = new Vector3(0, 0.25f, 0);
		box.GetComponent<CircleCollider2D>().isTrigger = true;
		Sprite("_1", hit.transform);
		Sprite("_2", hit.transform);
		GameObject bars = Obj("Bars", null);
		foreach (string part in new[] { "Bars_health", "Bars_background", "Bars_mana" }) Sprite(part, bars.transform);
		GameObject buffs = Obj("BuffManager", null, typeof(BuffStun), typeof(BuffManaRegen), typeof(BuffHealthRegen));
		GameObject plate = NamePlate("NameText");
		unitParts = new[] { Engine.Prefab(hit), Engine.Prefab(bars), Engine.Prefab(buffs), Engine.Prefab(plate) };
	}

	// A name plate or bubble text: TextText parents it to the Canvas and places its two marks.
	static GameObject NamePlate(string name)
	{
		GameObject plate = Obj(name, null, typeof(Text), typeof(Animator), typeof(TextText));
		Obj("ChooseSpriteLeft", plate.transform);
		Obj("ChooseSpriteRight", plate.transform);
		return plate;
	}
}
