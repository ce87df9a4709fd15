using UnityEngine;
using Xunit;

namespace Game.Tests {
	public class SmokeTests : GameTest {
		[Fact]
		public void AppStateStarts() {
			MainCamera();
			var app = AppState.instance;
			Tick(20);
			Assert.DoesNotContain(Engine.log, l => l.StartsWith("Error:"));
			Assert.Equal(AppSettings.instance.scene.mainIndex, app.loadingSceneIndex);
		}
	}
}
