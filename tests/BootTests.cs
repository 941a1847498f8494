/*
 * Checks start-up through the Run base: Play boots the game and may be followed by commands such
 * as a tap or a scene change, and the tests then read the loaded scene, found objects, saved prefs
 * and the console Output. The cases cover reaching the workshop menu, a remote config file
 * switching to the Halloween workshop, a reload of the first scene, and prefs surviving a second
 * Play.
 */
using Market;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BootTests : Run
    {
        [Fact]
        public void BootsThroughTheLoadingBarToTheWorkshopMainMenu()
        {
            Play("tap btn_Motorcycle");
            Assert.Contains("[SceneLoading] LoadingPercent: 100 %", Output);
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
            Assert.NotNull(Object.FindObjectOfType<GuiMainMenu>());
            Assert.Equal(Store.Instance.FindCoin().Stock.ToString("n0"), GameObject.Find("TextCoin").GetComponent<TextMesh>().text);
        }

        [Fact]
        public void RemoteConfigOpensTheHalloweenWorkshop()
        {
            string config = System.IO.Path.Combine(DataDir, "remote.txt");
            System.IO.File.WriteAllText(config, "HalloweenEnabled=1");
            System.Environment.SetEnvironmentVariable("GAME_REMOTE_CONFIG", config);
            Play();
            Assert.Equal("SceneWorkShopHalloween", Application.loadedLevelName);
        }

        [Fact]
        public void TheFirstSceneLoadedAgainEndsNoSession()
        {
            Play("scene PreLoading");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
            Assert.DoesNotContain("User_ends_session", Output);
        }

        [Fact]
        public void PlayerPrefsAreKeptAcrossARestart()
        {
            Play();
            // Splitting on the marker gives one more part than there are matches, so 2 logins give
            // 3 parts and Length - 1 = 2.
            int firstRun = Output.Split("[gpgs] Login").Length - 1;
            Play();
            // The main menu asks for the sign-in once ever: the second run finds its flag.
            Assert.Equal(2, firstRun);
            // The total of 3 shows that Output still holds the first run's 2 logins and the second
            // run added only one.
            Assert.Equal(3, Output.Split("[gpgs] Login").Length - 1);
        }
    }
}
