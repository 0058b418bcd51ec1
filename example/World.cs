/*
 * Scene 2, the world ("OpenWorld"): GM with the game's frame, the network synchroniser and the
 * chats, _controls, the camera with its UI, the chat boxes, the arena invite and the prefabs that
 * the scripts instantiate: the player's body, the host's hero, creeps, a mob camp and a tower.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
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

		Set(gm.GetComponent<NetWorkSyncher>(), "PlayerBody", Unit("Player", Pony("Player", true), typeof(CustomPlayerStats)));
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
