/*
 * Checks how spell effects show and go in the joined world: bullets, area strikes, hit effects,
 * teleports, ropes and warning lines. Ready enters the world, adds Bob at (5, 1) and targets him;
 * tests then cast with keys or send server commands, and find effects by name prefix. Named
 * returns null when nothing matches, and Unity's bool makes a null or destroyed object false, so
 * Assert.False also proves an effect is gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpellTests
{
	/// <summary>
	/// Only objects active in the hierarchy count, so a deactivated line is not found.
	/// </summary>
	static GameObject[] With<T>() where T : Component => Engine.All.Where(g => g.activeInHierarchy && g.GetComponent<T>() != null).ToArray();
	static GameObject Named(string start) => Engine.All.FirstOrDefault(g => g.name.StartsWith(start));
	/// <summary>
	/// An object counts as shown when any renderer on it or its children is enabled.
	/// </summary>
	static bool Visible(GameObject g) => g.GetComponentsInChildren<Renderer>().Any(r => r.enabled);

	// In the world with Bob at (5, 1) as our target.
	static int Ready()
	{
		Play.Enter();
		Play.Do("player Bob 5 1", "mouse 5 1.3", "click", "frames 2");
		Assert.Equal(1, StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().TargetID);
		return StaticNetInfo.id;
	}

	[Fact]
	public void ACastsBulletFliesToTheTargetAndStrikesAfterTheCastTime()
	{
		int me = Ready();
		// Bullet8 starts hidden, parented to the caster's MagicAnchor.
		Play.Do("key E", "frames 5");
		GameObject bullet = Named("Bullet8"), anchor = Named("AnchorEffect8");
		Assert.False(Visible(bullet));
		Assert.Same(StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().MagicAnchor.transform, bullet.transform.parent);
		Assert.Equal(2, StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().AnimationType);

		Play.Do("seconds 0.5");
		// By 0.5 s the bullet and the anchor effect show; by 0.9 s the bullet sits on Bob with Hit
		// set, and by 1.5 s it is destroyed.
		Assert.True(Visible(bullet) && Visible(anchor));
		Play.Do("seconds 0.4");
		Assert.Equal(new Vector3(5, 1, 0), bullet.transform.position);
		Assert.True(bullet.GetComponent<Animator>().IsSet("Hit"));
		Play.Do("seconds 0.6");
		Assert.False(bullet);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void StopSpellBeforeTheCastTimeLeavesItsEffectsUnshown()
	{
		int me = Ready();
		Play.Do("key E", "frames 5");
		GameObject bullet = Named("Bullet8"), anchor = Named("AnchorEffect8");
		// Stopping with the current SpellHash before the cast time clears the hash to 0, destroys
		// the bullet and leaves the anchor hidden.
		Play.Do("server StopSpell " + StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().SpellHash + " " + me, "seconds 0.7");
		Assert.Equal(0, StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().SpellHash);
		Assert.False(bullet);
		Assert.False(Visible(anchor));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnAreaStrikeShowsItsMarkerThenItsEffect()
	{
		Play.Enter();
		Play.Do("server SendAoE 1,1,0 0.5 2");
		GameObject marker = Named("RedThing"), effect = Named("AoE");
		// The marker sits on the given point and the effect stays hidden until 0.5 s; the marker
		// goes by 0.95 s and the effect by 1.05 s.
		Assert.Equal(new Vector3(1, 1, 0), marker.transform.position);
		Assert.False(Visible(effect));
		Play.Do("seconds 0.5");
		Assert.True(Visible(effect));
		Assert.True(marker);
		Play.Do("seconds 0.45");
		Assert.False(marker);
		Play.Do("seconds 0.1");
		Assert.False(effect);
	}

	[Fact]
	public void ACastWithNoTargetIsNotCastAndAHitEffectGoesOnceItsTimeHasCome()
	{
		int me = Ready();
		// Escape clears the target, so Q and E then create no hit effect and no bullet.
		Play.Do("key Escape", "key Q", "key E", "seconds 1");
		Assert.False(Named("HitEffect") || Named("Bullet"));
		Assert.Empty(Engine.errors);

		Play.Do("mouse 5 1.3", "click", "key Q", "frames 2");
		GameObject hit = Named("HitEffect1");
		// StopSpell ends the first Q, so its hit effect goes; a later Q shows HitEffect1 by 1.2 s,
		// and it is gone 0.5 s after that.
		Play.Do("server StopSpell " + StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().SpellHash + " " + me, "seconds 1.7");
		Assert.False(hit);
		Play.Do("key Q", "seconds 1.2");
		hit = Named("HitEffect1");
		Assert.True(Visible(hit));
		Play.Do("seconds 0.5");
		Assert.False(hit);
	}

	[Fact]
	public void TeleportAfterCastMovesTheOwnerOnlyWhileItsHashIsItsOwn()
	{
		int me = Ready();
		Play.Do("key E", "frames 2");
		int hash = StaticNetInfo.ourBody.GetComponent<defaultBodyVars>().SpellHash;
		// The teleport applies because the hash is the body's current spell, which moves it to
		// (-3, 2).
		Play.Do("server TeleportAfterCast " + me + " -3,2,0 " + hash, "seconds 1.1");
		Assert.Equal(new Vector3(-3, 2, 0), StaticNetInfo.ourBody.transform.position);

		// A second E gives a new hash, so a teleport sent with the old one leaves the body where
		// it was.
		Play.Do("key E", "frames 2", "server TeleportAfterCast " + me + " 6,6,0 " + hash, "seconds 1.1");
		Assert.Equal(new Vector3(-3, 2, 0), StaticNetInfo.ourBody.transform.position);
	}

	[Fact]
	public void TheRopeFliesFromTheSnoutHangsOnTheTargetAndGoesAtThreeSeconds()
	{
		int me = Ready();
		Play.Do("server ServerUseSpell 2 1 0,0,0 " + me + " 99");
		GameObject end = Named("RopeEnd"), roped = Named("Roped"), line = Named("Rope");
		// The rope end shows at once while Roped stays hidden until the end reaches Bob.
		Assert.True(Visible(end));
		Assert.False(Visible(roped));
		Play.Do("seconds 0.8");
		Assert.Same(GameFrame.ThisGameFrame.players[1].transform, end.transform.parent);
		Assert.True(Visible(roped));
		// By 0.8 s the end hangs on Bob's slot and the line starts at our body; by 3.1 s the end,
		// Roped and the line are all gone.
		Assert.Equal(StaticNetInfo.ourBody.transform.position, line.GetComponent<LineRenderer>().GetPosition(0));
		Play.Do("seconds 2.3");
		Assert.False(end);
		Assert.False(roped);
		Assert.False(line);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheWarningLineIsDrawnOnlyOnThePlayerAimedAt()
	{
		int me = Ready();
		Play.Do("server ServerUseSpell 0 1 0,0,0 " + me + " 98", "frames 1");
		// Aimed at Bob, no warning line is drawn for us.
		Assert.Empty(With<LineManager>());
		Play.Do("server ServerUseSpell 0 " + me + " 0,0,0 1 97", "frames 1");
		// Aimed at us, one LineManager appears with ids 1 and ours, starting at Bob's (5, 1), and
		// it is gone by 0.6 s.
		LineManager warning = Assert.Single(With<LineManager>()).GetComponent<LineManager>();
		Assert.Equal(new[] { 1, me }, new[] { warning.id1, warning.id2 });
		Assert.Equal(new Vector3(5, 1, 0), warning.GetComponent<LineRenderer>().GetPosition(0));
		Play.Do("seconds 0.6");
		Assert.Empty(With<LineManager>());
	}
}
