// The host's part: each scene built in code, as its scene file would hold it, with the names,
// components and Inspector wiring that the scripts look up. The data assets are made once a start
// and shared by every scene, as Unity's assets are. Art is blank placeholders from Resources.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenmeVan;

namespace SlotMakerHost
{
    /// <summary>
    /// Builds each scene's objects in code, with names that match what the scripts and Host's
    /// commands look up. Register makes new data assets on every call but adds the six builders
    /// only once. The builders then hand those shared assets to each scene's controllers, so data
    /// written in one scene is read in the next.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Replaced by each Register call. Scenes built afterwards get the current instances, and
        /// CompiledGameMenu writes fields of slotData and compiledData before handing them on.
        /// </summary>
        public static CompleteSlotMachineData slotData;
        public static GeneralSettingsData settingsData;
        public static GameDataScriptable[] rotorsData;
        public static CompiledSlotScriptableData compiledData;
        /// <summary>
        /// Limits the AddScene calls to the first Register, since later starts reuse the same
        /// builders.
        /// </summary>
        static bool registered;

        /// <summary>
        /// 52 names, taking the values 1 to 13 in turn with each of the four suits: 1_hearts,
        /// 1_diam, 1_clovers, 1_pikes, 2_hearts and so on up to 13_pikes.
        /// </summary>
        public static readonly string[] cards = Enumerable.Range(1, 13).SelectMany(v => new[] { "hearts", "diam", "clovers", "pikes" }.Select(s => v + "_" + s)).ToArray();
        public static readonly string[] fruits = { "cherry", "lemon", "orange", "plum", "grape", "melon" };
        public static readonly string[] signs = { "seven", "bar", "bell", "star", "crown" };
        /// <summary>Palette 4 shows symbols of the other three, since a load finds a symbol in palettes 1 to 3 only.</summary>
        public static readonly string[] mixed = { "1_hearts", "13_pikes", "cherry", "melon", "seven", "crown" };

        public static void Register()
        {
            // The assets are made before the guard, so a second Start still gets blank ones.
            slotData = ScriptableObject.CreateInstance<CompleteSlotMachineData>();
            settingsData = ScriptableObject.CreateInstance<GeneralSettingsData>();
            rotorsData = Enumerable.Range(0, 5).Select(i => ScriptableObject.CreateInstance<GameDataScriptable>()).ToArray();
            compiledData = ScriptableObject.CreateInstance<CompiledSlotScriptableData>();
            if (registered)
            {
                return;
            }
            registered = true;
            SceneManager.AddScene("MainMenu", MainMenu);
            SceneManager.AddScene("CreateSlotScene", CreateSlotScene);
            SceneManager.AddScene("BaseSceneChooseSlot", BaseSceneChooseSlot);
            SceneManager.AddScene("compiledAppScene", CompiledAppScene);
            // The scene named NewInAppScene is built by ScreenShoot alone.
            SceneManager.AddScene("NewInAppScene", ScreenShoot);
            SceneManager.AddScene("CompiledGameMenu", CompiledGameMenu);
        }

        /// <summary>
        /// A null parent leaves the object at the scene root. An object made inactive stays hidden
        /// from Host.Find until something activates it.
        /// </summary>
        static GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent?.transform);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Makes a named child object and returns the component added to it, so a field can be
        /// wired in one line.
        /// </summary>
        static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
        {
            return Make(name, parent, active).AddComponent<T>();
        }

        /// <summary>
        /// Adds a Button, together with a BBUIButtonMessageForUUI that holds the target object and
        /// the function name, which is gotButtonClick unless another is given.
        /// </summary>
        static GameObject Button(string name, GameObject parent, GameObject target, string functionName = "gotButtonClick")
        {
            GameObject go = Make(name, parent);
            go.AddComponent<Button>();
            BBUIButtonMessageForUUI message = go.AddComponent<BBUIButtonMessageForUUI>();
            message.target = target;
            message.functionName = functionName;
            return go;
        }

        static void Buttons(GameObject parent, GameObject target, params string[] names)
        {
            foreach (string name in names)
            {
                Button(name, parent, target);
            }
        }

        /// <summary>
        /// The listener passes the toggle itself to the callback, not its bool; with no callback,
        /// nothing is attached.
        /// </summary>
        static Toggle Toggle(string name, GameObject parent, Action<Toggle> onValueChanged = null)
        {
            Toggle toggle = Add<Toggle>(name, parent);
            if (onValueChanged != null)
            {
                toggle.onValueChanged.AddListener(v => onValueChanged(toggle));
            }
            return toggle;
        }

        static Slider Slider(string name, GameObject parent, BBCreateRotorsController controller)
        {
            Slider slider = Add<Slider>(name, parent);
            Add<Text>("TextSliderValue", slider.gameObject);
            // Each value change calls onSliderValueChange with the slider, which carries its own
            // TextSliderValue child.
            slider.onValueChanged.AddListener(v => controller.onSliderValueChange(slider));
            return slider;
        }

        /// <summary>
        /// Every builder ends with this call, so each scene holds a ScreenShoot object with
        /// BBGetScreenShoot at its root.
        /// </summary>
        static void ScreenShoot()
        {
            Make("ScreenShoot").AddComponent<BBGetScreenShoot>();
        }

        /// <summary>
        /// The controller sits under Canvas, its panels start inactive, and the menu buttons send
        /// to the controller's object.
        /// </summary>
        static void MainMenu()
        {
            GameObject canvas = Make("Canvas");
            GameObject go = Make("MainMenuController", canvas);
            BBMainMenuController menu = go.AddComponent<BBMainMenuController>();
            menu.PanelDemo = Make("PanelDemo", canvas, false);
            menu.TextPlayerCoinsOnMainPanel = Add<Text>("TextPlayerCoinsOnMainPanel", canvas);
            menu.TextPlayerNickName = Add<Text>("TextPlayerNickName", canvas);
            menu.TextInAppNOTActive = Add<Text>("TextInAppNOTActive", canvas, false);

            // The nick panel is both an object the menu holds and the host of BBGetNickController.
            // Its confirm button sends to the panel itself, and the nick text is shared with the
            // menu.
            menu.BBgetNickController = Make("PanelGetNick", canvas, false);
            BBGetNickController nick = menu.BBgetNickController.AddComponent<BBGetNickController>();
            nick.InputFieldNickName = Add<InputField>("InputFieldNickName", menu.BBgetNickController);
            nick.TextPlayerNickName = menu.TextPlayerNickName;
            Button("ButtonConfirmNickName", menu.BBgetNickController, menu.BBgetNickController);

            menu.PanelGoToPaidArea = Make("PanelGoToPaidArea", canvas, false);
            // The same object is wired as a message button and also kept by the menu as a Button
            // reference.
            menu.ButtonPaidArea_SLOT = Button("ButtonPaidArea_SLOT", menu.PanelGoToPaidArea, go).GetComponent<Button>();
            menu.Image_enabledButtonPaidArea = Add<Image>("Image_enabledButtonPaidArea", menu.PanelGoToPaidArea);
            Buttons(menu.PanelGoToPaidArea, go, "ButtonBackOnChoice_specialFeatures");
            Buttons(canvas, go, "ButtonManageSlots", "ButtonPlayScene", "ButtonGetCompiled", "ButtonFacebook", "ButtonExportUserGuideWeb", "ButtonGameMaker");
            menu.ButtonGoToBuyScene = Button("ButtonGoToBuyScene", canvas, go);

            // CheckInAppPurchase sits at the scene root, outside Canvas, while its fake root is
            // inactive under Canvas.
            CheckInAppPurchase check = Make("CheckInAppPurchase").AddComponent<CheckInAppPurchase>();
            check.FakeInAppRoot = Make("FakeInAppRoot", canvas, false);
            check.TextFakeInAPPId = Add<Text>("TextFakeInAPPId", check.FakeInAppRoot);
            ScreenShoot();
        }

        static void CreateSlotScene()
        {
            GameObject canvas = Make("Canvas");
            GameObject go = Make("CreateRotorsController");
            // Tagged GameController, just as the slot scene's controller is.
            go.tag = "GameController";
            BBCreateRotorsController c = go.AddComponent<BBCreateRotorsController>();
            c.generalSettingsData = settingsData;
            c.currentCompleteSlotMachineData = slotData;
            // A new list, but it holds the same five assets that Register made.
            c.currentGameDataScriptableList = rotorsData.ToList();

            GameObject menu = Make("PanelHideShowmenuOnGameContainer", canvas);
            // BBUIDragAndHide moves this panel by its hideOffset on one gotButtonController call
            // and back on the next.
            menu.AddComponent<GallaDexUtility.BBUIDragAndHide>();
            Add<Text>("TextMessageOnGameSettings", menu);
            Add<InputField>("InputFieldGameName", menu);
            Add<Dropdown>("DropdownNumberOfRotors", menu);
            Buttons(menu, go, "ButtonCreateRotor", "ButtonSaveRotor", "ButtonChangeRotorColor", "ButtonResetPayTable", "ButtonExit", "ButtonReload", "ButtonUserGuide");
            // Only this button gets pointer handlers, so Host's enter and exit commands reach
            // onButtonEnter and onButtonExit for it alone.
            GameObject reset = menu.transform.Find("ButtonResetPayTable").gameObject;
            Host.pointerHandlers[reset] = (() => c.onButtonEnter(reset), () => c.onButtonExit(reset));
            Toggle("ToggleIsSlotPokerGame", menu, c.OnToggleIsSlotPokerGameChange);
            Toggle("ToggleAddRandomImagesOnCreate", menu, c.gotOnChangeToggleAddRandomImages);
            // Starts inactive, so Host cannot find it by name until something activates it.
            c.DropdownAddRandomImages = Add<Dropdown>("DropdownAddRandomImages", menu, false).gameObject;
            c.ToggleDisableSetPayTableValue = Toggle("ToggleDisableSetPayTableValue", menu);
            Toggle("ToggleSetMobileMode", menu);
            Toggle("ToggleWantPayTableAboveSlot", menu);
            // Both image size fields start at "3".
            Add<InputField>("InputFieldImageSize_X", menu).text = "3";
            Add<InputField>("InputFieldImageSize_Y", menu).text = "3";
            Add<Image>("ImageRotorColor", menu);
            Add<Text>("TextPayTableSavedNumber", menu);

            c.PanelColorChoice = Make("PanelColorChoice", canvas, false);
            foreach (string colour in new[] { "blue", "green", "orange", "red", "white", "yellow" })
            {
                // Six colour buttons, ButtonSlotColor_blue and so on, send gotSlotColorChoice
                // instead of the default.
                Button("ButtonSlotColor_" + colour, c.PanelColorChoice, go, "gotSlotColorChoice");
            }

            c.rotorsRootList = new GameObject[5];
            c.PanelSettSingleSlotPositions = new float[5];
            for (int i = 0; i < 5; i++)
            {
                // Five inactive roots, each holding the path
                // RotorRoot_i/Viewport/Content/PaneltableGameContainerSlot_i.
                GameObject root = c.rotorsRootList[i] = Make("RotorRoot_" + i, canvas, false);
                Add<Text>("TextRotorIDX", root);
                GameObject container = Make("PaneltableGameContainerSlot_" + i, Make("Content", Make("Viewport", root)));
                for (int k = 0; k < 20; k++)
                {
                    // The twenty positions are named exactly as written here; for example, k = 3
                    // gives "SlotRotorPos (3_".
                    Make("SlotRotorPos (" + k + "_", container);
                }
                Add<RawImage>("SlotRotorPosImageAbove_" + i, container);
                Add<RawImage>("SlotRotorPosImageBelow_" + i, container);
                // Both arrow buttons of a root share the function gotButtonOnSlotContainer.
                Button("ButtonOnSlotContainerImageUp_" + i, root, go, "gotButtonOnSlotContainer");
                Button("ButtonOnSlotContainerImageDown_" + i, root, go, "gotButtonOnSlotContainer");
                // The positions step by 200 from -400, giving -400, -200, 0, 200 and 400 for roots
                // 0 to 4.
                c.PanelSettSingleSlotPositions[i] = -400f + 200f * i;
            }

            GameObject generic = Make("PanelPayTableGeneric", canvas);
            GameObject content = Make("ContentPayTableDataRoot", generic);
            // Twenty pay table rows, each with five sliders numbered 1 to 5, an image and two
            // texts.
            for (int i = 0; i < 20; i++)
            {
                GameObject row = Make("CreatePayTableDataItem (" + i + ")", content);
                for (int k = 1; k < 6; k++)
                {
                    Slider("SliderPayValueGot (" + k + ")", row, c);
                }
                Add<Image>("ImagePayRelated", row);
                Add<Text>("TextSpriteName", row);
                Add<Text>("TextSlotIndex", row);
            }
            GameObject poker = Make("CreatePayTablePoker", canvas);
            // One slider for each hand result except the first name in the enum, named
            // SliderPayPoker followed by the hand's name.
            foreach (string hand in Enum.GetNames(typeof(BBPokerLogic.HandResult)).Skip(1))
            {
                Slider("SliderPayPoker" + hand, poker, c);
            }
            // Each list holds the other panel: the poker list holds the generic panel, and the
            // generic list holds the poker panel.
            c.disableOnpayTablePoker = new[] { generic };
            c.disableOnpayTableGeneric = new[] { poker };

            c.PanelSettSingleSlot = Make("PanelSettSingleSlot", canvas, false);
            // Five fields, InputFieldGot_1 to InputFieldGot_5, all starting at "0".
            c.setMultiplierVavuleOnSingleSlot = Enumerable.Range(1, 5).Select(k => Add<InputField>("InputFieldGot_" + k, c.PanelSettSingleSlot)).ToArray();
            foreach (InputField field in c.setMultiplierVavuleOnSingleSlot)
            {
                field.text = "0";
            }
            c.CurrentImageSelectedOnSetMultiplier = Add<Image>("ImageCurrentSelected", c.PanelSettSingleSlot);
            Button("ButtonSavePanelSettSingleSlot", c.PanelSettSingleSlot, go);

            c.PanelSetPersonalImage = Make("PanelSetPersonalImage", canvas, false);
            // Textures personalImage_1 to personalImage_8, matched by the buttons
            // ButtonPersonalImage_1 to _8, which send gotButtonClickOnPersonalImage.
            c.personalImagesList = Enumerable.Range(1, 8).Select(n => Resources.Load<Texture2D>("personalImage_" + n)).ToArray();
            for (int n = 1; n <= 8; n++)
            {
                Button("ButtonPersonalImage_" + n, c.PanelSetPersonalImage, go, "gotButtonClickOnPersonalImage");
            }

            c.paneleInfoMessage = Make("PanelInfoMessage", canvas, false);
            Buttons(c.paneleInfoMessage, go, "ButtonClosePanelOnInfo", "ButtonConfirmPanelOnInfo");
            c.panelUserGuide = Make("PanelUserGuide", canvas, false);
            Buttons(c.panelUserGuide, go, "ButtonCloseHelpPanel");
            Make("ContentCreatedassetDataRoot", canvas);
            Make("trash", canvas);
            // The palettes become PanelToDragSpritesContainer_1 to _4 in this order, which is the
            // prefix that Host.PaletteSymbol looks for.
            string[][] palettes = { cards, fruits, signs, mixed };
            for (int p = 0; p < palettes.Length; p++)
            {
                GameObject palette = Make("PanelToDragSpritesContainer_" + (p + 1), canvas);
                foreach (string symbol in palettes[p])
                {
                    // Every palette symbol is named "propImage", as the copy a drag leaves behind.
                    GameObject item = Make("propImage", palette);
                    // The sprite is loaded by the symbol's name, and Host.PaletteSymbol matches on
                    // that sprite's name.
                    item.AddComponent<Image>().sprite = Resources.Load<Sprite>(symbol);
                    item.AddComponent<CanvasGroup>();
                    item.AddComponent<BBDragHandler>();
                }
            }

            // The prefab's buttons send to this scene's controller, so it is made anew with the scene.
            GameObject prefab = new GameObject("CreatedAssetDataItem");
            EngineHost.MakeAsset(prefab);
            prefab.AddComponent<LayoutElement>();
            foreach (string text in new[] { "TextAssetName", "TextRotorName", "TextRotorIdx", "TextNumberOfRotors" })
            {
                Add<Text>(text, prefab);
            }
            // The load and delete buttons on every copy send gotDynamicButtonClick to this scene's
            // controller.
            Button("ButtonLoadAsset", prefab, go, "gotDynamicButtonClick");
            Button("ButtonDeleteAsset", prefab, go, "gotDynamicButtonClick");
            // Each build of this scene registers a new prefab under the same name.
            Resources.Register("CreatedAssetDataItem", prefab);
            ScreenShoot();
        }

        /// <summary>
        /// Builds one rotor for each of slotData.numberOfSlots at build time, each paired with the
        /// rotorsData entry at the same index, so the count must be at most five, the length of
        /// rotorsData. Each rotor carries its own buttons, a strip of 20 positions, a reel of 20
        /// triggers and a receiver.
        /// </summary>
        static void BaseSceneChooseSlot()
        {
            GameObject canvas = Make("Canvas");
            GameObject go = Make("GameController");
            go.tag = "GameController";
            BBSlotGameController slot = go.AddComponent<BBSlotGameController>();
            go.AddComponent<BBPokerLogic>();
            BBSoundController sound = go.AddComponent<BBSoundController>();
            sound.rolling = new AudioClip { name = "rolling" };
            sound.Roll_stop = new AudioClip { name = "Roll_stop" };
            slot.completeSlotMachineData = slotData;
            slot.ButtonSpin = Button("ButtonSpin", canvas, go);
            // The coin is made an asset, like the prefab in the slot editor scene.
            slot.coin = new GameObject("Coin");
            EngineHost.MakeAsset(slot.coin);
            // One material is shared by every position renderer and by the fake background of
            // every rotor.
            Material material = new Material { name = "RotorMaterial" };
            slot.rotorsList = new BBRotorController[slotData.numberOfSlots];
            for (int i = 0; i < slot.rotorsList.Length; i++)
            {
                GameObject rotor = Make("Rotor_" + i);
                BBRotorController rc = slot.rotorsList[i] = rotor.AddComponent<BBRotorController>();
                rc._ani = rotor.AddComponent<Animator>();
                // Starts disabled; Host.Frames turns only the reels whose animator is enabled and
                // has a positive speed.
                rc._ani.enabled = false;
                rotor.AddComponent<AudioSource>();
                rc._rotorData = rotorsData[i];
                rc.emptySprite = Resources.Load<Sprite>("empty");
                rc.setAllImageAtSameDimensionAtStart = true;
                rc.ImagePersonalTop = Add<RawImage>("ImagePersonalTop", rotor);
                rc.ImagePersonalBottom = Add<RawImage>("ImagePersonalBottom", rotor);
                GameObject spawn = Make("PaySpawnCoins", rotor);
                for (int k = 0; k < 3; k++)
                {
                    // Three coin spawn points per rotor, at x = i * 3 + k and y = -1, so rotor 2
                    // gets x values 6, 7 and 8.
                    Make("PaySpawnCoinsPos_" + k, spawn).transform.position = new Vector3(i * 3 + k, -1f, 0f);
                }
                GameObject strip = Make("SlotRotor", rotor);
                GameObject reel = Make("Reel", rotor);
                for (int k = 0; k < 20; k++)
                {
                    // The strip positions are named 0 to 19, each with a Canvas/Image child; the
                    // matching Reel/Pos_k triggers are the objects Host.Frames messages.
                    GameObject position = Make(k.ToString(), strip);
                    position.AddComponent<MeshRenderer>().sharedMaterial = material;
                    Add<Image>("Image", Make("Canvas", position));
                    Make("Pos_" + k, reel).AddComponent<BBSendPosTrigger>();
                }
                Make("BackGroundFakeRotor", rotor).AddComponent<MeshRenderer>().sharedMaterial = material;
                GameObject buttons = Make("Canvas", Make("BBSlot", rotor));
                // These buttons send gotButtonClick to the rotor object itself, not to the game
                // controller.
                Buttons(buttons, rotor, "ButtonStopOnSlot", "ButtonHoldOnSlot", "ButtonHoldCleanOnSlot");
                GameObject receiver = Make("PosReceiver", rotor);
                receiver.AddComponent<Collider>();
                // Host.Frames finds this collider through BBPosReceiverTrigger, and rot links the
                // receiver back to its rotor.
                receiver.AddComponent<BBPosReceiverTrigger>().rot = rc;
            }
            ScreenShoot();
        }

        /// <summary>
        /// The main panel is active, the choice and info panels start inactive, and every button
        /// sends gotButtonClick to the controller's object.
        /// </summary>
        static void CompiledAppScene()
        {
            GameObject canvas = Make("Canvas");
            GameObject go = Make("CompiledAppController");
            CompiledAppController app = go.AddComponent<CompiledAppController>();
            GameObject main = app.mainPanel = Make("MainPanel", canvas);
            app.PanelViewOthersGameToPlay = Make("PanelViewOthersGameToPlay", canvas, false);
            app.panelInfoMessage = Make("PanelInfoMessage", canvas, false);
            Add<Text>("TextMessageInfo", app.panelInfoMessage);
            Buttons(app.panelInfoMessage, go, "ButtonCloseInfoMessage");

            app.PanelIcons = Make("PanelIcons", canvas, false);
            // Four icon toggles, ToggleIcon_0 to ToggleIcon_3, with the first one on at build
            // time.
            app.iconsToggleList = Enumerable.Range(0, 4).Select(n => Toggle("ToggleIcon_" + n, app.PanelIcons)).ToArray();
            app.iconsToggleList[0].isOn = true;
            Buttons(app.PanelIcons, go, "ButtonCloseIconChoice");
            app.PanelProjectType = Make("PanelProjectType", canvas, false);
            // Five export toggles in this order, with the first, apk, on at build time.
            app.exportTypeToggleList = new[] { "apk", "grandle", "mac", "windows", "XCode" }.Select(t => Toggle("Toggle_exportType_" + t, app.PanelProjectType)).ToArray();
            app.exportTypeToggleList[0].isOn = true;
            Buttons(app.PanelProjectType, go, "ButtonCloseExportTypeChoice");
            app.icon_APK = Resources.Load<Sprite>("icon_APK");
            app.icon_GRANDLE = Resources.Load<Sprite>("icon_GRANDLE");
            app.icon_WIN = Resources.Load<Sprite>("icon_WIN");
            app.icon_MAC = Resources.Load<Sprite>("icon_MAC");
            app.icon_XCODE = Resources.Load<Sprite>("icon_XCODE");
            app.ImageActiveSelectionType = Add<Image>("ImageActiveSelectionType", main);

            app.AdMobIntegrationGroup = Make("AdMobIntegrationGroup", main);
            // Only this toggle calls back, passing itself, when it changes; the other toggles in
            // this scene have no listener.
            app.ToggleIntegrateAdMob = Toggle("ToggleIntegrateAdMob", app.AdMobIntegrationGroup, app.onChangeToggleIntegrateAdMob);
            app.panelAdModData = Make("PanelAdModData", canvas, false);
            app.ToggleAdMobUseTestMode = Toggle("ToggleAdMobUseTestMode", app.panelAdModData);
            app.InputFieldIntersitialId = Add<InputField>("InputFieldIntersitialId", app.panelAdModData);
            app.InputFieldBannerId = Add<InputField>("InputFieldBannerId", app.panelAdModData);
            app.TextMessageOnGetAdMobData = Add<Text>("TextMessageOnGetAdMobData", app.panelAdModData);
            Buttons(app.panelAdModData, go, "ButtonSaveADMobData", "ButtonExitADMobData");

            app.Image_enabledButtonPaidArea = Add<Image>("Image_enabledButtonPaidArea", main);
            app.TextMessagePlayerCoins = Add<Text>("TextMessagePlayerCoins", main);
            foreach (string field in new[] { "InputFieldEmailOne", "InputFieldEmailTwo", "InputFieldGameName", "InputFieldVersion", "InputFieldVersionCode" })
            {
                Add<InputField>(field, main);
            }
            Add<Image>("ImageCanPlayFlappy", main);
            Add<Text>("TextMessageOnCommandView", main);
            Buttons(main, go, "ButtonPlayRequest", "ButtonIconChoice", "ButtonMainMenu", "ButtonExportTypeChoice", "ButtonGetPdfUserGuide", "ButtonContactSupport");
            ScreenShoot();
        }

        /// <summary>
        /// The menu of the game that the studio compiles from the last request: the request's row
        /// in the server stand-in's apk_buffer table, and the SlotData files that came with it.
        /// </summary>
        static void CompiledGameMenu()
        {
            // The table is apk_buffer.txt, and the list is the newest uploads file matching
            // *_SLOT_* by last write time; if the uploads folder is missing, GetFiles throws.
            string table = Path.Combine(Host.server.dataFolder, "apk_buffer.txt");
            FileInfo list = new DirectoryInfo(Path.Combine(Host.server.dataFolder, "uploads")).GetFiles("*_SLOT_*").OrderBy(f => f.LastWriteTimeUtc).LastOrDefault();
            // Unless both files exist, the menu gets the assets as they stand.
            if (File.Exists(table) && list != null)
            {
                // The last row's third tab field is split on '|', and field 3 goes unused:
                // a|b|c=d|e|f|g gives nickName a, country b, version c, icon gameIcon_f and name
                // g.
                string[] row = File.ReadLines(table).Last().Split('\t')[2].Split('|');
                slotData.nickName = row[0];
                slotData.developerCountry = row[1];
                slotData.gameVersion = row[2].Split('=')[0];
                slotData.gameicon = Resources.Load<Texture2D>("gameIcon_" + row[4]);
                slotData.gameName = row[5];
                // Each line of the list file is a path; only its file name is looked up in the
                // uploads folder, and that file's lines become one container.
                compiledData.dataListContainer = File.ReadAllLines(list.FullName).Select(path => new CompiledSlotScriptableData.SlotDataContainer
                {
                    filename = Path.GetFileName(path),
                    slotsDataList = File.ReadAllLines(Path.Combine(list.DirectoryName, Path.GetFileName(path))).ToList()
                }).ToList();
            }
            // CompiledGameMailMenu gets both assets, and the title, developer, icon, version and
            // country objects are children of Canvas.
            GameObject canvas = Make("Canvas");
            GameObject go = Make("CompiledGameMailMenu");
            CompiledGameMailMenu menu = go.AddComponent<CompiledGameMailMenu>();
            menu._completeSlotMachineData = slotData;
            menu.compiledSlotScriptableData = compiledData;
            Add<Text>("TextGameTitle", canvas);
            Add<Text>("TextGameDeveloper", canvas);
            Add<RawImage>("RawImageGameIcon", canvas);
            Add<Text>("TextGameVersion", canvas);
            Add<RawImage>("RawImageDeveloperCountry", canvas);
            Buttons(canvas, go, "ButtonPlayGame");
            ScreenShoot();
        }
    }
}
