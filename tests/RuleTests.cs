using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Rules that the jobs rest on and that need none of the start's scenes.
public class RuleTests
{
	// A body with the parts CharacterStats reads, in a world holding only what its Awake looks up.
	static GameObject Body()
	{
		Engine.Reset();
		GameObject body = null;
		Engine.Build(() =>
		{
			Scenes.Obj("_controls", null, typeof(Controls));
			Scenes.Obj("GM", null, typeof(GameFrame));
			body = Scenes.Obj("Body", null, typeof(defaultBodyVars), typeof(CharacterStats));
		});
		Engine.Frame();
		return body;
	}

	[Fact]
	public void BuffsStackAndComeOffAsCharacterStatsReadsThem()
	{
		GameObject body = Body();
		CharacterStats stats = body.GetComponent<CharacterStats>();
		body.GetComponent<defaultBodyVars>().defSpeed = 2;
		stats.buffs.AddBuff(0, 5, 10, 3);
		stats.buffs.AddBuff(0, 5, 20, 4);
		stats.buffs.AddBuff(100, 5, 30, 100);
		Engine.Frame();
		Assert.Equal(2 * 1.1f * 1.2f * 0.7f, body.GetComponent<defaultBodyVars>().MaxSpeed, 3);

		// The same icon replaces its buff; removing one leaves the others.
		stats.buffs.AddBuff(0, 5, 50, 3);
		stats.buffs.RemoveBuff(100);
		Engine.Frame();
		Assert.Equal(2 * 1.5f * 1.2f, body.GetComponent<defaultBodyVars>().MaxSpeed, 3);

		// A deep slow holds at the 0.5 floor; flying multiplies by 1.2.
		stats.buffs.RemoveBuff(3);
		stats.buffs.RemoveBuff(4);
		stats.buffs.AddBuff(100, 5, 90, 101);
		Engine.Frame();
		Assert.Equal(0.5f, body.GetComponent<defaultBodyVars>().MaxSpeed, 3);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ColoursAndVectorsSurviveTheirStrings()
	{
		Assert.Equal("999999", Utils.ColorToHex(new Color(0.6f, 0.6f, 0.6f)));
		Assert.Equal(new Color(0.6f, 0.6f, 0.6f), Utils.HexToColor("999999"));
		Color c = Utils.HexToColor("FF0A80");
		Assert.Equal("FF0A80", Utils.ColorToHex(c));
		Assert.Equal(new Color(1, 10 / 255f, 128 / 255f), c);

		Vector3 v = new Vector3(1.5f, -2.26f, 7);
		Assert.Equal(new Vector3(1.5f, -2.3f, 7), Utils.getVector3(v.ToString()));
	}
}
