using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The service framework: the start, the data, the message hub.</summary>
public class ServiceTests : SceneTest
{
	class ReadyListener : MonoBehaviour
	{
		public int ready;
		public void OnReady() { ready++; }
	}

	[Fact]
	public void ServiceFillsTheManagersLoadsTheDataAndAnnouncesReady()
	{
		var listener = new GameObject("scene object").AddComponent<ReadyListener>();
		var service = Scene.Service(xml: "<data><intro cim=\"Welcome\"/></data>", dbinit: "{\"id\":\"castle\",\"settings\":{\"language\":\"he\"}}",
			texts: "{\"windows\":{\"quiz\":{\"title\":\"Quiz\"}}}", language: "he");
		Assert.Same(service, k.service);
		Assert.Same(service.GetComponent<kEvents>(), k.events);
		Assert.DoesNotContain(Engine.Log, l => l.type == LogType.Error || l.type == LogType.Exception);
		Assert.True(kGlobals.sceneStarted);
		Assert.Equal(1, listener.ready);
		Assert.Equal("castle", k.data.GetSceneId());
		Assert.Equal("he", kData.language.id);
		Assert.True(k.data.IsRightToLeft());
		Assert.False(k.data.IsLatin());
		Assert.Equal("Welcome", kData.language.dataXML.children[0].attributes["cim"]);
		Assert.Equal("Quiz", kJson.JsonToString(kJson.JsonGetData(kData.language.service, "windows/quiz/title")));
	}
}
