// Builds the "Main menu" scene: the menu manager (tag GameController), the MultiscreenMenuSystem and
// its menu canvases (main tab, arcade, rankings, stage selection, in the order the logo, flag and
// background animators expect), the always-on decor and pop-up panels, and the prefabs the menus
// instantiate. Only the objects, fields and Button listeners the scripts use; art is blank.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Make = Build;

public static class MainMenuScene {
    // Indices in MultiscreenMenuSystem.menuItemList. LogoController hides the logo on 1, 3 and 4 and
    // shows the cup on 2; its start check hides it at once on 3, the menu shown on return from a game.
    private const int MainTab = 0, ArcadeMenu = 1, RankingsMenu = 2, StageMenu = 3;

    public static void Build() {
        // The third argument is the tag, so the manager can be found by the "GameController" tag;
        // it is built first so that later buttons can capture it and the menu system in their
        // listeners.
        MainMenuSceneManager manager = Make.Obj<MainMenuSceneManager>("Main menu manager", null, "GameController");
        MultiscreenMenuSystem menuSystem = Make.Obj<MultiscreenMenuSystem>("Menu system");
        // Make.Set assigns a field named by a string; this file uses it for every field it does
        // not assign with plain member access, so a renamed field must be renamed in the string as
        // well.
        Make.Set(manager, "menuSystem", menuSystem);

        StageSelector settings = Make.Obj<StageSelector>("Stage selector");
        // The GAME_LANGUAGE environment variable overrides the language only when it is set and
        // non-empty; otherwise forcedLanguage keeps whatever value the component starts with.
        string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        if (!string.IsNullOrEmpty(language)) {
            settings.forcedLanguage = language;
        }

        Canvas decor = Make.Obj<Canvas>("Decor canvas");
        // Each animated decor piece is an Image with an Animator and its controller, and all three
        // controllers point at the same menu system whose shown index they follow.
        Animated<BackgroundController>("Background", decor).multiScreenMenuSystem = menuSystem;
        LogoController logo = Animated<LogoController>("Logo", decor);
        logo.multiScreenMenuSystem = menuSystem;
        Animated<FlagController>("Flag", decor).multiScreenMenuSystem = menuSystem;
        // Both title groups carry the same "Menu.Title" key and differ only in that the portrait
        // one also gets a NicerOutline.
        OrientableGroupController title = Make.Obj<OrientableGroupController>("Title", decor);
        Text portraitTitle = Label("Portrait title", title, "Menu.Title");
        portraitTitle.gameObject.AddComponent<NicerOutline>();
        title.portraitGroup = portraitTitle.gameObject;
        title.landscapeGroup = Label("Landscape title", title, "Menu.Title").gameObject;

        Canvas popups = Make.Obj<Canvas>("Popup canvas");
        BuyMoneyPanelController buyMoneyPanel = BuyMoneyPanel(popups);
        ComingSoonPanelController comingSoon = Make.Panel<ComingSoonPanelController>("Coming soon panel", popups);
        // The Settings button on the main tab calls comingSoon.Show; this button is the only way
        // to close the panel again.
        Make.Button("Coming soon close button", comingSoon, comingSoon.Hide);
        MessagePanelController message = Make.Panel<MessagePanelController>("Message panel", popups);
        Make.Set(message, "captionText", Make.Text("Message caption", message));
        // The panel's button field takes the GameObject rather than the Button, so .gameObject is
        // passed; the listener is still MainButtonPressed.
        Make.Set(message, "button", Make.Button("Message OK button", message, message.MainButtonPressed).gameObject);
        Make.Button("Message close button", message, message.CloseButtonPressed);

        // The element order fixes the indices named by MainTab, ArcadeMenu, RankingsMenu and
        // StageMenu; every ShowMenu call in this file uses those constants, so reordering this
        // array means changing them too.
        menuSystem.menuItemList = new[] {
            MainTabMenu(menuSystem, buyMoneyPanel, comingSoon, decor, logo.gameObject),
            ArcadeSelection(menuSystem, manager),
            Rankings(menuSystem),
            StageSelection(menuSystem)
        };
        // The loop starts at 1, so only the main tab at index 0 stays active; every menu is built
        // in full first and hidden only here.
        for (int i = 1; i < menuSystem.menuItemList.Length; i++) {
            menuSystem.menuItemList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The main tab is a ButtonSlidingMenuItem whose control panel holds the four navigation
    /// buttons, while login, like, offerwall, buy-money and shop buttons sit directly on the
    /// canvas. The decor canvas and logo are passed in for the shop button.
    /// </summary>
    private static Canvas MainTabMenu(MultiscreenMenuSystem menuSystem, BuyMoneyPanelController buyMoneyPanel, ComingSoonPanelController comingSoon, Canvas decor, GameObject logo) {
        Canvas canvas = Make.Obj<Canvas>("Main tab", menuSystem);
        ButtonSlidingMenuItem item = canvas.gameObject.AddComponent<ButtonSlidingMenuItem>();
        item.controlPanel = Make.Image("Control panel", canvas).rectTransform;
        // Play opens the stage menu (index 3) rather than loading a scene, and Settings only shows
        // the coming-soon panel.
        Button[] buttons = {
            LabelledButton("Play button", item.controlPanel, () => menuSystem.ShowMenu(StageMenu), "Menu.Play"),
            LabelledButton("Arcade button", item.controlPanel, () => menuSystem.ShowMenu(ArcadeMenu), "Menu.Arcade"),
            LabelledButton("Rankings button", item.controlPanel, () => menuSystem.ShowMenu(RankingsMenu), "Menu.Rankings"),
            LabelledButton("Settings button", item.controlPanel, comingSoon.Show, "Menu.Settings")
        };
        // buttonList and interactableList are built from the same array, so index i in both is the
        // same button; for example, 0 is Play in each.
        item.buttonList = Array.ConvertAll(buttons, b => (RectTransform)b.transform);
        Make.Set(item, "interactableList", Array.ConvertAll(buttons, b => b.gameObject));

        // FacebookManager.Instance is read when the button is clicked, not while the scene is
        // built. The FacebookButtonController goes on the login button's own GameObject.
        FacebookButtonController login = Make.Button("Login button", canvas, () => FacebookManager.Instance.RequestLogin()).gameObject.AddComponent<FacebookButtonController>();
        // The login button starts in its logged-out look: the login image is shown, while the
        // logout image and the picture box are hidden. The picture RawImage is a child of the box,
        // so hiding the box hides it as well.
        login.loginImage = Make.Image("Login image", login);
        login.logoutImage = Make.Image("Logout image", login);
        login.logoutImage.gameObject.SetActive(false);
        login.pictureBox = Make.Image("Picture box", login);
        login.pictureBox.gameObject.SetActive(false);
        login.pictureTexture = Make.Obj<RawImage>("Picture", login.pictureBox);

        // The button is created without a listener because its handler belongs to a component that
        // is added to this same button afterwards; the offerwall button below follows the same
        // pattern.
        Button like = Make.Button("Like button", canvas, null);
        like.onClick.AddListener(like.gameObject.AddComponent<LikeButtonController>().OnClick);
        Button offerwall = Make.Button("Offerwall button", canvas, null);
        offerwall.onClick.AddListener(offerwall.gameObject.AddComponent<SuperSonicBox>().OnButtonOfferwall);
        Make.Button("Buy money button", canvas, buyMoneyPanel.Show);

        // The shop button hides the logo and the three stripes and shows the locker room and the shop
        // with its canvas: blank placeholders with a label each (the code holds no shop content).
        Button shopButton = Make.Button("Shop button", canvas, null);
        // The shop component is added to the shop button itself, and its AlPulsar method becomes
        // the listener.
        llamarTienda shop = shopButton.gameObject.AddComponent<llamarTienda>();
        shopButton.onClick.AddListener(shop.AlPulsar);
        shop.logo = logo;
        // The three stripes start active, as they are shown with the menu, while the locker room
        // and the shop placeholder start inactive; llamarTienda switches them.
        shop.franjaA = Placeholder("Stripe A", decor, true);
        shop.franjaB = Placeholder("Stripe B", decor, true);
        shop.franjaR = Placeholder("Stripe R", decor, true);
        shop.lockerRoom = Placeholder("Locker room", decor, false);
        // The shop canvas is a panel built with a null parent, unlike every other canvas in this
        // method.
        shop.tiendaCanvas = Make.Panel<Canvas>("Shop canvas", null).gameObject;
        shop.tienda = Placeholder("Shop", shop.tiendaCanvas.transform, false);
        return canvas;
    }

    /// <summary>
    /// The placeholder is a Text whose content is its own name, so it is visible on screen; the
    /// caller chooses whether it starts active.
    /// </summary>
    private static GameObject Placeholder(string name, Component parent, bool active) {
        GameObject placeholder = Make.Text(name, parent, name).gameObject;
        placeholder.SetActive(active);
        return placeholder;
    }

    /// <summary>
    /// The stage menu stacks three CanvasGroups on one sliding panel: the stage group, the phase
    /// group and the info group. Only the stage group starts visible, and the other two go through
    /// Hidden.
    /// </summary>
    private static Canvas StageSelection(MultiscreenMenuSystem menuSystem) {
        Canvas canvas = Make.Obj<Canvas>("Stage selection", menuSystem);
        StageSelectionMenuItem item = canvas.gameObject.AddComponent<StageSelectionMenuItem>();
        item.slidingPanel = Make.Image("Stage sliding panel", canvas).rectTransform;

        item.stageSelectionGroup = Make.Obj<CanvasGroup>("Stage group", item.slidingPanel);
        item.stageNameText = Make.Text("Stage name", item.stageSelectionGroup);
        StageSelectorController carousel = Make.Obj<StageSelectorController>("Stage carousel", item.stageSelectionGroup);
        item.stageSelector = carousel;
        // StageInfo i is built from Prefabs.StageKeys[i], so the carousel order is the order of
        // that array.
        var stageInfoList = new StageSelectorController.StageInfo[Prefabs.StageKeys.Length];
        for (int i = 0; i < stageInfoList.Length; i++) {
            // Removing the "Stage." prefix turns "Stage.Park" into "Park", which gives the objects
            // "Park view" and "Park lock". Every key in StageKeys begins with that prefix.
            string key = Prefabs.StageKeys[i], shortName = key.Substring("Stage.".Length);
            GameObject view = Make.Image(shortName + " view", carousel).gameObject;
            stageInfoList[i] = new StageSelectorController.StageInfo {
                stageKey = key, stageView = view,
                // A padlock in the game; a word here, so the player sees it on screen.
                lockedMark = Make.Text(shortName + " lock", view.transform, "(locked)").gameObject
            };
        }
        Make.Set(carousel, "stageInfoList", stageInfoList);
        // The list holds four buttons: previous, next, select and back; back returns to the main
        // tab through ShowMenu(MainTab).
        Make.Set(item, "menuItemButtonList", new[] {
            Make.Button("Previous stage button", item.stageSelectionGroup, carousel.OnPreviousButton),
            Make.Button("Next stage button", item.stageSelectionGroup, carousel.OnNextButton),
            Make.Button("Select stage button", item.stageSelectionGroup, item.GoToPhaseSelectionFromStage),
            LabelledButton("Stage back button", item.stageSelectionGroup, () => menuSystem.ShowMenu(MainTab), "Menu.Back")
        });

        item.phaseSelectionGroup = Hidden(Make.Obj<CanvasGroup>("Phase group", item.slidingPanel));
        Make.Set(item, "sceneNameText", Make.Text("Phase stage name", item.phaseSelectionGroup));
        item.phaseButtonHolder = Make.Obj("Phase buttons", item.phaseSelectionGroup).transform;
        item.phaseButtonPrefab = PhaseButtonPrefab();
        // The back button of the phase group calls item.GoToStageSelection, so it stays inside
        // this menu instead of calling ShowMenu.
        LabelledButton("Phases back button", item.phaseSelectionGroup, item.GoToStageSelection, "Menu.Back");

        item.phaseInformationGroup = Hidden(Make.Obj<CanvasGroup>("Info group", item.slidingPanel));
        Make.Set(item, "phaseInformationPanel", PhaseInformationPanel(item.phaseInformationGroup));

        // The unlock panel is a child of the canvas, not of the sliding panel.
        StageUnlockPanelController unlock = Make.Panel<StageUnlockPanelController>("Stage unlock panel", canvas);
        Make.Set(unlock, "starsText", Make.Text("Unlock stars", unlock));
        Make.Set(unlock, "moneyText", Make.Text("Unlock money", unlock));
        Make.Set(unlock, "unlockButton", LabelledButton("Unlock button", unlock, unlock.OnUnlockButton, "Menu.Unlock"));
        Make.Button("Close unlock button", unlock, unlock.OnCloseButton);
        Make.Set(item, "stageUnlockPanel", unlock);
        return canvas;
    }

    /// <summary>
    /// Make.PhaseInformationPanel creates the panel. The back and exit icons are both children of
    /// the one back button.
    /// </summary>
    private static PhaseInformationPanelController PhaseInformationPanel(Component parent) {
        PhaseInformationPanelController panel = Make.PhaseInformationPanel(parent);
        Button back = Make.Button("Info back button", panel, panel.OnBackButton);
        Make.Set(panel, "backIcon", Make.Image("Back icon", back).gameObject);
        Make.Set(panel, "exitIcon", Make.Image("Exit icon", back).gameObject);
        LabelledButton("Go button", panel, panel.OnGoButton, "Menu.Go");
        return panel;
    }

    /// <summary>
    /// The three mode buttons call the scene manager's start methods directly, while the stage
    /// arrows call the menu item.
    /// </summary>
    private static Canvas ArcadeSelection(MultiscreenMenuSystem menuSystem, MainMenuSceneManager manager) {
        Canvas canvas = Make.Obj<Canvas>("Arcade selection", menuSystem);
        ArcadeSelectionMenuItem item = canvas.gameObject.AddComponent<ArcadeSelectionMenuItem>();
        item.slidingPanel = Make.Image("Arcade sliding panel", canvas).rectTransform;
        item.ballButtonPrefab = BallButtonPrefab();
        Make.Set(item, "ballSelectorHolder", Make.Obj("Ball selector", item.slidingPanel).transform);
        Make.Set(item, "stageNameText", Make.Text("Arcade stage name", item.slidingPanel));
        Make.Button("Previous arcade stage button", item.slidingPanel, item.StageToLeft);
        Make.Button("Next arcade stage button", item.slidingPanel, item.StageToRight);
        Make.Button("Normal button", item.slidingPanel, manager.StartArcadeNormal);
        Make.Button("Time trial button", item.slidingPanel, manager.StartArcadeTimeTrial);
        Make.Button("One fail button", item.slidingPanel, manager.StartArcadeOneFail);
        LabelledButton("Arcade back button", item.slidingPanel, () => menuSystem.ShowMenu(MainTab), "Menu.Back");
        return canvas;
    }

    private static Canvas Rankings(MultiscreenMenuSystem menuSystem) {
        Canvas canvas = Make.Obj<Canvas>("Rankings", menuSystem);
        // Added before RankingsMenuItem so it wakes first: with answers arriving at once, the menu
        // item would otherwise get a leaderboard update before its own first leaderboard.
        FacebookRankingsController points = canvas.gameObject.AddComponent<FacebookRankingsController>();
        RankingsMenuItem item = canvas.gameObject.AddComponent<RankingsMenuItem>();
        item.slidingPanel = Make.Image("Rankings sliding panel", canvas).rectTransform;
        // Like the main tab's login button, this lambda reads FacebookManager.Instance only when
        // clicked.
        item.facebookButton = Make.Button("Rankings login button", item.slidingPanel, () => FacebookManager.Instance.RequestLogin()).gameObject;
        item.facebookRankingsDisplay = Make.Obj("Rankings table", item.slidingPanel);
        item.facebookRankingsHolder = Make.Obj("Rankings rows", item.facebookRankingsDisplay.transform).transform;
        item.facebookRankingsEntry = RankingsEntryPrefab();
        // The points controller shares the item's login button GameObject, but it fills its own
        // "Points table" next to the item's "Rankings table".
        points.facebookButton = item.facebookButton;
        points.facebookRankingsDisplay = Make.Obj("Points table", item.slidingPanel);
        points.facebookRankingsHolder = Make.Obj("Points rows", points.facebookRankingsDisplay.transform).transform;
        points.facebookRankingsEntryPrefab = PointsEntryPrefab();
        LabelledButton("Rankings back button", item.slidingPanel, () => menuSystem.ShowMenu(MainTab), "Menu.Back");
        return canvas;
    }

    /// <summary>
    /// Five packs are kept in parallel arrays indexed alike; for example, i = 0 is
    /// "Money.CajaFuerte" with 20000 bills for 19.99, and i = 4 is "Money.Cartera" with 500 for
    /// 0.99.
    /// </summary>
    private static BuyMoneyPanelController BuyMoneyPanel(Component parent) {
        BuyMoneyPanelController panel = Make.Panel<BuyMoneyPanelController>("Buy money panel", parent);
        // Packs in the order of BuyButtonPressed: safe, briefcase, pile, bundle, wallet.
        string[] items = { "Money.CajaFuerte", "Money.Maletin", "Money.Monton", "Money.Paquete", "Money.Cartera" };
        float[] bills = { 20000f, 8000f, 3500f, 1500f, 500f };
        float[] prices = { 19.99f, 9.99f, 4.99f, 2.99f, 0.99f };
        panel.moneyInterchangeInfo = new BuyMoneyPanelController.PurchasingInfo[items.Length];
        panel.buyButtonList = new VirtualMoneyBuyButtonController[items.Length];
        for (int i = 0; i < items.Length; i++) {
            // A per-iteration copy is needed because a C# for-loop variable is shared across
            // iterations, so capturing i itself would give every button the value 5 when clicked.
            int index = i;
            panel.moneyInterchangeInfo[i] = new BuyMoneyPanelController.PurchasingInfo {
                itemName = items[i], icon = Make.Sprite(items[i]), virtualMoney = bills[i], realMoney = prices[i]
            };
            // The names run from "Buy money 0" to "Buy money 4", and each button's icon, item,
            // price and bill texts are named after it.
            string name = "Buy money " + i;
            Button button = Make.Button(name, panel, () => panel.BuyButtonPressed(index));
            VirtualMoneyBuyButtonController controller = button.gameObject.AddComponent<VirtualMoneyBuyButtonController>();
            Make.Set(controller, "iconImage", Make.Image(name + " icon", button));
            Make.Set(controller, "itemNameText", Make.Text(name + " item", button));
            Make.Set(controller, "realQuantityText", Make.Text(name + " price", button));
            Make.Set(controller, "virtualQuantityText", Make.Text(name + " bills", button));
            panel.buyButtonList[i] = controller;
        }
        LabelledButton("Buy money back button", panel, panel.BackPressed, "Menu.Back");

        // The IAP manager and the panel reference each other: the manager's buyMoneyPanel is set
        // by name, and the panel's iapManager is set directly.
        IAPManager iapManager = Make.Obj<IAPManager>("IAP manager");
        Make.Set(iapManager, "buyMoneyPanel", panel);
        panel.iapManager = iapManager;
        return panel;
    }

    #region Prefabs

    /// <summary>
    /// The phase prefab carries Image, Button, PhaseButtonController and ButtonNamer on its root.
    /// Its children are the phase number, the constraint icon, the lock, the new-content icon and
    /// three stars, and the sprites swap between lit and unlit or active and inactive.
    /// </summary>
    private static PhaseButtonController PhaseButtonPrefab() {
        GameObject prefab = EngineHost.CreatePrefab("Phase button");
        prefab.AddComponent<Image>();
        Button button = prefab.AddComponent<Button>();
        PhaseButtonController phaseButton = prefab.AddComponent<PhaseButtonController>();
        // ButtonNamer renames each instance once its controller refers to a phase.
        prefab.AddComponent<ButtonNamer>();
        Make.Set(phaseButton, "phaseButtonControl", button);
        Make.Set(phaseButton, "phaseButtonActiveSprite", Make.Sprite("Phase button active"));
        Make.Set(phaseButton, "phaseButtonInactiveSprite", Make.Sprite("Phase button inactive"));
        Make.Set(phaseButton, "phaseIndexText", Make.Text("Phase number", prefab.transform));
        Make.Set(phaseButton, "centerImage", Make.Image("Constraint icon", prefab.transform));
        Make.Set(phaseButton, "centerImageNoConstraint", Make.Sprite("No constraint"));
        Make.Set(phaseButton, "centerImageAttempts", Make.Sprite("Attempts"));
        Make.Set(phaseButton, "centerImageTime", Make.Sprite("Time"));
        Make.Set(phaseButton, "lockImage", Make.Image("Lock", prefab.transform));
        Make.Set(phaseButton, "newContentIcon", Make.Image("New content", prefab.transform));
        Make.Set(phaseButton, "starImageList", new[] {
            Make.Image("Star 1", prefab.transform), Make.Image("Star 2", prefab.transform), Make.Image("Star 3", prefab.transform)
        });
        Make.Set(phaseButton, "starLit", Make.Sprite("Star lit"));
        Make.Set(phaseButton, "starUnlit", Make.Sprite("Star unlit"));
        return phaseButton;
    }

    /// <summary>
    /// The ball prefab is built the same way as the phase prefab: a root Image, Button, controller
    /// and ButtonNamer, plus an icon and a hidden selected mark.
    /// </summary>
    private static BallButtonController BallButtonPrefab() {
        GameObject prefab = EngineHost.CreatePrefab("Ball button");
        prefab.AddComponent<Image>();
        Button button = prefab.AddComponent<Button>();
        BallButtonController ballButton = prefab.AddComponent<BallButtonController>();
        prefab.AddComponent<ButtonNamer>();
        Make.Set(ballButton, "button", button);
        Make.Set(ballButton, "iconImage", Make.Image("Icon", prefab.transform));
        // A highlight in the game; a mark here, so the player sees it on screen.
        GameObject selectedMark = Make.Text("Selected mark", prefab.transform, "*").gameObject;
        // The mark starts hidden, so it is visible only once BallButtonController shows it.
        selectedMark.SetActive(false);
        Make.Set(ballButton, "selectedMark", selectedMark);
        return ballButton;
    }

    private static RankingsTableEntry RankingsEntryPrefab() {
        RankingsTableEntry entry = EngineHost.CreatePrefab("Rankings entry").AddComponent<RankingsTableEntry>();
        entry.positionText = Make.Text("Position", entry);
        entry.userNameText = Make.Text("Name", entry);
        entry.experiencePointsText = Make.Text("Experience", entry);
        entry.goalsText = Make.Text("Goals", entry);
        entry.matchesText = Make.Text("Matches", entry);
        entry.pictureImage = Make.Obj<RawImage>("Picture", entry);
        return entry;
    }

    private static FacebookRankingsTableEntry PointsEntryPrefab() {
        FacebookRankingsTableEntry entry = EngineHost.CreatePrefab("Points entry").AddComponent<FacebookRankingsTableEntry>();
        Make.Set(entry, "positionText", Make.Text("Points position", entry));
        Make.Set(entry, "userNameText", Make.Text("Points name", entry));
        Make.Set(entry, "totalScoreText", Make.Text("Points", entry));
        Make.Set(entry, "profilePictureImage", Make.Obj<RawImage>("Points picture", entry));
        return entry;
    }

    #endregion

    // The host's part only: in the game the player taps these buttons where they are drawn; here
    // they are clicked by name, so each instantiated one is named after what it stands for
    // ("Phase 3", "Ball.Classic").
    private sealed class ButtonNamer : MonoBehaviour {
        /// <summary>
        /// This runs every frame, so the name follows the data once it is set; for example,
        /// ReferencedPhase.Index 3 gives "Phase 3". If a button held both controllers, the ball key
        /// would win because it is checked last.
        /// </summary>
        private void LateUpdate() {
            PhaseButtonController phaseButton = GetComponent<PhaseButtonController>();
            if (phaseButton != null && phaseButton.ReferencedPhase != null) {
                name = "Phase " + phaseButton.ReferencedPhase.Index;
            }
            BallButtonController ballButton = GetComponent<BallButtonController>();
            if (ballButton != null && !string.IsNullOrEmpty(ballButton.ReferencedBallKey)) {
                name = ballButton.ReferencedBallKey;
                // The true argument includes inactive children, which is needed because the
                // selected mark starts inactive. In this file's ball prefab it is the only Text,
                // so it becomes, for example, "Ball.Classic selected".
                foreach (Text mark in GetComponentsInChildren<Text>(true)) {
                    mark.name = ballButton.ReferencedBallKey + " selected";
                }
            }
        }
    }

    /// <summary>
    /// The Image and the Animator are added before the controller T, so they already exist when the
    /// controller is added.
    /// </summary>
    private static T Animated<T>(string name, Component parent) where T : Component {
        GameObject go = Make.Image(name, parent).gameObject;
        go.AddComponent<Animator>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The group is hidden by every means at once: alpha 0 makes it invisible, and turning off
    /// interactable and blocksRaycasts stops it from taking input.
    /// </summary>
    private static CanvasGroup Hidden(CanvasGroup group) {
        group.alpha = 0f;
        group.interactable = false;
        group.blocksRaycasts = false;
        return group;
    }

    /// <summary>A Text holding a localization key that AutoLocalizingText translates.</summary>
    private static Text Label(string name, Component parent, string key) {
        Text text = Make.Text(name, parent, key);
        text.gameObject.AddComponent<AutoLocalizingText>();
        return text;
    }

    /// <summary>
    /// The label's name replaces " button" with " label", so "Play button" becomes "Play label"; a
    /// name without " button" is kept as it is.
    /// </summary>
    private static Button LabelledButton(string name, Component parent, UnityAction onClick, string key) {
        Button button = Make.Button(name, parent, onClick);
        Label(name.Replace(" button", " label"), button, key);
        return button;
    }
}
