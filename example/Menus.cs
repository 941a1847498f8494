// The menu scenes: options, mode, difficulty and controls selection.
using System;
using UnityEngine;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>A menu screen: the GUI camera, an object with the menu's class and its buttons.</summary>
        static Component Menu(Type gui, params string[] buttons)
        {
            // The menu object is a child of the root that Gui returns. Its component is added from
            // a Type, so one helper serves every menu class.
            GameObject root = Gui();
            Component menu = Obj(gui.Name, root.transform).AddComponent(gui);
            // Every button is made as a direct child of the menu object under its own name, which
            // is what lets Find(menu, name) reach it later.
            foreach (string b in buttons) Button(b, menu.transform);
            // The mask has only the UILayer bit set. Toggle and the scene builders use the same
            // shift elsewhere, so every menu reads the same single layer.
            Set(menu, "Layer", (LayerMask)(1 << UILayer));
            return menu;
        }

        /// <summary>
        /// transform.Find looks under the menu by name, so the button must hang directly below it.
        /// For a name that is not there, Find returns null and reading gameObject throws a
        /// NullReferenceException.
        /// </summary>
        static GameObject Find(Component menu, string name) { return menu.transform.Find(name).gameObject; }

        /// <summary>An on/off button: BtnController shows the first sprite for on, the second for off.</summary>
        static GameObject Toggle(GameObject button)
        {
            // The button gets an "On" child with a SpriteRenderer as _btnOn and two sprites in
            // order: index 0 is named "on" and index 1 "off". Those names are what Host.Tappable
            // prints in brackets after the button, because SpriteName takes the first child
            // renderer whose sprite has a non-empty name.
            BtnController toggle = button.AddComponent<BtnController>();
            GameObject on = Obj("On", button.transform, typeof(SpriteRenderer));
            Set(toggle, "_btnOn", on);
            Set(toggle, "Img_OnOff", new[] { new Sprite { name = "on" }, new Sprite { name = "off" } });
            // The same button comes back, so a call can wrap Find and store the result in one
            // line, as SceneInputSelection does.
            return button;
        }

        /// <summary>The options screen, in a race (pause) or from the menu (no "Game" object).</summary>
        public static GuiInGameOptions Options(Transform parent = null)
        {
            // With no parent, the screen gets a full GUI root from Menu. With a parent, such as
            // the race's pause prefab, it is only a child object carrying the component.
            Component options = parent == null
                ? Menu(typeof(GuiInGameOptions))
                : Obj("GuiInGameOptions", parent, typeof(GuiInGameOptions)).GetComponent<GuiInGameOptions>();
            // Menu already sets Layer on the first branch, so only the child built under a parent
            // needs it here.
            if (parent != null) Set(options, "Layer", (LayerMask)(1 << UILayer));
            Transform buttons = Obj("Buttons", options.transform).transform;
            // names and fields are parallel arrays: the button at index i goes into the field at
            // index i, for example "btn_cruz" into "_button_Cruz". Both arrays must keep the same
            // length and order.
            string[] names = { "btn_back", "btn_mainmenu", "btn_resume", "btn_restart", "btn_inputmode1", "btn_inputmode2", "btn_inputmode3", "btn_sound", "btn_music", "btn_cruz" };
            string[] fields = { "_btn_back", "_btn_mainmenu", "_btn_resume", "_btn_restart", "_btn_input1", "_btn_input2", "_btn_input3", "_btn_sound", "_btn_music", "_button_Cruz" };
            for (int i = 0; i < names.Length; i++) Set(options, fields[i], Button(names[i], buttons));
            // Five of the ten buttons become on/off toggles. Get reads back the object that the
            // loop above just stored under each field.
            foreach (string t in new[] { "_btn_input1", "_btn_input2", "_btn_input3", "_btn_sound", "_btn_music" }) Toggle((GameObject)Get(options, t));
            Set(options, "_btn_menuMusic", Obj("MenuMusic", buttons));
            // The _button_ fields get the same objects already held by their _btn_ counterparts,
            // so both field names refer to one button.
            Set(options, "_button_Menu", Get(options, "_btn_mainmenu"));
            Set(options, "_button_Resume", Get(options, "_btn_resume"));
            Set(options, "_button_Back", Get(options, "_btn_back"));
            Set(options, "_button_Restart", Get(options, "_btn_restart"));
            return (GuiInGameOptions)options;
        }

        static void SceneOptions() { Options(); }

        static void SceneStore()
        {
            Component store = Menu(typeof(GuiStore), "Back", "BuyPack1", "BuyPack2", "BuyPack3", "Rewarded");
            Set(store, "_btn_Back", Find(store, "Back"));
            Set(store, "Rewarded", Find(store, "Rewarded"));
            // Each label is stored in the field named after it, so the label names and the field
            // names must match.
            foreach (string label in new[] { "Coins", "Monto", "Price1", "Price2", "Price3" }) Set(store, label, Label(label, store.transform));
            // The three result panels start inactive. Each has its own close button: "bt-cierre"
            // for PurchaseOk and "bt-cierre-video" for the two video panels.
            foreach (string panel in new[] { "PurchaseOk", "VideoOk", "VideoFailled" })
            {
                GameObject p = Obj(panel, store.transform);
                Button(panel == "PurchaseOk" ? "bt-cierre" : "bt-cierre-video", p.transform);
                p.SetActive(false);
                Set(store, panel, p);
            }
            // textAfterAd takes the label's GameObject, not the TextMesh that Label returns.
            Set(store, "textAfterAd", Label("TextAfterAd", store.transform).gameObject);
        }

        /// <summary>The unlock-all offer, asked in the native dialog on its schedule.</summary>
        static void UnlockAll()
        {
            // The offer gets the UI layer mask and an empty "Controls" child.
            GuiUnlockAll offer = Add<GuiUnlockAll>("GuiUnlockAll");
            Set(offer, "Layer", (LayerMask)(1 << UILayer));
            Set(offer, "Controls", Obj("Controls", offer.transform));
        }

        static void SceneModeSelection()
        {
            // The unlock-all offer is built before the menu, so both live in the mode selection
            // scene.
            UnlockAll();
            Component menu = Menu(typeof(GuiModeSelection), "btn_back", "btn_oneway", "btn_twoway", "btn_race");
            Set(menu, "_button_Back", Find(menu, "btn_back"));
            Set(menu, "_button_OneWay", Find(menu, "btn_oneway"));
            Set(menu, "_button_TwoWay", Find(menu, "btn_twoway"));
            Set(menu, "_button_Race", Find(menu, "btn_race"));
        }

        static void SceneDifficultySelection()
        {
            Component menu = Menu(typeof(GuiDifficultySelection), "btn_back", "btn_easy", "btn_normal", "btn_hard", "btn_extreme");
            // The difficulty buttons are not stored in any fields here. Only the four reward
            // labels, RewardEasy through RewardExtreme, are.
            foreach (string level in new[] { "Easy", "Normal", "Hard", "Extreme" }) Set(menu, "Reward" + level, Label("Reward" + level, menu.transform));
        }

        static void SceneInputSelection()
        {
            Component menu = Menu(typeof(GuiInputSelection), "btn_back", "btn_play", "btn_inputmode1", "btn_inputmode2", "btn_inputmode3");
            Set(menu, "_btn_back", Find(menu, "btn_back"));
            Set(menu, "_btn_play", Find(menu, "btn_play"));
            // i runs from 1 to 3, so "btn_inputmode2", for example, becomes a toggle stored in
            // "_btn_input2".
            for (int i = 1; i <= 3; i++) Set(menu, "_btn_input" + i, Toggle(Find(menu, "btn_inputmode" + i)));
        }
    }
}
