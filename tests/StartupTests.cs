using Briletec;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheGameStartedAsTheHostStartsItReachesTheMap()
        {
            GameRunner.StartToMap();

            Assert.Contains("Startup successful", GameRunner.Log);
            Assert.Equal("MapScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            Assert.Null(GameObject.FindWithTag("LoadingScreen"));
        }

        // The startup's update check asks for an update when the app's version code is below
        // TitelDataAppInfo.MinVersion; the code orders versions part by part.
        [Theory]
        [InlineData("1.0.0", "1.0.0", false)]
        [InlineData("1.0.0", "1.0.1", true)]
        [InlineData("1.9.0", "1.10.0", true)]
        [InlineData("2.0.0", "1.999.999", false)]
        public void AnAppBelowTheMinVersionNeedsAnUpdate(string appVersion, string minVersion, bool updateRequired)
        {
            Assert.Equal(updateRequired, VersionHelper.GetVersionCode(appVersion) < VersionHelper.GetVersionCode(minVersion));
        }
    }
}
