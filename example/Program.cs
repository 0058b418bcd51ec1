/*
 * The start: does the host's part. It launches the server stand-ins, loads the lobby, then runs frames
 * and takes typed commands, one a line (README lists them). Debug.Log lines print as they come.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scenes.Start();
		Console.WriteLine("Started on the lobby; type `help` for the commands.");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			try { Console.Write(Command(line)); }
			catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		Scenes.Master.Stop();
	}

	// Runs frames as the host does, a little real time each so the master server's answers arrive.
	static void Run(int frames)
	{
		for (int i = 0; i < frames; i++) { Engine.Frame(); Thread.Sleep(1); }
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	public static string Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "frames": Run(w.Length > 1 ? int.Parse(w[1]) : 1); return "";
			case "seconds": Run((int)Math.Ceiling(F(w[1]) / 0.02f)); return "";
			case "mouse": Input.MoveMouseTo(new Vector3(F(w[1]), F(w[2]), 0)); Run(1); return "";
			case "click": Input.Click(w.Length > 1 ? int.Parse(w[1]) : 0); Run(2); return "";
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Run(1); return "";
			case "type":
				InputField field = InputField.focused;
				if (field == null && !GUI.shown.Any(s => s.StartsWith("[")))
					field = Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
				if (field != null) field.text += rest; else GUI.Type(rest);
				Run(1);
				return "";
			case "press":
				Button b = Find<Button>(rest);
				if (b != null) b.Press(); else GUI.ClickButton(rest);
				Run(1);
				return "";
			case "slider": Find<Slider>(w[1]).value = F(w[2]); Run(1); return "";
			case "toggle": Find<Toggle>(w[1], w.Length > 2 ? int.Parse(w[2]) : 1).isOn = true; Run(1); return "";
			case "color": Engine.All.Select(g => g.GetComponent<ColorPicker>()).First(c => c != null).CurrentColor = new Color(F(w[1]), F(w[2]), F(w[3])); Run(1); return "";
			case "hue": Engine.All.Select(g => g.GetComponent<Draggable>()).First(c => c != null).Drag(new Vector3(F(w[1]), 0, 0)); Run(1); return "";
			case "server": return Server(w[1], w.Skip(2).ToArray());
			case "player": Scenes.Server.OtherPlayer(Scenes.PlayerBody, w[1], new Vector3(F(w[2]), F(w[3]), 0), GameServer.NewCharacter); Run(1); return "";
			case "event": GameObject.Find(w[1]).SendMessage(w[2]); Run(1); return "";
			case "disconnect": Network.Disconnect(); Run(1); return "";
			case "show": return Show();
			case "help": return "frames N | seconds S | mouse X Y | click [0|1] | key NAME | type TEXT | press NAME | slider NAME V | toggle NAME [N]"
				+ " | color R G B | hue H | server NAME ARGS... | player NAME X Y | event OBJECT METHOD | disconnect | show | quit\n";
			default: return "? unknown command: " + w[0] + "\n";
		}
	}

	// The game server sends an RPC: to the first view whose scripts have an [RPC] of that name taking these
	// arguments, GM's first. Arguments are read as its parameters' types; a Vector3 is typed x,y,z.
	public static string Server(string name, string[] args)
	{
		foreach (NetworkView view in Engine.All.Where(g => g.activeInHierarchy).OrderBy(g => g.name != "GM").Select(g => g.GetComponent<NetworkView>()).Where(v => v != null).ToList())
			foreach (MonoBehaviour script in view.GetComponents<MonoBehaviour>())
				foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					ParameterInfo[] ps = m.GetParameters().Where(p => p.ParameterType != typeof(NetworkMessageInfo)).ToArray();
					if (m.Name != name || m.GetCustomAttribute<RPC>() == null || ps.Length != args.Length) continue;
					view.ReceiveFromServer(name, ps.Select((p, i) => Arg(p.ParameterType, args[i])).ToArray());
					Run(1);
					return "";
				}
		return "? no view takes " + name + " with " + args.Length + " arguments\n";
	}

	static object Arg(Type t, string s)
	{
		if (t == typeof(Vector3)) { float[] v = s.Trim('(', ')').Split(',').Select(F).ToArray(); return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0); }
		if (t == typeof(NetworkPlayer)) return Network.player;
		if (t == typeof(string)) return s.Replace('_', ' ');
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	// A control by its object's name, or by the label of its child "Text": the Nth of them shown, from 1.
	static T Find<T>(string name, int nth = 1) where T : Component =>
		Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null)
			.Where(c => c.name == name || (c.transform.Find("Text") != null && c.transform.Find("Text").GetComponent<Text>()?.text == name)).Skip(nth - 1).FirstOrDefault();

	// What a player would see: the scene, panels, texts, fields, buttons, GUI and units.
	public static string Show()
	{
		var o = new System.Text.StringBuilder();
		o.AppendLine("scene: " + Application.loadedLevel + " " + Application.loadedLevelName);
		foreach (GameObject p in Scenes.Panels.Where(p => p != null))
			o.AppendLine("panel " + p.name + ": " + (p.transform.localPosition.magnitude < 1000 ? "shown" : "hidden"));
		foreach (GameObject g in Engine.All.Where(g => g.activeInHierarchy).ToList())
		{
			Text t = g.GetComponent<Text>();
			if (t != null && t.text != "" && g.GetComponent<TextText>() == null) o.AppendLine("text " + g.name + ": " + t.text.Replace(Environment.NewLine, " | "));
			InputField f = g.GetComponent<InputField>();
			if (f != null) o.AppendLine("field " + g.name + ": [" + f.text + "]" + (f.isFocused ? " (focused)" : ""));
			if (g.GetComponent<ProjectileManager>() != null || g.GetComponent<LineManager>() != null || g.GetComponent<TestLineRendering>() != null
				|| g.GetComponent<TimedSpawner>() != null || g.GetComponent<RedThingRemoval>() != null)
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "effect {0} at ({1:F2}, {2:F2}) {3}", g.name, g.transform.position.x, g.transform.position.y,
					g.GetComponentsInChildren<Renderer>().Any(r => r.enabled) ? "shown" : "hidden"));
			if (g.GetComponent<ProjectileBehaviour>() != null)
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "projectile {0} at ({1:F2}, {2:F2}){3}", g.GetComponent<NetworkView>().viewID, g.transform.position.x,
					g.transform.position.y, g.GetComponent<ProjectileBehaviour>().flying ? " following " + g.GetComponent<ProjectileBehaviour>().FollowingID : ""));
			if (g.GetComponent<SkillIconScript>() != null)
				o.AppendLine("icon " + g.name + " level " + g.transform.Find("IconLevelPlacement/Iconlevel").GetComponent<Animator>().GetInteger("LevelNum"));
			if (g.GetComponent<DamageTextScript>() != null) o.AppendLine("damage text: " + g.GetComponent<TextMesh>().text);
			if (g.GetComponent<MonoBehaviour>() is EasySprite_8bit_gb || g.GetComponent<EasySprite_Clip>() != null || g.GetComponent<EasySprite_Hologram>() != null
				|| g.GetComponent<TransparencyManager>() != null || g.GetComponent<SpawnHiderScript>() != null)
			{
				Renderer r = g.GetComponent<Renderer>();
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "sprite {0}: {1} shader {2} _Alpha {3:F2} alpha {4:F2}", g.name, r.enabled ? "shown" : "hidden",
					r.sharedMaterial?.shader?.name, r.sharedMaterial?.GetFloat("_Alpha"), r.sharedMaterial?.color.a));
			}
			if (g.GetComponent<TextMesh>() != null && g.GetComponent<DamageTextScript>() == null) o.AppendLine("label " + g.name + ": " + g.GetComponent<TextMesh>().text);
			TextText bubble = g.GetComponent<TextText>();
			if (bubble != null && bubble._T != null && bubble._T.transform.parent != null && bubble._T.transform.parent.GetComponent<ChatBubbleManager>() != null)
				o.AppendLine("bubble over " + bubble._T.transform.parent.parent.GetComponent<defaultBodyVars>().ShowName + ": " + t.text);
			Button b = g.GetComponent<Button>();
			if (b != null && Scenes.Panels.All(p => p == null || p.transform.localPosition.magnitude < 1000 || !IsUnder(g.transform, p.transform)))
				o.AppendLine("button " + g.name + (b.interactable ? "" : " (off)"));
		}
		foreach (string s in GUI.shown) o.AppendLine("gui: " + s);
		CreatingCharacterColor c = Engine.All.Select(g => g.GetComponent<CreatingCharacterColor>()).FirstOrDefault(x => x != null);
		if (c != null)
			o.AppendLine("pony: mane #" + Utils.ColorToHex(c.ManeColor) + " coat #" + Utils.ColorToHex(c.CoatColor) + " eye #" + Utils.ColorToHex(c.EyeColor)
				+ " second mane #" + Utils.ColorToHex(c.ManeColor2) + " race " + c.Race + " male " + c.Male + " mane " + c.Mane + " tail " + c.Tail + " mark " + c.CM
				+ " editing " + c.CurrentMode);
		if (GameFrame.ThisGameFrame != null)
			foreach (GameObject u in GameFrame.ThisGameFrame.players.Where(u => u != null))
			{
				defaultBodyVars d = u.GetComponent<defaultBodyVars>();
				GameBodyVars v = u.GetComponent<GameBodyVars>();
				o.AppendLine(string.Format(CultureInfo.InvariantCulture, "unit {0} {1} team {2} at ({3:F2}, {4:F2}) health {5:F0}/{6:F0} mana {15:F0} speed {16:F2} target {7} plate {8}{9}{10}{11}{12}{13}{14}",
					d.ID, d.ShowName, v.Team, u.transform.position.x, u.transform.position.y, v.health, v.maxhealth, d.TargetID,
					v._NameText.GetComponent<Animator>().GetInteger("State"), d.Go != 0 ? " going to (" + d.CheckingX.ToString("F2", CultureInfo.InvariantCulture) + ", " + d.CheckingY.ToString("F2", CultureInfo.InvariantCulture) + ")" : "",
					d.AnimationType > 0 ? " animation " + d.AnimationType : "", d.pinned ? " pinned with " + d.EmotionPartner : "", d.Flying ? " flying" : "",
					d.Stunned || v.NumOfStuns > 0 ? " stunned" : "", v.Dead ? " dead" : "", v.mana, d.MaxSpeed)
					+ (u.GetComponent<SkillManager>()._scriptSkills.Length > 0 && u.GetComponent<SkillManager>()._scriptSkills[0].GetComponent<SkillVars>().AgrID >= 0
						? " attacking " + u.GetComponent<SkillManager>()._scriptSkills[0].GetComponent<SkillVars>().AgrID : ""));
			}
		Controls hero = Engine.All.Select(g => g.GetComponent<Controls>()).FirstOrDefault(x => x != null && x.inControl);
		if (hero != null)
		{
			GameBodyVars v = GameFrame.ThisGameFrame.players[hero.ID].GetComponent<GameBodyVars>();
			o.AppendLine("hero: level " + v.level + " exp " + v.exp + " skill points " + v.skillPoints + " skills " + string.Join(", ",
				v.GetComponent<SkillManager>()._scriptSkills.Select(s => s.name.Replace("(Clone)", "") + " " + s.GetComponent<SkillVars>().level + (s.GetComponent<SkillVars>().onCooldown ? " (cooldown)" : ""))));
		}
		if (MMOControls.current != null)
			{
				o.AppendLine("chosen: " + MMOControls.current.ChosenID);
			}
		return o.ToString();
	}

	static bool IsUnder(Transform t, Transform p)
	{
		for (; t != null; t = t.parent) if (t == p) return true;
		return false;
	}
}
