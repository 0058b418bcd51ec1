using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void SigningInRefusesAShortNameAndShowsTheServerListForAGoodOne()
	{
		Scenes.Start();
		Play.Do("type Al", "press Enter", "seconds 0.3");
		Assert.True(Play.Shown("NameMenu"));
		Assert.False(Play.Shown("ServerList"));

		Play.Do("type ice", "press Enter");
		Play.Until(() => Play.Shown("ServerList"));
		Assert.False(Play.Shown("NameMenu"));
	}

	[Fact]
	public void RefreshListsTheServersAsNumberedButtonsAndSkipsBrokenEntries()
	{
		Play.SignIn();
		Play.Do("press Refresh");
		Transform content = Play.Find("Content").transform;
		Play.Until(() => content.childCount == 1);
		Assert.Equal("1) GameServer", content.GetChild(0).Find("Text").GetComponent<Text>().text);
		Assert.Equal(27016, content.GetChild(0).GetComponent<ConnectButtonScript>().port);

		Play.Find("ServerMenu").SendMessage("CheckMessage", "3#2#broken&Other$127.0.0.1$27017");
		Assert.Equal(2, content.childCount);
		Assert.Equal("2) Other", content.GetChild(1).Find("Text").GetComponent<Text>().text);
		Assert.Equal(new Vector3(0, -40, 0), content.GetChild(1).localPosition);
	}

	[Fact]
	public void HostingLoadsTheWorldAsTheServerWithNetworkStorageKept()
	{
		Play.SignIn();
		Play.Do("press Host");
		Play.Until(() => Application.loadedLevelName == "OpenWorld");
		Assert.True(Play.Find("NetworkStorage").GetComponent<NetStore>().isServer);
	}

	[Fact]
	public void JoiningStoresTheAddressConnectsAndOpensTheCharacterCreator()
	{
		Play.Join();
		NetStore store = Play.Find("NetworkStorage").GetComponent<NetStore>();
		Assert.Equal("127.0.0.1", store.ip);
		Assert.Equal(27016, store.port);
		Assert.True(Network.isClient);
		Assert.Single(Scenes.Server.clients);
		Assert.Empty(Engine.errors);
	}
}
