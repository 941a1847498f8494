/*
 * Drives the menu screens through the Run base's Play, Host.Command and PressAndRelease, and
 * checks where each button leads. The results are read from the loaded scene name, the
 * Configuration singleton's game mode and difficulty, and the ints the screens store in
 * PlayerPrefs. Several tests call Play twice and expect choices stored in the first run to be read
 * back in the second. Service buttons are checked by the lines they leave in Output.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : Run
    {
        /// <summary>
        /// True when GameObject.Find returns an object of this name; the tests use it to tell shown
        /// panels and buttons from hidden ones.
        /// </summary>
        static bool Active(string name) { return GameObject.Find(name) != null; }

        [Fact]
        public void PlayModeAndControlsLeadToTheRaceWithTheControlsStored()
        {
            Play("tap btn_play", "tap btn_oneway");
            Assert.Equal("SceneInputSelection", Application.loadedLevelName);
            Host.Command("tap btn_inputmode3");
            // Host.Show lists buttons with their state in brackets, and tapping btn_inputmode3
            // turns it on and the other two off.
            Assert.Contains("btn_inputmode1 [off], btn_inputmode2 [off], btn_inputmode3 [on]", Host.Show());
            Host.Command("tap btn_inputmode1");
            // Both modes are stored as the enums' int values, so the expected enum is cast to int.
            Assert.Equal((int)eInputMode.turnAccelerometer, PlayerPrefs.GetInt("TurnMode"));
            Assert.Equal((int)eInputMode.accelerateTouchArea, PlayerPrefs.GetInt("AccelerationMode"));
            Host.Command("tap btn_play");
            Assert.Equal("SceneInGame", Application.loadedLevelName);
            Assert.Equal(eGameMode.OneWay, Configuration.Instance.getGameMode());
        }

        [Fact]
        public void OnceTheControlsWereChosenTheModesGoStraightToTheRace()
        {
            // The first run picks controls and reaches the race; the second run then skips
            // SceneInputSelection because that choice was kept.
            Play("tap btn_play", "tap btn_twoway", "tap btn_play");
            Play("tap btn_play", "tap btn_twoway");
            Assert.Equal("SceneInGame", Application.loadedLevelName);
            Assert.Equal(eGameMode.TwoWay, Configuration.Instance.getGameMode());
        }

        [Fact]
        public void BackAndEscapeReturnToTheWorkshop()
        {
            Play("tap btn_play", "tap btn_back");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
            Host.Command("tap btn_play");
            Host.Command("key Escape");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }

        [Fact]
        public void DifficultySetsTheRivalsLevel()
        {
            Play("tap btn_play", "tap btn_race");
            Assert.Equal("SceneDifficultySelection", Application.loadedLevelName);
            Host.Command("tap btn_hard");
            // One tap on a difficulty sets both the rivals' level and the Race mode, then moves on
            // to input selection.
            Assert.Equal(eIALevel.Hard, Configuration.Instance.getRaceModeDifficult());
            Assert.Equal(eGameMode.Race, Configuration.Instance.getGameMode());
            Assert.Equal("SceneInputSelection", Application.loadedLevelName);
            // Back from input selection returns to difficulty, and back again returns to mode
            // selection.
            Host.Command("tap btn_back");
            Host.Command("tap btn_race");
            Host.Command("tap btn_back");
            Assert.Equal("SceneModeSelection", Application.loadedLevelName);
        }

        [Fact]
        public void PressAndReleaseOnDifferentButtonsDoNothing()
        {
            Play("tap btn_play");
            // A press counts only when it is released on the same button, so none of these pairs
            // leaves the current scene.
            PressAndRelease("btn_oneway", "btn_twoway");
            // A press that began on nothing does not count a button pressed before.
            PressAndRelease("btn_oneway", null);
            PressAndRelease(null, "btn_oneway");
            Assert.Equal("SceneModeSelection", Application.loadedLevelName);
            Host.Command("tap btn_race");
            PressAndRelease("btn_easy", null);
            PressAndRelease(null, "btn_easy");
            Assert.Equal("SceneDifficultySelection", Application.loadedLevelName);
            Host.Command("tap btn_easy");
            PressAndRelease("btn_inputmode1", "btn_inputmode3");
            PressAndRelease("btn_inputmode3", "btn_play");
            Assert.Equal("SceneInputSelection", Application.loadedLevelName);
            // With -1 as the default, an unset TurnMode can be told from a stored 0, so this
            // proves no control was stored.
            Assert.Equal(-1, PlayerPrefs.GetInt("TurnMode", -1));
        }

        [Fact]
        public void MusicAndSoundChoicesAreKeptAcrossRuns()
        {
            Play("tap btn_Option", "tap btn_music", "tap btn_sound");
            Assert.Equal(0, PlayerPrefs.GetInt("MusicInGame"));
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            // In the second run the options screen shows both toggles still off, read back from
            // the stored prefs.
            Play("tap btn_Option", "tap btn_inputmode3");
            Assert.Contains("btn_inputmode3 [on], btn_sound [off], btn_music [off]", Host.Show());
            Host.Command("tap btn_music");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicInGame"));
            Host.Command("key Escape");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }

        [Fact]
        public void MainMenuServicesAnswerTheirButtons()
        {
            Play("tap btn_leaderboard", "tap btn_Achivements", "tap btn_rate", "tap btn_share", "tap btn_removeads");
            Assert.Contains("[gpgs] ShowLeaderboardDefaultUI", Output);
            Assert.Contains("[gpgs] ShowAchievementDefaultUI", Output);
            Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.quanetor.mototrafficrace", Output);
            Assert.Contains("[android] com.bridadex.BxShare.Share(Moto Traffic Race,", Output);
            Assert.Contains("[billing] purchase of removeads refused", Output);
            Assert.True(Active("btn_removeads"));
            Assert.False(Active("btn_FreeCoins"));
        }

        [Fact]
        public void FreeCoinsOpenTheirPanelOnlyAfterARewardedAdAndItsClosingPays()
        {
            Play();
            // Sets the member named m_IsRewardedAdAvailable on the editor ads platform so a
            // rewarded ad is reported as available.
            Scenes.Set(Object.FindObjectOfType<BxLib.Ads.BxAdsEditorPlatform>(), "m_IsRewardedAdAvailable", true);
            // A close with no success message before it must not open the panel.
            Commands("scene SceneWorkShop", "tap btn_FreeCoins", "send BxAds onAdRewardedClosedResult");
            Assert.False(Active("GUIFreeCoins"));
            // A success reporting 100 followed by the close opens the panel; Ok then pays, leaving
            // a coin stock of 5100.
            Commands("tap btn_FreeCoins", "send BxAds onAdRewardedSuccess 100", "send BxAds onAdRewardedClosedResult");
            Assert.True(Active("GUIFreeCoins"));
            Host.Command("tap btn_Ok_FreeCoin");
            Assert.Equal(5100, Market.Store.Instance.FindCoin().Stock);
        }

        [Fact]
        public void TheTutorialShowsAndHidesOnATap()
        {
            Play("tap btn_Tutorial");
            Assert.True(Active("Sprite_Tutorial"));
            Host.Command("tap Sprite_Tutorial");
            Assert.False(Active("Sprite_Tutorial"));
            // Escape closes it too, and the banner it hid comes back.
            Host.Command("tap btn_Tutorial");
            // The number of ShowBanner parts is counted before Escape, so a higher count
            // afterwards shows the banner was requested again.
            int banners = Output.Split("ShowBanner").Length;
            Host.Command("key Escape");
            // With the tutorial open, Escape closes it without opening the quit confirmation.
            Assert.False(Active("Sprite_Tutorial") || Active("btn_confirm_yes"));
            Assert.True(Output.Split("ShowBanner").Length > banners);
        }

        [Fact]
        public void EscapeAsksBeforeQuittingThroughTheExitAd()
        {
            Play("key Escape");
            Assert.True(Active("btn_confirm_yes"));
            Host.Command("tap btn_confirm_no");
            Assert.False(Active("btn_confirm_yes"));
            Host.Command("key Escape");
            Assert.False(Host.Command("tap btn_confirm_yes"));
            Assert.True(Host.Quit);
            // The session end is logged only on this quit path, which
            // TheFirstSceneLoadedAgainEndsNoSession checks is absent after a reload.
            Assert.Contains("User_ends_session", Output);
        }
    }
}
