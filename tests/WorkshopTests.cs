/*
 * Drives the workshop and its store through tap, drag and dialog commands. The tests check what
 * the screen shows, what the Store holds, what PlayerPrefs keep and what the billing and platform
 * calls printed. Many tests call Play a second time to reboot in the same data folder, so that
 * persistence is checked against a fresh load. The tests assert a fresh folder starts with 5,000
 * coins, and the prices and balances below are worked from that. Coins reads the live store each
 * time, so it reflects purchases made through the screen.
 */
using Example;
using Market;
using OnePF;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WorkshopTests : Run
    {
        static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
        /// <summary>
        /// Unity's GameObject.Find only returns active objects, so this also answers whether the
        /// object is shown.
        /// </summary>
        static bool Active(string name) { return GameObject.Find(name) != null; }
        static float Coins { get { return Store.Instance.FindCoin().Stock; } }

        [Fact]
        public void BrowsingShowsOwnedBikesOrTheirPriceTheirUpgradesAndTheCoins()
        {
            // The arrows wait until the camera has reached the bike.
            Play("tap btn_Motorcycle", "tap btn_NextCar");
            // The starting stock is shown with a thousands separator.
            Assert.Equal("5,000", Text("TextCoin"));
            Assert.True(Active("btn_Next"));
            Assert.False(Active("Unlock"));
            Host.Command("tap btn_UpgradeSpeed");
            Host.Command("tap btn_YesPopup");
            // One bought level out of three fills a third of the bar.
            Assert.Equal(1 / 3f, SpeedBar, 2);
            Host.Command("tap btn_NextCar");
            Assert.Equal("5,000", Text("MotoPrice"));
            Assert.True(Active("Unlock"));
            // The next bike is not owned, so its upgrades are hidden and its bar reads zero.
            Assert.False(Active("btn_UpgradeSpeed"));
            Assert.Equal(0, SpeedBar, 2);
            Host.Command("tap btn_PrevCar");
            Assert.False(Active("MotoPrice"));
        }

        /// <summary>
        /// The normalized fill of the speed bar. The assertions expect level / 3.
        /// </summary>
        static float SpeedBar { get { return GameObject.Find("BarSpeed").GetComponent<YellowBarUpgrade>()._ValorXNormalizadoYellow; } }

        [Fact]
        public void ABikeBoughtWithCoinsStaysBoughtOnTheNextRun()
        {
            // Buying the next bike takes the whole 5,000. The reboot below must show it still
            // owned, with the balance still at 0.
            Play("tap btn_Motorcycle", "wait 2", "tap btn_NextCar", "tap Unlock", "tap btn_YesPopup");
            Assert.Equal(0, Coins);
            Assert.Equal("0", Text("TextCoin"));
            Play();
            Assert.Equal(0, Coins);
            Assert.True(Store.Instance.FindCarTicket(ePlayerCarType.MotoChopper).IsBought());
        }

        [Fact]
        public void TooFewCoinsOfferTheStore()
        {
            // Going back twice from the starting bike reaches a bike the coins cannot pay for.
            // Unlock then offers the store instead of a Yes popup, and nothing is spent.
            Play("tap btn_Motorcycle", "wait 2", "tap btn_PrevCar", "tap btn_PrevCar", "tap Unlock");
            Assert.False(Active("btn_YesPopup"));
            Host.Command("tap btn_StoreYes");
            Assert.Equal("SceneStore", Application.loadedLevelName);
            Assert.Equal(5000, Coins);
            Assert.False(Store.Instance.FindCarTicket(ePlayerCarType.MotoHarley).IsBought());
        }

        [Fact]
        public void UpgradesStopAtLevelThree()
        {
            Play("tap btn_Motorcycle", "tap btn_UpgradeSpeed", "tap btn_UpgradeSpeed");
            // The second tap must not stack a second buy popup on top of the first.
            Assert.Single(Object.FindObjectsOfType<GuiPopupBuy>());
            Host.Command("tap btn_NoPopup");
            for (int i = 0; i < 3; i++) { Host.Command("tap btn_UpgradeSpeed"); Host.Command("tap btn_YesPopup"); }
            Assert.Equal(3, Store.Instance.FindUpgradeTicket(ePlayerCarType.MotoBrough, eUpgradeType.Engine).upgradeLevel);
            // The three levels cost 500, 1000 and 1500, which leaves 2000 coins.
            Assert.Equal(5000 - 500 - 1000 - 1500, Coins);
            // At level three the tap either fails or opens no confirm popup. The level check after
            // it confirms nothing was bought.
            Assert.False(Host.Command("tap btn_UpgradeSpeed") && Active("btn_YesPopup"));
            Assert.Equal(3, Store.Instance.FindUpgradeTicket(ePlayerCarType.MotoBrough, eUpgradeType.Engine).upgradeLevel);
            // A rival on hard takes one engine level more than the player's bike, but not the garage's bikes.
            Commands("tap btn_Back", "tap btn_play", "tap btn_race", "tap btn_hard", "tap btn_back", "tap btn_back", "tap btn_Motorcycle");
            Assert.True(Active("btn_Next"));
        }

        [Fact]
        public void EveryBikeOwnedAndFullyUpgradedUnlocksTheAllBikesAchievement()
        {
            Play();
            // Every bike up to MaxCars is marked owned with every upgrade at 3. The engine of the
            // starting bike is then lowered to 2, so one purchase through the screen completes the
            // set and fires the achievement.
            for (int i = 0; i < (int)ePlayerCarType.MaxCars; i++)
            {
                Store.Instance.FindCarTicket((ePlayerCarType)i).Quantity = 1;
                foreach (eUpgradeType u in System.Enum.GetValues(typeof(eUpgradeType))) Store.Instance.FindUpgradeTicket((ePlayerCarType)i, u).upgradeLevel = 3;
            }
            Store.Instance.FindUpgradeTicket(ePlayerCarType.MotoBrough, eUpgradeType.Engine).upgradeLevel = 2;
            Commands("tap btn_Motorcycle", "tap btn_UpgradeSpeed", "tap btn_YesPopup");
            Assert.Contains("UnlockAchievement(YOUR_ACHIEVEMENT_ID_ALL_MOTOS)", Output);
            // The other workshop flow counts the same way.
            PlayerPrefs.SetString("WorkShop", "Flow2");
            Play();
            Store.Instance.FindUpgradeTicket(ePlayerCarType.MotoBrough, eUpgradeType.Engine).upgradeLevel = 2;
            Commands("tap btn_Motorcycle", "tap btn_UpgradeSpeed", "tap btn_YesPopup");
            Assert.Contains("UnlockAchievement(ACHIEVEMENT_ID_PLACEHOLDER_2)", Output);
        }

        [Fact]
        public void ThePaintIsKept()
        {
            Play("tap btn_Motorcycle", "tap btn_NextColor", "tap btn_Back");
            // Each bike stores its own colour index under its enum value. One NextColor press
            // gives 1.
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerCarColor_" + (int)ePlayerCarType.MotoBrough));
            Play();
            Material paint = GameObject.Find("Camera").GetComponent<ScenesController>().getMotoSelected().transform.Find("Body").GetComponent<Renderer>().sharedMaterial;
            Assert.Equal("Paint1", paint.name);
            // The second bike is painted twice. Its value of 2 and the first bike's unchanged 1
            // show the indexes are kept apart.
            Commands("tap btn_Motorcycle", "wait 2", "tap btn_NextCar", "tap btn_NextColor", "tap btn_NextColor", "tap btn_Back", "tap btn_Motorcycle", "tap btn_Back");
            Assert.Equal(2, PlayerPrefs.GetInt("PlayerCarColor_" + (int)ePlayerCarType.MotoChopper));
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerCarColor_" + (int)ePlayerCarType.MotoBrough));
        }

        [Fact]
        public void TheChosenRiderSitsOnTheChosenBike()
        {
            Play("tap btn_Driver", "tap btn_NextDriver", "tap btn_Next");
            Assert.Equal((int)ePlayerConductorType.GhostPumpkin, PlayerPrefs.GetInt("PlayerConductor"));
            GameObject bike = GameObject.Find("Camera").GetComponent<ScenesController>().getMotoSelected();
            AnimatorToRagdoll rider = bike.GetComponentInChildren<AnimatorToRagdoll>();
            Assert.Equal(ePlayerConductorType.GhostPumpkin, rider.getConductorType());
            // After the reboot the rider is rebuilt from the saved preference, not from the
            // earlier scene.
            Play();
            bike = GameObject.Find("Camera").GetComponent<ScenesController>().getMotoSelected();
            Assert.Equal(ePlayerConductorType.GhostPumpkin, bike.GetComponentInChildren<AnimatorToRagdoll>().getConductorType());
        }

        [Fact]
        public void DraggingTurnsTheBike()
        {
            Play();
            Transform camera = GameObject.Find("Camera").transform;
            float before = camera.eulerAngles.y;
            Host.Command("drag CameraDrag 200 1");
            // DeltaAngle handles the wrap at 360, so a turn from 355 to 3 counts as 8 degrees, not
            // 352.
            Assert.True(Mathf.Abs(Mathf.DeltaAngle(before, camera.eulerAngles.y)) > 5);
        }

        [Fact]
        public void CoinPacksGoToTheBillingWhichAnswersUnpaid()
        {
            Play("tap btn_store", "tap BuyPack2");
            // This press begins in an empty corner and is released on the pack. It must not start
            // a second purchase: one refusal line splits the output into exactly two pieces.
            PressAndRelease(null, "BuyPack2");
            Assert.Equal(2, Output.Split("[billing] purchase of coins2 refused: unpaid").Length);
            Assert.Equal("5,000", Text("Coins"));
            Assert.False(Active("Rewarded"));
            Assert.False(Active("PurchaseOk"));
            Host.Command("tap Back");
            Assert.Equal("SceneWorkShop", Application.loadedLevelName);
        }

        [Fact]
        public void APurchaseTheBillingAcceptsCreditsItsCoinsAndRemovesAds()
        {
            Play("tap btn_store");
            OpenIAB.SucceedNextPurchase();
            Host.Command("tap BuyPack1");
            // The approved pack adds 20,000 to the starting 5,000.
            Assert.Equal(25000, Coins);
            Assert.True(Active("PurchaseOk"));
            Assert.True(Store.Instance.FindTicket("removeads").IsBought());
        }

        [Fact]
        public void TheUnlockAllOfferAsksInTheNativeDialogOnItsSchedule()
        {
            // The first visit to the play menu shows no offer. The second visit asks through the
            // native dialog.
            Play("tap btn_play", "tap btn_back");
            Assert.DoesNotContain("showAlertDialog", Output);
            Host.Command("tap btn_play");
            Assert.Contains("showAlertDialog(Unlock All", Output);
            Host.Command("dialog yes");
            Host.Wait(1.5f);
            Assert.Contains("[billing] purchase of unlockall refused: unpaid", Output);
            // A restore message sent from outside is refused, so the ticket stays unowned after
            // the unpaid purchase.
            Host.Command("send Store OnTransactionRestored unlockall");
            Assert.Contains("[host] send refused", Output);
            Assert.False(Store.Instance.FindTicket("unlockall").IsBought());
        }

        [Fact]
        public void ASaveFileWithAnotherKeyIsRefused()
        {
            Play();
            Store.Instance.FindCoin().Stock = 1;
            Store.Instance.Save();
            string path = System.IO.Path.Combine(DataDir, "store.json");
            // Replacing the marker string in the saved file makes the next boot reject it. The
            // stock falls back to the starting 5,000 instead of 1.
            System.IO.File.WriteAllText(path, System.IO.File.ReadAllText(path).Replace("MotoTrafficRaceStore", "another"));
            Play();
            Assert.Equal(5000, Coins);
        }
    }
}
