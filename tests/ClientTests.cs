/*
 * These tests run the client through Play.Join and Play.Enter and check the character creator,
 * entering the world and the status round trip. Character data travels as one '#'-separated string
 * of ten fields: mane, coat and eye colours in hex, then race, male, mane and tail, a fourth
 * colour, the face slider value and the cutie mark index, as the asserts on SendCharacterInfo and
 * on the sent string show. The last test writes a status with the private getCharInfo, clears what
 * it covers, then feeds the string back through ReceiveStatus.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClientTests
{
	static CreatingCharacterColor Creator => Play.Find("GM").GetComponent<CreatingCharacterColor>();
	static Color Painted(string part) => Play.Find("Preview").transform.Find("CharacterPrefab/CharacterPrefabAnim/" + part).GetComponent<Renderer>().material.color;

	[Fact]
	public void TheCreatorTakesTheServersCharacterAndSendsTheChoiceToEnterTheWorld()
	{
		Play.Join();
		Play.Do("frames 2");
		// A new character's grey comes back as random colours.
		foreach (Color c in new[] { Creator.ManeColor, Creator.CoatColor, Creator.EyeColor, Creator.ManeColor2 })
		{
			foreach (float ch in new[] { c.r, c.g, c.b }) Assert.InRange(ch, 0.1f, 1f);
			Assert.NotEqual(new Color(0.6f, 0.6f, 0.6f), c);
		}

		// A stored character is applied to the fields and the preview, each channel at least 0.1.
		Play.Do("server SendCharacterInfo -99 FF0000#00FF00#0000FF#1#1#2#3#FFFF00#0.25#4 me");
		Assert.Equal(new Color(1, 0.1f, 0.1f), Creator.ManeColor);
		Assert.Equal(new Color(0.1f, 1, 0.1f), Painted("BackLeg"));
		Assert.Equal(new Color(0.1f, 0.1f, 1), Painted("Ear/Main/Eye/EyeColor"));
		Assert.Equal(new[] { 1, 1, 2, 3, 4 }, new[] { Creator.Race, Creator.Male, Creator.Mane, Creator.Tail, Creator.CM });
		Assert.Equal(0.25f, Play.Find("FaceSlider").GetComponent<Slider>().value);

		// The mane index holds at both ends of the database.
		for (int i = 0; i < 6; i++) Play.Do("press ManeNext");
		Assert.Equal(4, Creator.Mane);
		for (int i = 0; i < 6; i++) Play.Do("press ManeBack");
		Assert.Equal(0, Creator.Mane);

		// 0.5, 0.2 and 0.9 of 255 become 80, 33 and E6 in the second (coat) field, and each 0.1
		// floor becomes 1A (25.5 rounded up); the mane index 0 comes from backing off above, and
		// the toggle sets cutie mark 3.
		Play.Do("color 0.5 0.2 0.9", "toggle CutiemarkToggle(Clone) 3", "press StartGame", "frames 2");
		string[] sent = Scenes.Server.characters[Network.player].Split('#');
		Assert.Equal(10, sent.Length);
		Assert.Equal(new[] { "FF1A1A", "8033E6", "1A1AFF", "1", "1", "0", "3", "FFFF1A", "0.25", "3" }, sent);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EnteringTheWorldPutsOurBodyAtTheSpawnInControlWithItsColours()
	{
		// A comma-decimal locale reads the server's stats as they are sent.
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes one half as 0,5, so reading the stats must not depend on the current
		// culture; finally restores the culture even if entering throws, so later tests keep
		// theirs.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Play.Enter(); } finally { CultureInfo.CurrentCulture = culture; }
		Play.Do("frames 2");
		GameObject body = GameFrame.ThisGameFrame.players[StaticNetInfo.id];
		Assert.Same(StaticNetInfo.ourBody, body);
		Assert.Equal(StaticNetInfo.id, body.GetComponent<defaultBodyVars>().ID);
		Assert.Equal(Scenes.Server.Spawn, body.transform.position);
		Assert.Same(body.transform, Camera.main.transform.parent);
		Assert.Equal("ID: " + StaticNetInfo.id, Play.Find("DebugText").GetComponent<Text>().text);
		Color mane = Utils.HexToColor(Scenes.Server.characters[Network.player].Split('#')[0]);
		Assert.Equal(mane, body.transform.Find("CharacterPrefab/CharacterPrefabAnim/Tail/TailMain").GetComponent<Renderer>().material.color);
		Assert.Equal(100, body.GetComponent<GameBodyVars>().maxhealth);
		Assert.Equal(0.5f, body.GetComponent<GameBodyVars>().AttackDelay);

		// In control: a right click sends the body on its way.
		Play.Do("mouse 4 1", "click 1", "seconds 2");
		// Precision 1 rounds both values to one decimal, so x must end near 4, the clicked point,
		// after two seconds of walking.
		Assert.Equal(4, body.transform.position.x, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ReceiveStatusReadsWhatGetCharInfoWrites()
	{
		Play.Enter();
		GameObject body = StaticNetInfo.ourBody;
		defaultBodyVars d = body.GetComponent<defaultBodyVars>();
		GameBodyVars v = body.GetComponent<GameBodyVars>();
		v.level = 3; v.Team = 1; v.health = 50; v.mana = 20; v._h = 1; v._s = 2; v._e = 3; v._d = 4; v._ex = 5; v._l = 6;
		d.CoatColor = new Color(1, 0, 0); d.ManeColor = new Color(0, 1, 0); d.EyeColor = new Color(0, 0, 1);
		body.transform.position = new Vector3(1.5f, -2, 0);
		string status = (string)typeof(defaultBodyVars).GetMethod("getCharInfo", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d, null);

		// Every field the status carries is zeroed, so the asserts below can pass only if
		// ReceiveStatus restores them from the string.
		v.level = v.Team = v._h = v._s = v._e = v._d = v._ex = v._l = 0; v.health = v.mana = 0;
		d.CoatColor = d.ManeColor = d.EyeColor = Color.white;
		body.transform.position = Vector3.zero;
		body.GetComponent<NetworkView>().ReceiveFromServer("ReceiveStatus", status);

		Assert.Equal(new[] { 3, 1, 1, 2, 3, 4, 5, 6 }, new[] { v.level, v.Team, v._h, v._s, v._e, v._d, v._ex, v._l });
		Assert.Equal(new[] { 50f, 20f }, new[] { v.health, v.mana });
		Assert.Equal(new Vector3(1.5f, -2, 0), body.transform.position);
		Assert.Equal(new[] { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1) }, new[] { d.CoatColor, d.ManeColor, d.EyeColor });
		Assert.Equal("Player", d.ShowName);
	}
}
