/*
 * Covers screens outside the main menu path, usually entered directly with a scene command. Some
 * tests seed prefs.txt in DataDir before Play in the key=value form PlayerPrefs reads. Others
 * inject messages with send, place the bike by hand and let frames run with Host.Wait. Text reads
 * a TextMesh by object name, and FrontLight finds the player's bike through the Game object and
 * takes its first front light.
 */
using System.IO;
using Example;
using Market;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class OtherScreensTests : Run
    {
        static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

        [Fact]
        public void Flow2TakesTheSavedWorkshopAndItsNextStoresTheRider()
        {
            // Written before Play, so the game finds WorkShop=Flow2 in the prefs file when it
            // starts.
            File.WriteAllText(Path.Combine(DataDir, "prefs.txt"), "WorkShop=Flow2");
            Play("tap btn_Driver", "tap btn_NextDriver", "tap btn_Next");
            Assert.Equal((int)ePlayerConductorType.GhostPumpkin, PlayerPrefs.GetInt("PlayerConductor"));
            Assert.Equal("SceneModeSelection", Application.loadedLevelName);
        }

        [Fact]
        public void TimeSelectionSetsNightAndOpensTheNightRace()
        {
            Play("scene SceneTimeSelection", "tap btn_night");
            // While input selection has not been shown yet, picking night goes to
            // SceneInputSelection before the race.
            Assert.True(Configuration.Instance.getNightMode());
            Assert.Equal("SceneInputSelection", Application.loadedLevelName);
            Host.Command("tap btn_back");
            Play("scene SceneTimeSelection", "tap btn_back");
            Assert.Equal("SceneModeSelection", Application.loadedLevelName);
            // Once input selection is marked as shown, the next pick goes straight to the race
            // scene, here the night variant.
            Configuration.Instance.setInputSelectionShowed();
            Play("scene SceneTimeSelection", "tap btn_night");
            Assert.Equal("SceneInGameNight", Application.loadedLevelName);
            // One second of frames lets the night race switch the lights on before they are
            // checked.
            Host.Wait(1);
            Assert.True(FrontLight.enabled);
            Assert.All(Object.FindObjectsOfType<IACarController>(), car => Assert.True(car._lights.BrakeLeft.activeSelf));
            Play("scene SceneTimeSelection", "tap btn_day");
            Assert.Equal("SceneInGame", Application.loadedLevelName);
            Assert.False(Configuration.Instance.getNightMode());
            Assert.False(FrontLight.enabled);
        }

        static Light FrontLight { get { return GameObject.Find("Game").GetComponent<Game>().getPlayerCar().GetComponent<CarController>().frontLights[0]; } }

        [Fact]
        public void TheTournamentRivalFollowsTheTournamentLevel()
        {
            Play("scene SceneMode1Vs1");
            Assert.Equal("Level 1", Text("Txt_Level"));
            Host.Command("tap btn_Tournament");
            Assert.Equal(eGameMode.RaceT, Configuration.Instance.getGameMode());
            Assert.Equal(ePlayerCarType.MotoHarley, GameObject.Find("IACarRace").GetComponent<CarController>().getCarType());
            Assert.Equal(eIALevel.Basic, Scenes.Get(GameObject.Find("IACarRace").GetComponent<CarController>(), "_IALevel"));
            Host.Command("tap Sprite_Tutorial");
            Host.Wait(4);
            GameObject bike = GameObject.Find("Game").GetComponent<Game>().getPlayerCar();
            // At 40 m/s, one second carries the bike from z 2990 to about z 3030, and the win
            // moves the tournament level from 1 to 2.
            bike.transform.position = new Vector3(5, 0, 2990);
            bike.rigidbody.velocity = new Vector3(0, 0, 40);
            Host.Wait(1);
            Assert.Equal(2, PlayerPrefs.GetInt("LevelTournament"));
            Host.Command("scene SceneMode1Vs1");
            Assert.Equal("Level 2", Text("Txt_Level"));
        }

        [Fact]
        public void CarAndRiderSelectionBuyAndStoreTheChoice()
        {
            // The drag turns the turntable and lets go; the check is that no [exception] line
            // appears in Output.
            Play("scene SceneCarSelection", "tap btn_right", "drag area_rotation 2000 0.2");
            Assert.DoesNotContain("[exception]", Output);
            // The press on btn_left is released on btn_buy, so neither acts: the price stays that
            // of the bike reached with btn_right, and no confirmation opens.
            PressAndRelease("btn_left", "btn_buy");
            Assert.Equal("4,000", Text("LabelCarPrice"));
            Assert.Null(GameObject.Find("btn_confirm_yes"));
            Host.Command("tap btn_buy");
            Host.Command("tap btn_confirm_yes");
            Assert.True(Store.Instance.FindCarTicket(ePlayerCarType.MotoDucati).IsBought());
            // A price of 4,000 leaving 1,000 means the stock was 5,000 before the purchase.
            Assert.Equal("1,000", Text("LabelMoney"));
            Host.Command("tap btn_play");
            Assert.Equal((int)ePlayerCarType.MotoDucati, PlayerPrefs.GetInt("PlayerCar"));
            Assert.Equal("SceneConductorSelection", Application.loadedLevelName);
            Host.Command("tap btn_right");
            Host.Command("tap btn_play");
            Assert.Equal((int)ePlayerConductorType.SexyGirl, PlayerPrefs.GetInt("PlayerConductor"));
            Assert.Equal("SceneModeSelection", Application.loadedLevelName);
        }

        [Fact]
        public void TheRidersCycleAndTheTurntableCanBeLetGoAnywhere()
        {
            // After three right taps the stored index is back at 0, so the rider list wraps
            // around.
            Play("scene SceneConductorSelection", "drag area_rotation 2000 0.2", "tap btn_right", "tap btn_right", "tap btn_right", "tap btn_play");
            Assert.DoesNotContain("[exception]", Output);
            Assert.Equal(0, PlayerPrefs.GetInt("IndexConductorSelection"));
            Assert.Equal((int)ePlayerConductorType.BikerMale, PlayerPrefs.GetInt("PlayerConductor"));
        }

        [Fact]
        public void TheBikeOwnedFromTheStartIsStillOwnedOnTheCarScreenAfterARelaunch()
        {
            Play();
            Play("scene SceneCarSelection", "tap btn_left", "tap btn_left", "tap btn_left");
            // Finding btn_play on the bike owned from the start shows the screen still treats it
            // as owned after the relaunch.
            Assert.NotNull(GameObject.Find("btn_play"));
        }

        [Fact]
        public void TheEndRacePanelGoesBackToTheWorkshop()
        {
            Play("scene SceneEndRace", "tap btn_back");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }

        [Fact]
        public void TheSplashShowsTheAdsTheServiceSent()
        {
            // The SetAds payload is a count followed by '#'-separated pairs of package and image;
            // with 2 ads, btn_ad1 and btn_ad2 are filled.
            Play("send CrossPromotionManager SetAds 2#com.example.game2#game2.png#com.example.game3#game3.png", "scene SceneCrossPromotion");
            Assert.Contains("btn_ad1 [play2], btn_ad2 [play3]", Host.Show());
            Host.Command("tap btn_ad2");
            // btn_ad2 opens the market link of the second package in the payload.
            Assert.Contains("[url] market://details?id=com.example.game3", Output);
            Host.Command("tap PanelInfo");
            Assert.Null(GameObject.Find("PanelInfo"));
            Host.Command("tap btn_bubble_close");
            Assert.Null(GameObject.Find("Bubble"));
        }

        [Fact]
        public void WithOneAdTheSplashHidesItsPanel()
        {
            // With a count of 1, the cross-promotion panel is removed.
            Play("send CrossPromotionManager SetAds 1#com.example.game1#game1.png", "scene SceneCrossPromotion");
            Assert.Null(GameObject.Find("PanelCrossPromotion"));
        }
    }
}
