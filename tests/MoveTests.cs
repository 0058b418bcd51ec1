/*
 * Checks movement and targeting in the world, both for a client that joined with Play.Enter and
 * for the host. Body, Vars and Plate read a unit by its players slot, and Plate returns the State
 * integer on the unit's name plate animator. Bob, added with the player command, takes slot 1.
 */
using UnityEngine;
using Xunit;

public class MoveTests
{
	static GameObject Body(int id) => GameFrame.ThisGameFrame.players[id];
	static defaultBodyVars Vars(int id) => Body(id).GetComponent<defaultBodyVars>();
	static int Plate(int id) => Body(id).GetComponent<GameBodyVars>()._NameText.GetComponent<Animator>().GetInteger("State");

	[Fact]
	public void AClientsRightClickTakesItsBodyToThePointWhereItStops()
	{
		Play.Enter();
		GameObject arrow = Play.Find("Arrow");
		// A right click sets Go to 1 and moves the arrow marker to the click point.
		Play.Do("mouse 4 -1", "click 1", "frames 5");
		Assert.Equal(1, Vars(StaticNetInfo.id).Go);
		Assert.Equal(new Vector3(4, -1, 0), arrow.transform.position);
		Assert.True(arrow.GetComponent<Renderer>().enabled);

		// Three seconds is enough to arrive: Go drops back to 0 and the arrow hides.
		Play.Do("seconds 3");
		Assert.Equal(new Vector3(4, -1, 0), StaticNetInfo.ourBody.transform.position);
		Assert.Equal(0, Vars(StaticNetInfo.id).Go);
		Assert.False(arrow.GetComponent<Renderer>().enabled);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheHostsHeroMovesOnARightClickAndSStopsIt()
	{
		Play.Host();
		GameObject hero = Body(StaticNetInfo.id);
		Play.Do("mouse 3 0", "click 1", "frames 30");
		Assert.Equal(1, Vars(StaticNetInfo.id).Go);
		Vector3 at = hero.transform.position;
		// After 30 frames the hero is moving but has not yet reached x 3.
		Assert.InRange(at.x, 0.5f, 2.9f);

		Play.Do("key S", "frames 30");
		Assert.Equal(0, Vars(StaticNetInfo.id).Go);
		// S stops the hero, so 30 more frames leave x unchanged to one decimal place.
		Assert.Equal(at.x, hero.transform.position.x, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void HoveringChoosesAUnitAClickTargetsItAndEscapeClearsIt()
	{
		Play.Enter();
		Play.Do("player Bob 4 1", "mouse 4 1.3", "frames 2");
		Assert.Equal(1, MMOControls.current.ChosenID);
		// Hovering just above Bob chooses him and sets his plate state to 2.
		Assert.Equal(2, Plate(1));

		Play.Do("click", "frames 2");
		Assert.Equal(1, Vars(StaticNetInfo.id).TargetID);
		// Clicking makes Bob the target, and his plate state changes to 1.
		Assert.Equal(1, Plate(1));

		Play.Do("mouse 0 -3", "key Escape", "frames 2");
		// Escape clears both the chosen unit and the target to -1, and Bob's plate returns to 0.
		Assert.Equal(-1, MMOControls.current.ChosenID);
		Assert.Equal(-1, Vars(StaticNetInfo.id).TargetID);
		Assert.Equal(0, Plate(1));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ThePairEmotePinsBothUntilOneMovesOffOrThePartnerLeaves()
	{
		Play.Enter();
		int me = StaticNetInfo.id;
		Play.Do("player Bob 4 1", "mouse 4 1.3", "click", "key A", "frames 3");
		Vector3 meeting = new Vector3(3, 1, 0);
		// Pressing A with Bob targeted pins both bodies at (3, 1), one unit left of Bob, with each
		// naming the other as partner.
		Assert.Equal(meeting, Body(me).transform.position);
		Assert.Equal(meeting, Body(1).transform.position);
		Assert.True(Vars(me).pinned && Vars(1).pinned);
		Assert.Equal(new[] { 1, me }, new[] { Vars(me).EmotionPartner, Vars(1).EmotionPartner });
		Assert.Equal(new[] { 12, 11 }, new[] { Vars(me).AnimationType, Vars(1).AnimationType });

		// A right click moves me off, which unpins me and resets both partner fields to -1.
		Play.Do("mouse 0 -3", "click 1", "frames 3");
		Assert.False(Vars(me).pinned);
		Assert.Equal(new[] { -1, -1 }, new[] { Vars(me).EmotionPartner, Vars(1).EmotionPartner });

		Play.Do("seconds 3", "mouse 3 1.3", "click", "key A", "frames 3");
		Assert.True(Vars(me).pinned);
		Play.Do("server RemovePlayer " + me + " 1", "frames 3");
		Assert.Null(Body(1));
		Assert.False(Vars(me).pinned);
		Assert.Equal(-1, Vars(me).EmotionPartner);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void SpeedIsCappedAtMaxSpeedFromBuffsAndFlying()
	{
		Play.Enter();
		int me = StaticNetInfo.id;
		Play.Do("server SendBuff true 0 10 50 3 " + me, "server SendChangeValue " + me + " Flight 1", "mouse 0 -4", "click 1", "frames 60");
		// A server buff of 50 with flight on gives 2 × 1.5 × 1.2 = 3.6, and a moving body reaches
		// that cap.
		Assert.Equal(2 * 1.5f * 1.2f, Vars(me).MaxSpeed, 3);
		Assert.Equal(Vars(me).MaxSpeed, Vars(me).CurrentSpeed, 3);

		Play.Do("server SendBuff false 0 10 50 3 " + me, "server SendChangeValue " + me + " Flight 0", "frames 2");
		// Removing both restores the base speed of 2 within two frames.
		Assert.Equal(2f, Vars(me).CurrentSpeed, 3);
		Assert.Empty(Engine.errors);
	}
}
