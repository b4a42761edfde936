using UnityEngine;
using WWWKit;
using Xunit;

[Collection("Player")]
public class ConnectionTests
{
	[Fact]
	public void ApiUrlGoesToTheConfiguredServer()
	{
		ConnectData.urlApp = "http://127.0.0.1:1/";
		var client = new WWWClient(new GameObject("test").AddComponent<MonoBehaviour>());
		Assert.Equal("http://127.0.0.1:1/quest/start", client.GetApiUrl(GameSettings.ApiType.QuestStart));
	}
}
