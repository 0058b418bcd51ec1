/*
 * Drives a hosted game through Play's command lines and checks combat: skill levelling and its
 * icon, the beam, the slowing shot, projectiles pushed by the server, creep kills, damage rolls
 * and the attack speed keys. Each test starts from Play.Host or Arena, sends keys, mouse moves and
 * frame or second counts through Play.Do, then reads unit state off
 * GameFrame.ThisGameFrame.players. Draws replaces Random.generator so miss and critical outcomes
 * are fixed for each test. Several tests end by asserting that Engine.errors is empty, so any
 * logged engine error fails them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests
{
	// Random draws in a given order, then 0.5: no miss and no critical hit unless asked for.
	class Draws : System.Random
	{
		/// <summary>
		/// Draws are handed out first in, first out; once the queue is empty, NextDouble falls back
		/// to 0.5.
		/// </summary>
		readonly Queue<double> next;
		public Draws(params double[] values) { next = new Queue<double>(values); }
		public override double NextDouble() => next.Count > 0 ? next.Dequeue() : 0.5;
		/// <summary>
		/// Every ranged integer draw returns its lower bound, so any pick among options is fixed.
		/// </summary>
		public override int Next(int min, int max) => min;
	}

	/// <summary>
	/// The local hero is the players slot indexed by this peer's network id.
	/// </summary>
	static GameObject Hero => GameFrame.ThisGameFrame.players[StaticNetInfo.id];
	/// <summary>
	/// Key W casts slot 0, and slot 1 is levelled by Alpha1 and cast by Q.
	/// </summary>
	static SkillVars Skill(int slot) => Hero.GetComponent<SkillManager>()._scriptSkills[slot].GetComponent<SkillVars>();
	/// <summary>
	/// In the arena this is one of the camp's two mobs.
	/// </summary>
	static GameObject Mob => Play.Units.First(u => u.name.StartsWith("Mob"));
	/// <summary>
	/// Takes the last object in Engine.All order that carries a DamageTextScript; LINQ's Last
	/// throws if there is none.
	/// </summary>
	static string LastDamageText => Engine.All.Select(g => g.GetComponent<DamageTextScript>()).Last(d => d != null).GetComponent<TextMesh>().text;

	// The game server pushes a projectile, by its view id, at a unit from the hero.
	static string Push(GameObject shot, GameObject at) =>
		"server BasicAttackPush " + shot.GetComponent<NetworkView>().viewID.ToString().Replace(' ', '_') + " " + at.GetComponent<defaultBodyVars>().ID + " " + StaticNetInfo.id;

	// Hosts, with the mob camp's mobs up at (0, 6) and no chance in the draws.
	static void Arena()
	{
		Play.Host();
		// The generator is swapped before the three seconds run, so every roll from then on uses
		// the fixed draws.
		Random.generator = new Draws();
		Play.Do("seconds 3");
	}

	[Fact]
	public void LevellingASkillShowsItsLevelOnItsIcon()
	{
		Play.Host();
		Transform ui = Camera.main.transform.Find("UI");
		// Skill1's background sprite shows which skill sits in slot 1.
		Assert.Equal(5, ui.childCount);
		Assert.Equal("SlowingShot", ui.Find("Skill1").Find("SkillBackground").GetComponent<SpriteRenderer>().sprite.name);
		// Alpha1 spends the hero's skill point, so level 1 and no points remain, and the icon
		// animator's LevelNum follows the level.
		Play.Do("key Alpha1");
		Assert.Equal(1, Skill(1).level);
		Assert.Equal(0, Hero.GetComponent<GameBodyVars>().skillPoints);
		Assert.Equal(1, ui.Find("Skill1/IconLevelPlacement/Iconlevel").GetComponent<Animator>().GetInteger("LevelNum"));
	}

	[Fact]
	public void TheBeamOnAUnitInReachDeals199AndStunsItThenCoolsDown()
	{
		Arena();
		// Walks to (0, 4), then hovers the mob at (0, 6.3) for one frame so MMOControls chooses it
		// before W is pressed.
		Play.Do("mouse 0 4", "click 1", "seconds 3", "mouse 0 6.3", "frames 1");
		GameObject mob = GameFrame.ThisGameFrame.players[MMOControls.current.ChosenID];
		GameBodyVars target = mob.GetComponent<GameBodyVars>();
		// At 0.55 s the mob is still at 220, so the hit lands between 0.55 and 0.75 s after the
		// key.
		Play.Do("key W", "seconds 0.55");
		Assert.Equal(220, target.health);
		Play.Do("seconds 0.2");
		Assert.Equal("199", LastDamageText);
		// 220 - 199 = 21; the bound of 22 allows a slight rise in the frames since the hit.
		Assert.InRange(target.health, 21, 22);
		Assert.Equal(1, target.NumOfStuns);
		Assert.False(mob.GetComponent<defaultBodyVars>().Moveable);
		Assert.True(Skill(0).onCooldown);

		// A second W while on cooldown does nothing new; 1.5 s later the stun has worn off and
		// health has only crept up from 21.
		Play.Do("key W", "seconds 1.5");
		Assert.Equal(0, target.NumOfStuns);
		Assert.True(mob.GetComponent<defaultBodyVars>().Moveable);
		Assert.InRange(target.health, 21, 50);
		// The cooldown ends within about 5.75 s of the first cast (0.75 + 1.5 + 3.5).
		Play.Do("seconds 3.5");
		Assert.False(Skill(0).onCooldown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheBeamOnAUnitOutOfReachFollowsItThenCasts()
	{
		Arena();
		// Stopped on the way, the beam is not cast when the hero is then walked into reach.
		Play.Do("mouse 0 6.3", "frames 1", "key W", "frames 5");
		GameObject mob = GameFrame.ThisGameFrame.players[MMOControls.current.ChosenID];
		Play.Do("key S", "mouse 0 4.5", "click 1", "seconds 3");
		// Precision 1 compares to one decimal place, so the hero has stopped at about y 4.5.
		Assert.Equal(4.5f, Hero.transform.position.y, 1);
		Assert.Equal(220, mob.GetComponent<GameBodyVars>().health);

		// From (0, 0) the mob is out of reach, so W makes the hero follow the chosen unit instead
		// of casting at once.
		Play.Do("mouse 0 0", "click 1", "seconds 3", "mouse 0 6.3", "frames 1", "key W", "frames 5");
		mob = GameFrame.ThisGameFrame.players[MMOControls.current.ChosenID];
		Assert.Equal(MMOControls.current.ChosenID, Hero.GetComponent<defaultBodyVars>().FollowID);
		Play.Do("seconds 3");
		// After following, the hero stands 2.5 to 3.1 units off and has cast, leaving the mob's
		// health in the 21–30 band.
		Assert.InRange(Vector3.Distance(Hero.transform.position, mob.transform.position), 2.5f, 3.1f);
		Assert.InRange(mob.GetComponent<GameBodyVars>().health, 21, 30);
	}

	[Fact]
	public void TheSlowingShotTurnsToThePointAndSpawnsItsShot()
	{
		Play.Host();
		// Aiming at x -3 turns the hero left, which the animation manager records as _side -1
		// while casting.
		Play.Do("key Alpha1", "mouse -3 1", "key Q", "frames 3");
		Assert.True(Hero.GetComponent<GameBodyVars>().casting);
		Assert.Equal(-1, Hero.transform.Find("CharacterPrefab").GetComponent<AnimationManager>()._side);
		Play.Do("seconds 0.6");
		// By 0.6 s exactly one live projectile exists, and it spawns at the CharacterPrefabAnim
		// child's position.
		GameObject shot = Assert.Single(GameFrame.ThisGameFrame.projectiles, p => p != null);
		Assert.Equal(Hero.transform.Find("CharacterPrefab/CharacterPrefabAnim").position, shot.transform.position);
		Assert.True(Skill(1).onCooldown);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void APushedProjectileHitsItsTargetOnceOrDiesWhereItsTargetWas()
	{
		Arena();
		// Bob stands at (7, 0) and the shot is fired towards (3, 1); the server push below
		// redirects it at Bob by view id.
		Play.Do("player Bob 7 0", "key Alpha1", "mouse 3 1", "key Q", "seconds 0.6");
		GameObject shot = GameFrame.ThisGameFrame.projectiles.First(p => p != null);
		GameBodyVars bob = Play.Units.First(u => u.GetComponent<defaultBodyVars>().ShowName == "Bob").GetComponent<GameBodyVars>();
		Play.Do(Push(shot, bob.gameObject));
		Assert.True(shot.GetComponent<ProjectileBehaviour>().flying);
		Play.Do("seconds 2.5");
		// A single damage text means one hit of 30, leaving Bob between 70 and 72.
		Assert.Equal("30", LastDamageText);
		Assert.Single(Engine.All, g => g.GetComponent<DamageTextScript>() != null);
		Assert.InRange(bob.health, 70, 72);
		Assert.False(shot.GetComponent<ProjectileBehaviour>().flying);
		float after = bob.health;
		Play.Do("seconds 0.5");
		// Health does not fall again in the next half second; Unity's bool on a destroyed object
		// is false, so the shot is gone.
		Assert.True(bob.health >= after);
		Assert.False(shot);
		Assert.DoesNotContain(GameFrame.ThisGameFrame.projectiles, p => p != null);

		// In the second case the server removes the mob the shot was pushed at, and the shot must
		// still be destroyed within five seconds.
		Play.Do("seconds 3", "mouse -1 -1", "key Q", "seconds 0.6");
		shot = GameFrame.ThisGameFrame.projectiles.Last(p => p != null);
		Play.Do(Push(shot, Mob), "frames 10");
		Play.Do("server RemovePlayer " + StaticNetInfo.id + " " + Mob.GetComponent<defaultBodyVars>().ID, "seconds 5");
		Assert.False(shot);
	}

	[Fact]
	public void ACreepsDeathGivesTheHeroNearItExperienceALevelAndASkillPoint()
	{
		Play.Host();
		GameObject creep = Play.Units.First(u => u.GetComponent<GameBodyVars>().Creep && u.GetComponent<GameBodyVars>().Team == 1);
		int id = creep.GetComponent<defaultBodyVars>().ID;
		// Health -1 kills the creep; two frames later the hero nearby has 15 exp, level 2 and 2
		// skill points.
		Play.Do("server SetTargetHealth " + id + " -1", "frames 2");
		GameBodyVars hero = Hero.GetComponent<GameBodyVars>();
		Assert.Equal(new[] { 2, 2 }, new[] { hero.level, hero.skillPoints });
		Assert.Equal(15, hero.exp);
		Assert.True(creep.GetComponent<GameBodyVars>().Dead);
		// By 2.1 s the body is destroyed and its slot is cleared; == null uses Unity's overload,
		// so a destroyed object also counts as null.
		Play.Do("seconds 2.1");
		Assert.False(creep);
		Assert.True(GameFrame.ThisGameFrame.players[id] == null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void DamageRules()
	{
		Arena();
		GameBodyVars mob = Mob.GetComponent<GameBodyVars>();
		int hero = StaticNetInfo.id;
		// A first draw of 0.05 is a miss, so health stays at 220.
		Random.generator = new Draws(0.05, 0.5);
		mob.ReceiveDamage(50, 0, hero);
		Assert.Equal("Miss!", LastDamageText);
		Assert.Equal(220, mob.health);
		// A second draw of 0.05 is a critical: 50 doubles to 100, shown with a trailing "!".
		Random.generator = new Draws(0.5, 0.05);
		mob.ReceiveDamage(50, 0, hero);
		Assert.Equal("100!", LastDamageText);
		// With the second argument 1, low draws give neither a miss nor a critical; 12.7 shows as
		// 12 and health goes 220 - 100 - 12 = 108.
		Random.generator = new Draws(0.05, 0.05);
		mob.ReceiveDamage(12.7f, 1, hero);
		Assert.Equal("12", LastDamageText);
		Assert.Equal(108, mob.health);
		Assert.Equal(hero, mob.LastHitHero);
	}

	[Fact]
	public void SkillLevelRules()
	{
		Play.Host();
		GameBodyVars v = Hero.GetComponent<GameBodyVars>();
		v.skillPoints = 20;
		// At hero level 1 the second Alpha2 press adds nothing.
		Play.Do("key Alpha2", "key Alpha2");
		Assert.Equal(1, Skill(2).level);
		v.level = 11;
		// At hero level 11, six more presses stop at level 5.
		for (int i = 0; i < 6; i++) Play.Do("key Alpha2");
		Assert.Equal(5, Skill(2).level);

		v.level = 5;
		// Skill 4 cannot be taken at level 5, and presses at levels 6, 11, 16 and 30 raise it only
		// to 3.
		Play.Do("key Alpha4");
		Assert.Equal(0, Skill(4).level);
		foreach (int level in new[] { 6, 11, 16, 30 }) { v.level = level; Play.Do("key Alpha4"); }
		Assert.Equal(3, Skill(4).level);
		// 5 points went to skill 2 and 3 to skill 4, so 20 - 8 = 12 remain.
		Assert.Equal(20 - 5 - 3, v.skillPoints);

		// With no points left, even level 30 cannot raise skill 3.
		v.skillPoints = 0;
		v.level = 30;
		Play.Do("key Alpha3");
		Assert.Equal(0, Skill(3).level);
	}

	[Fact]
	public void AttackSpeedKeysSetEveryUnitPastTheEmptySlots()
	{
		Play.Host();
		// Units skips null slots, so every live unit must read 60 after F3 and 120 after F4, with
		// no error logged for the empty slots.
		Play.Do("key F3");
		Assert.All(Play.Units, u => Assert.Equal(60, u.GetComponent<GameBodyVars>()._attackspeed));
		Play.Do("key F4");
		Assert.All(Play.Units, u => Assert.Equal(120, u.GetComponent<GameBodyVars>()._attackspeed));
		Assert.Empty(Engine.errors);
	}
}
