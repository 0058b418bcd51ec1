/*
 * Checks what hosting sets up in the world: the hero under the local controls, the first creep
 * wave, the mob camp and its respawn, and stat growth from SetLevel. Each test calls Play.Host,
 * which signs in and waits for level 2, then reads GameFrame.ThisGameFrame.players, where a unit's
 * slot index is its ID.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HostTests
{
	[Fact]
	public void HostingPutsTheHeroInControlWithFullHealth()
	{
		Play.Host();
		Assert.True(Network.isServer);
		Controls controls = Play.Find("_controls").GetComponent<Controls>();
		// controls.ID picks the hero's slot and must equal StaticNetInfo.id.
		GameObject hero = GameFrame.ThisGameFrame.players[controls.ID];
		Assert.Equal("Luna", hero.GetComponent<defaultBodyVars>().ShowName);
		Assert.Equal(StaticNetInfo.id, controls.ID);
		Assert.True(controls.inControl);
		Assert.Same(hero.transform, Camera.main.transform.parent);
		// Once the hero is in control, the Hider's renderer is off.
		Assert.False(Play.Find("Hider").GetComponent<Renderer>().enabled);
		GameBodyVars v = hero.GetComponent<GameBodyVars>();
		Assert.Equal(new[] { 300f, 300f, 100f }, new[] { v.health, v.maxhealth, v.mana });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheFirstWaveSendsFourCreepsOfBothTeamsWithIds()
	{
		Play.Host();
		GameObject[] creeps = Play.Units.Where(u => u.GetComponent<GameBodyVars>().Creep).ToArray();
		Assert.Equal(4, creeps.Length);
		// Teams are sorted so spawn order does not matter: two creeps per team, each held in the
		// slot its own ID names and with its AI on.
		Assert.Equal(new[] { 0, 0, 1, 1 }, creeps.Select(c => c.GetComponent<GameBodyVars>().Team).OrderBy(t => t));
		Assert.All(creeps, c => Assert.Same(c, GameFrame.ThisGameFrame.players[c.GetComponent<defaultBodyVars>().ID]));
		Assert.All(creeps, c => Assert.True(c.GetComponent<AIManager>().AIon));

		// After 30 s, eight Creep-named units from spawn 0 are alive.
		Play.Do("seconds 30");
		Assert.Equal(8, Play.Units.Count(u => u.GetComponent<GameBodyVars>().Creep && u.GetComponent<defaultBodyVars>().SpawnID == 0 && u.name.Contains("Creep")));
	}

	[Fact]
	public void TheMobCampSpawnsThreeSecondsInAndAgainWhenItsMobsDie()
	{
		Play.Host();
		GameObject[] Mobs() => Play.Units.Where(u => u.name.StartsWith("Mob")).ToArray();
		Assert.Empty(Mobs());
		Play.Do("seconds 3");
		GameObject[] mobs = Mobs();
		Assert.Equal(2, mobs.Length);
		Assert.All(mobs, m => Assert.Equal(1, m.GetComponent<defaultBodyVars>().SpawnID));
		Assert.All(mobs, m => Assert.Equal(2, m.GetComponent<GameBodyVars>().Team));

		// A wave creep's death does not count against the camp: with one mob left, it waits.
		Play.Units.First(u => u.name.Contains("Creep")).GetComponent<GameBodyVars>().health = -1;
		// One mob is killed alongside a creep; 5.5 s later only the other mob is left and no new
		// pair has come.
		mobs[0].GetComponent<GameBodyVars>().health = -1;
		Play.Do("seconds 5.5");
		Assert.Same(mobs[1], Assert.Single(Mobs()));
		mobs[1].GetComponent<GameBodyVars>().health = -1;
		// Once both mobs are dead, the bodies are gone within 2.5 s and a fresh pair appears 3 s
		// later.
		Play.Do("seconds 2.5");
		Assert.Empty(Mobs());
		Play.Do("seconds 3");
		Assert.Equal(2, Mobs().Length);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SetLevelGrowsTheStatsFromTheBaseOfThePreset()
	{
		Play.Host();
		GameBodyVars v = GameFrame.ThisGameFrame.players[StaticNetInfo.id].GetComponent<GameBodyVars>();
		// With level 3, maxhealth is 302, attackdamage is 32 and skillPoints is 2, while defSpeed
		// stays at 1.5.
		v.SetLevel(3, 2);
		Assert.Equal(new[] { 302f, 120f, 0.3f, 1f, 32f, 30f, 70f }, new[] { v.maxhealth, v.maxmana, v.healthregen, v.mpregen, v.attackdamage, v.attackspeed, v.expcurrent }, new FloatEq());
		Assert.Equal(2, v.skillPoints);
		Assert.Equal(1.5f, v.GetComponent<defaultBodyVars>().defSpeed);
	}

	class FloatEq : System.Collections.Generic.IEqualityComparer<float>
	{
		/// <summary>
		/// Floats match within 1e-4; the hash is constant, so Equals alone decides each comparison.
		/// </summary>
		public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4;
		public int GetHashCode(float f) => 0;
	}
}
