/*
 * Checks that starting the game opens the logon screen in scene 1, and that the settings panel
 * opens over it and closes back to it.
 */
using Xunit;
using static WELRINOR.Tests.Harness;

namespace WELRINOR.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLogonAndSettingsOpenAndClose()
        {
            StartGame();
            Assert.True(Shows("UILogon"));
            Assert.Equal(1, Game.C_Scene.SceneId);
            Click("btn_Setting");
            Assert.True(Shows("UISetting"));
            Click("btn_Closed");
            Assert.False(Shows("UISetting"));
            Assert.True(Shows("UILogon"));
            NoErrors();
        }
    }
}
