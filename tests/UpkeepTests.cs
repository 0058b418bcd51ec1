/*
 * Checks per-frame upkeep on a joined client: buffs and slows on speed, stun, the arena invite
 * panel, removal of far units, tree fading and mana regain. Me reads the local body's
 * defaultBodyVars afresh on each use.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpkeepTests
{
	static defaultBodyVars Me => StaticNetInfo.ourBody.GetComponent<defaultBodyVars>();

	[Fact]
	public void ASpeedBuffAndASlowChangeAMovingBodysSpeedUntilRemoved()
	{
		Play.Enter();
		int me = StaticNetInfo.id;
		Play.Do("mouse 2 -4", "click 1", "server SendBuff true 0 20 50 3 " + me, "frames 30");
		// A base speed of 2 with a 50 buff gives 2 × 1.5 = 3.
		Assert.Equal(3f, Me.CurrentSpeed, 3);
		Play.Do("server SendBuff true 100 20 30 100 " + me, "frames 2");
		// A slow of 30 on top gives 3 × 0.7 = 2.1.
		Assert.Equal(2.1f, Me.CurrentSpeed, 3);
		Play.Do("server SendBuff false 0 20 50 3 " + me, "server SendBuff false 100 20 30 100 " + me, "frames 10");
		// With both removed the speed is back to 2, and the body is still moving with Go at 1.
		Assert.Equal(2f, Me.CurrentSpeed, 3);
		Assert.Equal(1, Me.Go);
	}

	[Fact]
	public void StunStopsTheUnitAndEndsItsSpellUntilUnstun()
	{
		Play.Enter();
		int me = StaticNetInfo.id;
		Play.Do("mouse 2 -4", "click 1", "frames 10", "server Stun " + me + " 2");
		// A stun halts Go, sets SpellHash to -1 and changes the animation and eye mood; Unstun
		// resets AnimationType to -1 and eyeMood to 0.
		Assert.Equal(0, Me.Go);
		Assert.Equal(-1, Me.SpellHash);
		Assert.Equal(20, Me.AnimationType);
		Assert.True(Me.Stunned);
		Assert.Equal(15, Me.eyeMood);
		Play.Do("server Unstun " + me);
		Assert.False(Me.Stunned);
		Assert.Equal(-1, Me.AnimationType);
		Assert.Equal(0, Me.eyeMood);
	}

	[Fact]
	public void TheArenaInviteSendsYesToTheServerOrHidesItselfAfter15Seconds()
	{
		Play.Enter();
		Play.Do("server ArenaAsk");
		Assert.True(Play.Shown("AskPanel"));
		Play.Do("press Yes");
		Assert.False(Play.Shown("AskPanel"));
		// Yes hides the panel and adds this player to the server's arena list.
		Assert.Equal(new[] { Network.player }, Scenes.Server.arena);

		Play.Do("server ArenaAsk", "seconds 14.8");
		// Left unanswered, the panel is still shown at 14.8 s and hidden by 15.1 s, and no second
		// entry is added.
		Assert.True(Play.Shown("AskPanel"));
		Play.Do("seconds 0.3");
		Assert.False(Play.Shown("AskPanel"));
		Assert.Single(Scenes.Server.arena);
	}

	[Fact]
	public void AUnitFartherThan30IsRemovedWithinFourSeconds()
	{
		Play.Enter();
		Play.Do("player Far 40 0", "player Near 20 0");
		// Far takes slot 1 and Near slot 2; within 4.1 s only Far, at 40, is removed.
		GameObject far = GameFrame.ThisGameFrame.players[1];
		Play.Do("seconds 4.1");
		Assert.False(far);
		Assert.True(GameFrame.ThisGameFrame.players[1] == null);
		Assert.NotNull(GameFrame.ThisGameFrame.players[2]);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ATreeFadesWhileAPlayerStandsInIt()
	{
		Play.Enter();
		GameObject tree = Play.Find("Tree");
		Play.Do("mouse 3 -3", "click 1", "seconds 3.5");
		// Standing at (3, -3) drops the tree's alpha to 0.35; walking away to (2, 1) brings it
		// back to 1.
		Assert.Equal(0.35f, tree.GetComponent<Renderer>().material.color.a, 2);
		Play.Do("mouse 2 1", "click 1", "seconds 3.5");
		Assert.Equal(1f, tree.GetComponent<Renderer>().material.color.a, 2);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ManaComesBackUpToMaxmanaAndNotWhileDead()
	{
		Play.Enter();
		GameBodyVars v = StaticNetInfo.ourBody.GetComponent<GameBodyVars>();
		v.mana = 50;
		v.mpregen = 60;
		Play.Do("frames 10");
		// 10 frames at 60 per second add 10 mana, so each frame here is 1/60 s; 50 more frames
		// reach maxmana and stop there.
		Assert.Equal(60, v.mana, 3);
		Play.Do("frames 50");
		Assert.Equal(v.maxmana, v.mana);
		v.mana = 50;
		// After DEAD, health is 0 and mana stays at 50 over 10 frames.
		Play.Do("server DEAD " + StaticNetInfo.id, "frames 10");
		Assert.Equal(50, v.mana);
		Assert.Equal(0, v.health);
	}
}
