using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests
{
	static string Box(string name) => Play.Find(name + "Text").GetComponent<Text>().text;
	static TextText[] Bubbles() => Engine.All.Select(g => g.GetComponent<TextText>()).Where(t => t != null && t._T != null && t._T.transform.parent != null && t._T.transform.parent.GetComponent<ChatBubbleManager>() != null).ToArray();

	[Fact]
	public void AClientsLineComesBackFromTheServerIntoTheBoxAndABubble()
	{
		Play.Enter();
		Play.Do("key Return");
		Assert.True(MMOControls.current.Typing);
		Play.Do("type hello there", "key Return", "frames 2");
		Assert.EndsWith("Player: hello there", Box("Chat"));
		TextText bubble = Assert.Single(Bubbles());
		Assert.Equal("hello there", bubble.GetComponent<Text>().text);
		Assert.Same(StaticNetInfo.ourBody.transform, bubble._T.transform.parent.parent);

		// A new line takes the place of the speaker's last bubble; a bubble goes after 4 seconds.
		Play.Do("type again", "key Return", "frames 2");
		Assert.Equal("again", Assert.Single(Bubbles()).GetComponent<Text>().text);
		Play.Do("seconds 4.1");
		Assert.Empty(Bubbles());

		// An empty line leaves typing.
		Play.Do("key Return");
		Assert.False(MMOControls.current.Typing);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheHostsOnScreenChatSendsTheFieldToTheAllChatArea()
	{
		Play.Host();
		Play.Do("key Return", "frames 1");
		Assert.Contains("All Chat!", GUI.shown);
		Play.Do("type hi all", "key Return", "frames 1");
		Assert.Contains("Luna: hi all\nAll Chat!", GUI.shown);
		Assert.Contains("[]", GUI.shown);
		TextText bubble = Assert.Single(Bubbles());
		Assert.Equal(1.5f, bubble._T.transform.parent.localPosition.y, 3);

		Play.Do("press Team chat", "frames 1");
		Assert.Contains("Team Chat!", GUI.shown);
	}

	[Fact]
	public void ChatRules()
	{
		Play.Enter();
		// Three quick lines pass; the fourth is dropped with a wait line; the count drains by ticks.
		Play.Do("key Return");
		foreach (string line in new[] { "one", "two", "three", "four" }) Play.Do("type " + line, "key Return");
		Play.Do("frames 2");
		Assert.EndsWith("Player: three", Box("Chat"));
		Assert.EndsWith("Too many messages or undesirable words, relax for 14 seconds", Box("Test"));
		Play.Do("seconds 2.5", "type five", "key Return", "frames 2");
		Assert.EndsWith("Player: five", Box("Chat"));

		// The filter drops closing tags and the listed word.
		Play.Do("seconds 3", "type a </b> tag", "key Return", "type see 4chan", "key Return", "frames 2");
		Assert.EndsWith("Player: five", Box("Chat"));
		Assert.Equal(2, Box("Test").Split("relax").Length - 2);

		// "/me" lines are bold; a long line's bubble is cut at 27 characters and "...".
		Play.Do("seconds 3", "type /me waves", "key Return", "type " + new string('x', 40), "key Return", "frames 2");
		Assert.Contains("<b>Player waves</b>", Box("Chat"));
		Assert.Equal(new string('x', 27) + "...", Bubbles().Last().GetComponent<Text>().text);

		// Past 3000 characters each new line costs the box its oldest line.
		for (int i = 0; i < 80; i++) Play.Do("server SendChatMessage_I Bob " + StaticNetInfo.id + " line_" + i + "_" + new string('y', 40) + " 0");
		Assert.InRange(Box("Chat").Length, 3000, 3300);
		Assert.DoesNotContain("line 0 ", Box("Chat"));
		Assert.DoesNotContain("Player: one", Box("Chat"));
		Assert.EndsWith("line 79 " + new string('y', 40), Box("Chat"));
	}
}
