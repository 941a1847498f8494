// Screens this version reaches no more, built for `scene NAME`: time selection, 1 vs 1, car and
// rider selection, the end-race panel and the cross-promotion splash.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using BxLib.BxAds.CrossPromotion;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A menu whose buttons press and release with ButtonEffect; sets the fields named after them.</summary>
        static Component EffectMenu(Type gui, params string[] buttons)
        {
            // Menu has to create the buttons first; the loop then finds each one by name and adds
            // the press effect.
            Component menu = Menu(gui, buttons);
            foreach (string b in buttons) Find(menu, b).AddComponent<ButtonEffect>();
            return menu;
        }

        static void SceneTimeSelection()
        {
            Component menu = EffectMenu(typeof(GuiTimeSelection), "btn_back", "btn_day", "btn_night");
            Set(menu, "_button_Back", Find(menu, "btn_back"));
            Set(menu, "_button_Day", Find(menu, "btn_day"));
            Set(menu, "_button_Night", Find(menu, "btn_night"));
        }

        static void SceneMode1Vs1()
        {
            Component menu = EffectMenu(typeof(GuiMode1Vs1), "btn_back", "btn_Mirror", "btn_Tournament");
            Set(menu, "Txt_Level", Label("Txt_Level", menu.transform));
            Set(menu, "_button_Back", Find(menu, "btn_back"));
            Set(menu, "_button_Mirror", Find(menu, "btn_Mirror"));
            Set(menu, "_button_Tournament", Find(menu, "btn_Tournament"));
        }

        /// <summary>The yes/no popup of the selection screens.</summary>
        static GameObject Confirm()
        {
            GameObject confirm = Obj("GuiConfirm");
            confirm.layer = UILayer;
            // Yes and no get mirrored first offsets, -1 and 1, with the same -2, and each gets a
            // ButtonEffect.
            Button("btn_confirm_yes", confirm.transform, -1, -2).AddComponent<ButtonEffect>();
            Button("btn_confirm_no", confirm.transform, 1, -2).AddComponent<ButtonEffect>();
            // The template is moved to x 1000, z -2 before it becomes a prefab. This position is
            // what the prefab carries.
            confirm.transform.position = new Vector3(1000, 0, -2);
            // The prefab, not the live object, is returned; Selection stores it as
            // GuiConfirmPrefab.
            return Engine.MakePrefab(confirm);
        }

        /// <summary>A selection screen: the bike shown on its "Base", the buttons, prices and levels.</summary>
        static Component Selection(Type gui, string[] buttons, Dictionary<string, string> fields)
        {
            // Every button in the list gets a ButtonEffect through EffectMenu. The rotation area
            // below is made with Button directly, so it gets none.
            Component menu = EffectMenu(gui, buttons);
            // The turntable's drag area is no button: it has no press effect.
            Button("area_rotation", menu.transform);
            // "Base" and "garage new" are made without a menu parent. GameObject.Find then looks
            // up "Base" among active objects by name, so it must be the only active object with
            // that name.
            Obj("Base");
            Obj("garage new");
            Set(menu, "_base", GameObject.Find("Base").transform);
            // fields maps a field name to a button name. For example, "btn_LeftCar" takes the
            // object "btn_left", and "btn_play" takes "btn_play".
            foreach (var kv in fields) Set(menu, kv.Key, Find(menu, kv.Value));
            GameObject buy = Obj("Ob_buy", menu.transform);
            Set(menu, "Ob_buy", buy);
            // btn_buy is moved under Ob_buy and keeps its world position (true). After this line
            // Find(menu, "btn_buy") no longer finds it, so the next line looks it up through buy's
            // transform. The order of these steps matters.
            Find(menu, "btn_buy").transform.SetParent(buy.transform, true);
            Set(menu, "btn_buy", buy.transform.Find("btn_buy").gameObject);
            Set(menu, "GuiConfirmPrefab", Confirm());
            // Each price and money label is stored in the field of the same name.
            foreach (string label in new[] { "LabelMoney", "LabelCarPrice", "LabelUpgradeEnginePrice", "LabelUpgradeBrakePrice", "LabelUpgradeHandlingPrice" }) Set(menu, label, Label(label, menu.transform));
            foreach (string level in new[] { "_levelSpeed", "_levelHandling", "_levelBrake" })
            {
                // Each of the three level bars has a maximum of 300 and is stored in the menu
                // field named after it.
                LevelBar bar = Add<LevelBar>(level, menu.transform);
                Set(bar, "_maxLevel", 300f);
                Fill(bar);
                Set(menu, level, bar);
            }
            // Fill returns the component it was given, so the filled menu is the result.
            return Fill(menu);
        }

        static void SceneCarSelection()
        {
            // There are eleven buttons and ten mapped fields. btn_buy is left out of the map
            // because Selection itself moves it under Ob_buy and stores it.
            Selection(typeof(GuiCarSelection),
                new[] { "btn_left", "btn_right", "btn_colorleft", "btn_colorright", "btn_back", "btn_play", "btn_buy", "btn_buyupgradeEngine", "btn_buyupgradeHandling", "btn_buyupgradeBrake", "btn_store" },
                new Dictionary<string, string> { { "btn_play", "btn_play" }, { "btn_back", "btn_back" }, { "btn_store", "btn_store" }, { "btn_engine", "btn_buyupgradeEngine" },
                    { "btn_handling", "btn_buyupgradeHandling" }, { "btn_brake", "btn_buyupgradeBrake" }, { "btn_LeftCar", "btn_left" }, { "btn_RightCar", "btn_right" },
                    { "btn_LeftColor", "btn_colorleft" }, { "btn_RightColor", "btn_colorright" } });
        }

        static void SceneConductorSelection()
        {
            // The rider screen has six buttons; four are mapped to fields and btn_buy is handled
            // by Selection.
            Selection(typeof(GuiConductorSelection),
                new[] { "btn_left", "btn_right", "btn_back", "btn_play", "btn_buy", "btn_store" },
                new Dictionary<string, string> { { "btn_play", "btn_play" }, { "btn_back", "btn_back" }, { "btn_Left", "btn_left" }, { "btn_Right", "btn_right" } });
        }

        /// <summary>The end-race panel on its own, in its menu mode (no "Game").</summary>
        static void SceneEndRace()
        {
            // No buttons go to Menu here: they hang under a "Buttons" child instead, so
            // Find(panel, ...) would not reach them.
            Component panel = Menu(typeof(GuiEndRace));
            Transform buttons = Obj("Buttons", panel.transform).transform;
            // The field name is "_" plus the button name, for example "btn_restart" goes into
            // "_btn_restart".
            foreach (string b in new[] { "btn_back", "btn_mainmenu", "btn_resume", "btn_restart" }) Set(panel, "_" + b, Button(b, buttons));
            // These six buttons exist only as objects; no field of the panel refers to them.
            foreach (string b in new[] { "btn_inputmode1", "btn_inputmode2", "btn_inputmode3", "btn_sound", "btn_music", "btn_cruz" }) Button(b, buttons);
            Fill(panel);
        }

        static SpriteButtonClicked SpriteButton(string name, Transform parent, UnityEvent callback = null)
        {
            // The object from Button already has a SpriteRenderer, which becomes _spriteBtn.
            GameObject go = Button(name, parent);
            SpriteButtonClicked button = go.AddComponent<SpriteButtonClicked>();
            button._spriteBtn = go.GetComponent<SpriteRenderer>();
            // With no callback given, an empty UnityEvent is stored, so the field is never left
            // null.
            Set(button, "_callback", callback ?? new UnityEvent());
            return button;
        }

        /// <summary>The cross-promotion splash: two ad slots filled from the ads the service sent
        /// (the ones whose id matches an entry here), an info panel, and a bubble whose buttons
        /// reach the CrossPromotionController.</summary>
        static void SceneCrossPromotion()
        {
            GameObject root = Gui();
            CrossPromotionController controller = Add<CrossPromotionController>("CrossPromotionController", root.transform);
            GameObject splash = Obj("GUI_SplashCrossPromotion", root.transform, typeof(GUI_SplashCrossPromotion));
            GUI_SplashCrossPromotion gui = splash.GetComponent<GUI_SplashCrossPromotion>();
            GameObject panel = Obj("PanelCrossPromotion", splash.transform);
            Set(gui, "_panelCrossPromotion", panel);
            // There are three ad entries, with ids "com.example.game1" to "com.example.game3",
            // each with its own image and button sprite.
            Set(gui, "_adsInfo", Enumerable.Range(1, 3).Select(i => new GUI_SplashCrossPromotion.crossPromotionAdsButton
            {
                _id = "com.example.game" + i, _url = "market://details?id=com.example.game" + i, _spriteImage = new Sprite { name = "game" + i }, _spriteButton = new Sprite { name = "play" + i },
            }).ToList());
            // There are only two slots, each an AdImage renderer plus a clickable button on the
            // panel, fewer than the three entries above.
            Set(gui, "_adsButton", Enumerable.Range(1, 2).Select(i => new GUI_SplashCrossPromotion.SpriteObjects
            {
                _adImage = Add<SpriteRenderer>("AdImage" + i, panel.transform), _buttonClick = SpriteButton("btn_ad" + i, panel.transform),
            }).ToList());
            // A click on the info panel runs gui.CloseInfoPanel through this event.
            var closeInfo = new UnityEvent();
            closeInfo.AddListener(gui.CloseInfoPanel);
            gui._panelInfo = SpriteButton("PanelInfo", splash.transform, closeInfo).gameObject;
            // The info panel starts active.
            gui._panelInfo.SetActive(true);
            gui._continueBtn = Add<SpriteRenderer>("Continue", splash.transform);
            // The controller's _infoPanel is the same object as gui._panelInfo.
            Set(controller, "_infoPanel", gui._panelInfo);

            // The bubble hangs under the controller's object.
            GameObject bubble = Obj("Bubble", controller.transform, typeof(BubbleController));
            foreach (string action in new[] { "btn_bubble_info", "btn_bubble_close" })
            {
                var callback = new UnityEvent();
                SpriteButtonClicked button = SpriteButton(action, bubble.transform, callback);
                BubbleButton bubbleButton = button.gameObject.AddComponent<BubbleButton>();
                // bubbleButton is declared inside the loop, so each lambda holds its own button.
                // The info button opens the info panel with true, while the close button's event
                // calls ClosePanel.
                if (action == "btn_bubble_info") callback.AddListener(() => bubbleButton.InfoPanel(true));
                else callback.AddListener(bubbleButton.ClosePanel);
            }
        }
    }
}
