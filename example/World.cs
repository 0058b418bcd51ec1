/*
 * Scene 2, the world ("OpenWorld"): GM with the game's frame, the network synchroniser and the
 * chats, _controls, the camera with its UI, the chat boxes, the arena invite and the prefabs that
 * the scripts instantiate: the player's body, the host's hero, creeps, a mob camp and a tower.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The player's body, which the game server also makes for other players.</summary>
	public static GameObject PlayerBody;

	static void World()
	{
		GameObject cam = Camera();
		Obj("UI", cam.transform);
		Transform canvas = Obj("Canvas", null).transform;
		Obj("Hider", null, typeof(SpriteRenderer));
		UnitParts();

		GameObject controls = Obj("_controls", null, typeof(Controls), typeof(MMOControls));
		controls.GetComponent<Controls>().ID = -1;
		GameObject gm = Obj("GM", null, typeof(NetworkView), typeof(GameFrame), typeof(NetWorkSyncher), typeof(ChatManager), typeof(SkillDataBaseScript));
		Network.AllocateSceneView(gm.GetComponent<NetworkView>());
		// As Unity's load order has it, the frame is there before the spells' data is read.
		GameFrame.ThisGameFrame = gm.GetComponent<GameFrame>();

		// The chat boxes: Test, for system lines, starts first, so the main box is ChatScript.TalkChat.
		ChatScript test = ChatBox("Test", canvas, false);
		ChatScript chat = ChatBox("Chat", canvas, true);
		chat.Test = test.gameObject;
		controls.GetComponent<MMOControls>().chat = chat;

		GameObject bubbleText = NamePlate("BubbleText");
		GameObject bubble = Obj("ChatBubble", null, typeof(ChatBubbleManager), typeof(ScreenHeigthPositionAuto));
		foreach (string part in new[] { "MainSquare", "LeftCircle", "RightCircle" }) Sprite(part, bubble.transform);
		Set(bubble.GetComponent<ChatBubbleManager>(), "tt", Engine.Prefab(bubbleText));
		Set(gm.GetComponent<NetWorkSyncher>(), "ChatBubble", Engine.Prefab(bubble));
		Set(gm.GetComponent<ChatManager>(), "ChatBubble", bubble);
		Set(gm.GetComponent<ChatManager>(), "_skin", new GUISkin());

		GameObject damage = Obj("DamageTextHolder", null);
		Obj("DamageText", damage.transform, typeof(TextMesh), typeof(MeshRenderer), typeof(DamageTextScript));
		gm.GetComponent<GameFrame>().DamageText = Engine.Prefab(damage);

		GameObject ask = Panel("AskPanel", canvas, true);
		AskPanel panel = ask.AddComponent<AskPanel>();
		Button("Yes", ask.transform, panel, "YesButton");
		Button("No", ask.transform, panel, "noButton");
		gm.GetComponent<NetWorkSyncher>().askPanel = panel;

		PlayerBody = Unit("Player", Pony("Player", true), typeof(CustomPlayerStats));
		Set(gm.GetComponent<NetWorkSyncher>(), "PlayerBody", PlayerBody);
		Sprite("Arrow", null).AddComponent<ArrowScript>();
		Spells(gm.GetComponent<SkillDataBaseScript>());
		Helpers();
		Host(gm);
	}

	// What the host needs: the hero with its skills, the creeps of both sides, a mob camp and a tower.
	static void Host(GameObject gm)
	{
		GameObject icon = Obj("SkillIcon", null, typeof(SkillIconScript));
		Obj("Iconlevel", Obj("IconLevelPlacement", icon.transform).transform, typeof(Animator));
		Sprite("SkillBackground", icon.transform);
		Engine.Prefab(icon);

		GameObject beam = Obj("Beam", null);
		Obj("LucentBeam", beam.transform, typeof(Animator), typeof(SpriteRenderer));
		GameObject shot = Obj("Basic", null, typeof(NetworkView), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(ProjectileBehaviour));
		shot.GetComponent<CircleCollider2D>().radius = 0.1f;
		Obj("BasicSprite", shot.transform, typeof(Animator), typeof(SpriteRenderer), typeof(CasterForInvis), typeof(DieClip));
		GameObject[] skills = {
			Skill("LunaBeam", typeof(LunaBeamScript), Engine.Prefab(beam), icon, 1, 0),
			Skill("SlowingShot", typeof(SlowingProjScript), Engine.Prefab(shot), icon, 0, 0),
			Skill("SlowingShot2", typeof(SlowingProjScript), shot, icon, 0, 0),
			Skill("SlowingShot3", typeof(SlowingProjScript), shot, icon, 0, 0),
			Skill("LunaBeamUltimate", typeof(LunaBeamScript), beam, icon, 0, 1) };
		GameObject hero = Unit("Hero", Pony("Hero", true), typeof(LunaVars), skills);
		hero.GetComponent<defaultBodyVars>().ShowName = "Luna";
		hero.GetComponent<GameBodyVars>().MaxExp = 50;
		Set(gm.GetComponent<NetWorkSyncher>(), "Hero", hero);

		GameObject attack = Engine.Prefab(Obj("Attack", null, typeof(SkillVars)));
		GameObject dota = Obj("DotaManager", null, typeof(GameDotaManager));
		Set(dota.GetComponent<GameDotaManager>(), "RadiantMeleeCreep", Unit("RadiantMeleeCreep", null, typeof(MeleeCreepsVars), attack).transform);
		Set(dota.GetComponent<GameDotaManager>(), "RadiantRadiantCreep", Unit("RadiantRangedCreep", null, typeof(RangedCreepVars), attack).transform);
		Set(dota.GetComponent<GameDotaManager>(), "DireMeleeCreep", Unit("DireMeleeCreep", null, typeof(MeleeCreepsVars), attack).transform);
		Set(dota.GetComponent<GameDotaManager>(), "DireRangedCreep", Unit("DireRangedCreep", null, typeof(RangedCreepVars), attack).transform);
		gm.GetComponent<GameFrame>().RadiantSpawn = new Vector3(-8, 0, 0);
		gm.GetComponent<GameFrame>().DireSpawn = new Vector3(8, 0, 0);
		// The camps are numbered from 1: slot 0 of the spawn stacks is the units' that no camp spawned.
		gm.GetComponent<GameFrame>().stackAmount = 1;

		Camp("MobCamp", new Vector3(0, 6, 0), 2, 1, 4, 2, Unit("Mob", null, typeof(UnitStats), attack), Unit("Mob", null, typeof(UnitStats), attack));
		Camp("TowerCamp", new Vector3(-5, -5, 0), 1, 0, 1, 4, Unit("Tower", null, typeof(TowerVars), attack));
	}

	static GameObject Skill(string name, System.Type script, GameObject basic, GameObject icon, int level, int ultimate)
	{
		GameObject skill = Obj(name, null, typeof(SkillVars), script);
		Set(skill.GetComponent<SkillVars>(), "_Icon", icon.transform);
		skill.GetComponent<SkillVars>().level = level;
		skill.GetComponent<SkillVars>().ultimate = ultimate;
		Set(skill.GetComponent(script), "Basic", basic.transform);
		Set(skill.GetComponent(script), "_icon", new Sprite { name = name });
		return Engine.Prefab(skill);
	}

	static void Camp(string name, Vector3 at, int team, int protect, int chase, int def, params GameObject[] mobs)
	{
		mobSpawner camp = Obj(name, null, typeof(mobSpawner)).GetComponent<mobSpawner>();
		camp.transform.position = at;
		Set(camp, "SpawnList", mobs);
		Set(camp, "Range", 1);
		Set(camp, "ProtectRange", protect);
		Set(camp, "ChaseRange", chase);
		Set(camp, "DefRange", def);
		Set(camp, "Team", team);
	}

	// One object for each visual helper.
	static void Helpers()
	{
		Obj("GameBoy", null, typeof(SpriteRenderer), typeof(EasySprite_8bit_gb)).transform.position = new Vector3(-3, 3, 0);
		Obj("Clip", null, typeof(SpriteRenderer), typeof(EasySprite_Clip)).GetComponent<EasySprite_Clip>()._ClipLeft = 0.25f;
		Obj("Hologram", null, typeof(SpriteRenderer), typeof(EasySprite_Hologram)).GetComponent<EasySprite_Hologram>()._Alpha = 0.8f;
		GameObject tree = Obj("Tree", null, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(TransparencyManager));
		tree.transform.position = new Vector3(3, -3, 0);
		tree.GetComponent<CircleCollider2D>().radius = 1;
		tree.GetComponent<CircleCollider2D>().isTrigger = true;
		Obj("Sorted", null, typeof(SortingManagerScript)).transform.position = new Vector3(1, 2, 0);
		Obj("ScreenScaled", null, typeof(ScreenHeigthPositionAuto));
		Obj("SpawnHider", null, typeof(SpriteRenderer), typeof(SpawnHiderScript));
		GameObject sign = Obj("Sign", null, typeof(NameOnPlayer));
		sign.transform.position = new Vector3(-2, -2, 0);
		sign.GetComponent<NameOnPlayer>()._object = Obj("SignText", null, typeof(TextMesh)).transform;
		sign.GetComponent<NameOnPlayer>()._name = "Welcome";
		GameObject invisible = Obj("InvisCaster", null, typeof(NetworkView));
		Network.AllocateSceneView(invisible.GetComponent<NetworkView>());
		Obj("Caster", invisible.transform, typeof(CasterForInvis));
	}

	static GameObject Effect(string name, bool instahit = false)
	{
		GameObject e = Obj(name, null, typeof(SpriteRenderer), typeof(Animator), typeof(ProjectileManager));
		e.GetComponent<ProjectileManager>().subPos = new Vector3(0.3f, 0.5f, 0);
		e.GetComponent<ProjectileManager>().Instahit = instahit;
		return Engine.Prefab(e);
	}

	// The spells that MMOControls.LoadSkills names (0 to 12), made from four configurations in turn:
	// 0 a bullet from the magic anchor with a warning line, 1 a static effect and a hit effect,
	// 2 the rope with a hit effect, 3 an instant hit with a static effect.
	static void Spells(SkillDataBaseScript db)
	{
		GameObject warning = Engine.Prefab(Obj("Warning", null, typeof(LineRenderer), typeof(LineManager)));
		GameObject rope = Engine.Prefab(Obj("Rope", null, typeof(LineRenderer), typeof(TestLineRendering)));
		GameObject roped = Engine.Prefab(Obj("Roped", null, typeof(SpriteRenderer), typeof(TimedSpawner)));
		GameObject flying = Obj("RopeEnd", null, typeof(SpriteRenderer), typeof(TimedSpawner));
		Obj("Anchor", flying.transform);
		Engine.Prefab(flying);
		db._SkillDB = new GameObject[13];
		for (int i = 0; i < 13; i++)
		{
			GameObject spell = Obj("Spell" + i, null, typeof(SkillCastingManager), typeof(RopeScript));
			SkillCastingManager cast = spell.GetComponent<SkillCastingManager>();
			int kind = i % 4;
			cast.CastingTime = 0.5f + 0.1f * kind;
			cast.AnimationNum = 2 + kind;
			cast.AnimationMood = 3;
			cast.MoodDuration = 1;
			cast.Stopping = kind != 0;
			cast.ChaseSide = kind == 0;
			cast.AttackDelayDependant = kind == 1;
			cast.WarningType = kind == 0 ? 1 : 0;
			cast.WarningGO = warning;
			cast.AnchorEffect = kind == 0 ? Effect("AnchorEffect" + i) : null;
			cast.Bullet = kind == 0 || kind == 3 ? Effect("Bullet" + i, kind == 3) : null;
			cast.StaticEffect = kind == 1 || kind == 3 ? Effect("StaticEffect" + i) : null;
			cast.HitEffect = kind == 1 || kind == 2 ? Effect("HitEffect" + i) : null;
			cast.RopeSpell = kind == 2;
			RopeScript r = spell.GetComponent<RopeScript>();
			r.obj = rope;
			r.RopedGO = roped;
			r.FlyingThingGO = flying;
			db._SkillDB[i] = Engine.Prefab(spell);
		}
		db._EffectDB = new[] { Effect("Effect0"), Engine.Prefab(Obj("RedThing", null, typeof(SpriteRenderer), typeof(RedThingRemoval))), Effect("AoE") };
	}

	static ChatScript ChatBox(string name, Transform canvas, bool input)
	{
		GameObject box = Obj(name, canvas, typeof(ChatScript));
		ChatScript chat = box.GetComponent<ChatScript>();
		chat.TheChatText = Obj(name + "Text", box.transform, typeof(Text)).GetComponent<Text>();
		chat.Bar = Obj(name + "Bar", box.transform, typeof(Scrollbar)).GetComponent<Scrollbar>();
		if (input) chat.InputText = Obj(name + "Input", box.transform, typeof(InputField)).GetComponent<InputField>();
		chat.Bar.onValueChanged.AddPersistentListener(chat, "Changed");
		return chat;
	}
}
