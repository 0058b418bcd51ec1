/*
 * These tests host a game, drive it through Play.Do steps and check how a mob's AI picks, chases
 * and drops the hero. A mob's current order is read from the SkillVars on its first scripted
 * skill, where AgrID holds the id of the unit it goes for and the tests expect -1 when it has
 * none. The second test calls the private FindClosestTarget by reflection after moving every other
 * unit far away, so only the units it places can be picked.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AITests
{
	static GameObject Hero => GameFrame.ThisGameFrame.players[StaticNetInfo.id];
	static SkillVars Order(GameObject unit) => unit.GetComponent<SkillManager>()._scriptSkills[0].GetComponent<SkillVars>();
	static GameObject[] Mobs => Play.Units.Where(u => u.name.StartsWith("Mob")).ToArray();
	static readonly Vector3 Post = new Vector3(0, 6, 0);

	[Fact]
	public void AMobTurnsOnAHeroNearItsPostAndGoesBackWhenLedAway()
	{
		Play.Host();
		Play.Do("seconds 3.5");
		GameObject mob = Mobs[0];
		// The mob has no target before the hero is led near its post.
		Assert.Equal(-1, Order(mob).AgrID);
		Play.Do("mouse 0 4.5", "click 1", "seconds 3.5");
		Assert.Equal(StaticNetInfo.id, Order(mob).AgrID);
		Assert.True(Order(mob).Repeat);

		Play.Do("mouse 0 0", "click 1", "seconds 0.8");
		Assert.Equal(-1, Order(mob).AgrID);
		Assert.False(Order(mob).Repeat);
		Play.Do("seconds 5");
		// Five seconds after losing the hero, the mob is back within 1 unit of Post.
		Assert.InRange(Utils.GetRange(mob.transform.position, Post), 0, 1);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AIRules()
	{
		Play.Host();
		Play.Do("seconds 3.5");
		GameObject mob = Mobs[0], other = Mobs[1];
		AIManager ai = mob.GetComponent<AIManager>();
		int Closest(float r) => (int)typeof(AIManager).GetMethod("FindClosestTarget", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ai, new object[] { r });
		foreach (GameObject u in Play.Units.Where(u => u != mob && u != other)) u.transform.position = new Vector3(40, 40, 0);

		// Its own team and units beyond r are skipped; the closest is picked; the dead are skipped.
		other.transform.position = mob.transform.position + Vector3.right;
		Assert.Equal(-1, Closest(4));
		Hero.transform.position = mob.transform.position + Vector3.right * 3;
		Assert.Equal(-1, Closest(2.5f));
		Assert.Equal(StaticNetInfo.id, Closest(4));
		GameObject creep = Play.Units.First(u => u.GetComponent<GameBodyVars>().Creep);
		creep.transform.position = mob.transform.position + Vector3.right * -2;
		Assert.Equal(creep.GetComponent<defaultBodyVars>().ID, Closest(4));
		creep.GetComponent<GameBodyVars>().Dead = true;
		Assert.Equal(StaticNetInfo.id, Closest(4));

		// An attacker is chased while it stays within DefRange x ChaseRange (2 x 4) of the post.
		creep.transform.position = Hero.transform.position = Post + Vector3.down * 7;
		ai.TriggerAttacked(StaticNetInfo.id);
		Play.Do("frames 2");
		Assert.Equal(StaticNetInfo.id, Order(mob).AgrID);
		// 9 units down is past the 2 x 4 = 8 allowed, where 7 was within it, so the mob drops the
		// order.
		Hero.transform.position = Post + Vector3.down * 9;
		ai.TriggerAttacked(StaticNetInfo.id);
		Play.Do("frames 2");
		Assert.Equal(-1, Order(mob).AgrID);
	}
}
