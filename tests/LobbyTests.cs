/*
 * Walks the start scene's menus: name entry, the server list from the master server, hosting and
 * joining. Play.Until runs frames in real time while the master server's answers arrive, and Shown
 * treats a panel as visible when it sits within 1000 units of its parent.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void SigningInRefusesAShortNameAndShowsTheServerListForAGoodOne()
	{
		Scenes.Start();
		// A two-letter name is refused, so the name menu stays shown.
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
		// Two answers that arrive in one read are both handled.
		Play.Do("press Refresh", "press Refresh");
		// The 200 ms sleep lets both replies wait in the socket together.
		Thread.Sleep(200);
		Transform content = Play.Find("Content").transform;
		Play.Until(() => content.childCount == 2);
		// Buttons are numbered from 1; the second one names GameServer and connects to port 27016.
		Assert.Equal("2) GameServer", content.GetChild(1).Find("Text").GetComponent<Text>().text);
		Assert.Equal(27016, content.GetChild(1).GetComponent<ConnectButtonScript>().port);

		// A message with a broken entry and one good one adds only the good one, as the third
		// button at y -80.
		Play.Find("ServerMenu").SendMessage("CheckMessage", "3#2#broken&Other$127.0.0.1$27017");
		Assert.Equal(3, content.childCount);
		Assert.Equal("3) Other", content.GetChild(2).Find("Text").GetComponent<Text>().text);
		Assert.Equal(new Vector3(0, -80, 0), content.GetChild(2).localPosition);
	}

	[Fact]
	public void HostingLoadsTheWorldAsTheServerWithNetworkStorageKept()
	{
		Play.SignIn();
		Play.Do("press Host");
		// NetworkStorage from the start scene survives the load into OpenWorld and is flagged as
		// the server.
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
