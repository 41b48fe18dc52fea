// The start: does Unity's part for the game's scripts. Builds the scene they expect, with every inspector
// reference set, turns typed commands into the taps they stand for, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameScene
{
    /// <summary>
    /// Program passes this as the AES key when no --key is given; it is the same text as
    /// GameServer.DefaultKey, so the two agree without settings.
    /// </summary>
    public const string DefaultKey = "spin-game-shared-key";

    /// <summary>
    /// Public references filled in while the scene is built and kept so that Command can reach the
    /// same controls the game's scripts were given.
    /// </summary>
    public GameManager game;
    public SettingsManager settings;
    public LeaderboardManager leaderboards;
    public EnergyController energy;
    public GameObject leaderboardsWindow;
    public GameObject settingsWindow;
    public Button energyButton;
    public Button secondEnergyButton;
    public Button bonusCloseButton;
    public Button playButton;
    public Button[] tabButtons;
    public Button closeLeaderboardsButton;
    /// <summary>
    /// Root of every UI object; Screen prints only this subtree, so the camera, coin, moon, Systems
    /// and Prefabs roots never show.
    /// </summary>
    Transform canvas;

    /// <summary>
    /// Listeners that name fields set later, such as leaderboardsWindow in the HUD's leaderboards
    /// tab or settings in the play button, read those fields only when tapped, so the build order
    /// does not matter for them.
    /// </summary>
    public GameScene(string serverUrl, string aesKey)
    {
        PlayerLoop.Reset();
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<RandomSkyBox>().skyboxs = new[] { new Material { name = "Day" }, new Material { name = "Night" } };
        GameObject coin = new GameObject("Coin");
        coin.transform.position = new Vector3(0f, 300f, 500f);
        coin.AddComponent<MimicCameraAngle>();
        GameObject moon = new GameObject("Moon");
        moon.transform.position = new Vector3(200f, 300f, 500f);
        // The moon starts 200 units along x from the coin, which is its orbit pivot; the speed of
        // 30 and both maintain flags are passed as they are.
        RotateAroundPivot orbit = moon.AddComponent<RotateAroundPivot>();
        orbit.pivot = coin;
        orbit.rotateSpeed = 30f;
        orbit.maintainX = true;
        orbit.maintainY = true;

        // The canvas is a root object with a Canvas component, which BuildHud later hands to the
        // score controller.
        canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        // Templates live under this inactive root outside the canvas, so Visible rejects them and
        // Screen never prints them; only the copies made with Instantiate appear.
        Transform prefabs = Node("Prefabs", null, false).transform;
        // Systems is a root outside the canvas, so none of the managers under it are printed.
        GameObject systems = Node("Systems", null);
        game = Node("GameManager", systems.transform).AddComponent<GameManager>();
        game.networkManager = Node("NetworkManager", systems.transform).AddComponent<NetworkManager>();
        game.networkManager.serverUrl = serverUrl;
        game.networkManager.aesKey = aesKey;
        // The ads manager is added, but no reference to it is kept here.
        Node("AdsManager", systems.transform).AddComponent<AdsManager>();
        game.audioController = BuildAudio(systems.transform);
        game.badColor = new Color(0.9f, 0.2f, 0.2f);
        game.medColor = new Color(0.95f, 0.8f, 0.2f);
        game.goodColor = new Color(0.2f, 0.85f, 0.3f);
        game.disabledSpinButtonTextColor = new Color(0.5f, 0.5f, 0.5f);

        game.TitlePage = Node("TitlePage", canvas);
        Text logo = Label("Logo", game.TitlePage.transform, "SPIN");
        logo.gameObject.AddComponent<ColorManipulator>().text = logo;
        TextAnimator tagline = Label("Tagline", game.TitlePage.transform, "PICK THE GOOD ONE").gameObject.AddComponent<TextAnimator>();
        tagline.changeScale = true;
        tagline.finalScale = new Vector3(1.5f, 1.5f, 1f);
        // A one-second burst that does not loop, started as soon as it is built.
        ParticleSystem sparkles = Node("Sparkles", game.TitlePage.transform).AddComponent<ParticleSystem>();
        sparkles.loop = false;
        sparkles.duration = 1f;
        sparkles.startLifetime = 1f;
        sparkles.Play();
        sparkles.gameObject.AddComponent<ParticleSystemAutoDestroy>();
        Node("TitleMagnet", game.TitlePage.transform).AddComponent<ObjectUIMagnet>().targetObject = coin.transform;

        // BuildBonusPanel must follow BuildHud, which sets energy, and BuildSettings must follow
        // BuildNewUserPage, which creates settings; the other calls read only canvas and game.
        BuildHud(prefabs);
        BuildNewUserPage();
        BuildLeaderboards(prefabs);
        BuildSettings();
        BuildBonusPanel(prefabs);
    }

    AudioController BuildAudio(Transform parent)
    {
        // Each AudioItem sits on its own child object of the controller, with an AudioSource and a
        // clip made by Sound.
        AudioController audio = Node("AudioController", parent).AddComponent<AudioController>();
        audio.mainAudioSource = new[] { Sound("Music", audio.transform, 120f, true, true) };
        audio.secondaryAudioSources = new[] { Sound("Crowd", audio.transform, 30f, true, false) };
        // One effect per name of _EffectIndex. Enum.GetNames returns the names in order of their
        // values, so array index and (int) value line up only while the values run 0, 1, 2 without
        // gaps; the Award lookup below and the Click_Spin indices used elsewhere depend on that.
        audio.soundEffects = Enum.GetNames(typeof(AudioController._EffectIndex)).Select(n => Sound(n, audio.transform, 1f, false, false)).ToArray();
        AudioItem award = audio.soundEffects[(int)AudioController._EffectIndex.Award];
        // Only the Award effect uses spring audio, peaking at volume 1.
        award.useSpringAudio = true;
        award.peakAudioVolume = 1f;
        return audio;
    }

    static AudioItem Sound(string name, Transform parent, float seconds, bool loop, bool playOnActivate)
    {
        GameObject obj = Node(name, parent);
        AudioSource source = obj.AddComponent<AudioSource>();
        // Clip length in samples is seconds times the 44100 Hz rate, in one channel: 120 s of
        // music gives 5,292,000 samples and each 1 s effect 44,100. The clip takes the object's
        // name, which is what Screen lists under Sounds.
        source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        source.loop = loop;
        AudioItem item = obj.AddComponent<AudioItem>();
        item.playOnActivate = playOnActivate;
        return item;
    }

    void BuildHud(Transform prefabs)
    {
        GameObject hud = Node("GameHud", canvas);
        game.gameHud = hud.AddComponent<CanvasGroup>();
        // The online icon starts hidden and the offline icon shown, so the first screen shows the
        // offline icon.
        game.onlineIcon = Node("OnlineIcon", hud.transform, false);
        game.onlineIcon.AddComponent<Image>();
        game.offlineIcon = Node("OfflineIcon", hud.transform);
        game.offlineIcon.AddComponent<Image>();
        game.reconnectButton = MakeButton("ReconnectButton", hud.transform, LanguageManager._string.reconnect, () => game.Reconnect());
        // The store button only plays the Click_Spin effect; its label is the coming-soon text.
        game.storeButton = MakeButton("StoreButton", hud.transform, LanguageManager._string.comingSoon, () => game.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Click_Spin));
        game.optionsButton = MakeButton("OptionsButton", hud.transform, null, () => OpenSettings());
        // OpenSettings looks up this AudioTrigger on the options button, so it has to be added
        // here.
        game.optionsButton.gameObject.AddComponent<AudioTrigger>();
        // Opening the leaderboards shows the window and asks the manager for the board last shown;
        // the tab itself starts hidden.
        game.leaderboardsTab = MakeButton("LeaderboardsButton", hud.transform, LanguageManager._string.highScore, () =>
        {
            leaderboardsWindow.SetActive(true);
            leaderboards.GetLastActiveLeaderboard();
        }).gameObject;
        game.leaderboardsTab.SetActive(false);

        // The score block sits 800 units up in the HUD; its value labels start at "$ 0" and the
        // spin count at 0.
        GameObject scoreObj = Node("Score", hud.transform);
        ScoreController score = game.scoreController = scoreObj.AddComponent<ScoreController>();
        score.animator = scoreObj.AddComponent<Animator>();
        score.textValue = Label("ScoreValue", scoreObj.transform, "$ 0");
        Localized("HighScoreLabel", scoreObj.transform, LanguageManager._string.highScore);
        score.highScoreTextValue = Label("HighScoreValue", scoreObj.transform, "$ 0");
        score.totalSpinsTextValue = Label("TotalSpinsValue", scoreObj.transform, "0");
        // The message dialog starts hidden, with an empty message label.
        score.spinUnsuccessfullMessageContainer = Node("MessageDialog", hud.transform, false);
        score.unsuccesfullMessage = Label("Message", score.spinUnsuccessfullMessageContainer.transform, "");
        score.canvas = canvas.GetComponent<Canvas>();
        // Reward popup template under Prefabs: a "$" text whose animation gets random x and y
        // ranges of -1..1 and a speed between 800 and 1200.
        GameObject popup = Node("RewardPopup", prefabs);
        popup.AddComponent<Text>().text = "$";
        score.goodMedSelectedAnimationPrefab = popup.AddComponent<GoodMedSelectedAnimation>();
        score.goodMedSelectedAnimationPrefab.randomXRange = new Vector2(-1f, 1f);
        score.goodMedSelectedAnimationPrefab.randomYRange = new Vector2(-1f, 1f);
        score.goodMedSelectedAnimationPrefab.minSpeed = 800f;
        score.goodMedSelectedAnimationPrefab.maxSpeed = 1200f;
        scoreObj.transform.localPosition = new Vector3(0f, 800f, 0f);

        GameObject multiplierObj = Node("Multiplier", hud.transform);
        game.multiplierController = multiplierObj.AddComponent<MultiplierController>();
        game.multiplierController.animator = multiplierObj.AddComponent<Animator>();
        Localized("MultiplierLabel", multiplierObj.transform, LanguageManager._string.multiplier);
        // The multiplier value label starts at "1.00".
        game.multiplierController.textValue = Label("MultiplierValue", multiplierObj.transform, "1.00");

        // The energy block sits at (-400, 800); its timer text, its bonus count container and the
        // second energy button start hidden.
        GameObject energyObj = Node("Energy", hud.transform);
        energyObj.transform.localPosition = new Vector3(-400f, 800f, 0f);
        energy = game.energyController = energyObj.AddComponent<EnergyController>();
        energy.animator = energyObj.AddComponent<Animator>();
        energy.energyIconRectT = (RectTransform)Node("EnergyIcon", energyObj.transform).transform;
        energy.energyIconRectT.gameObject.AddComponent<Image>();
        energy.energyText = Label("EnergyValue", energyObj.transform, "0");
        energy.energyTimerText = Label("EnergyTimer", energyObj.transform, "");
        energy.energyTimerText.gameObject.SetActive(false);
        energy.bonusEnergyContainer = Node("BonusEnergy", energyObj.transform, false);
        energy.bonusEnergyText = Label("BonusEnergyValue", energy.bonusEnergyContainer.transform, "0");
        // A horizontal bar whose fill is a child RectTransform.
        ThermometerController energyBar = Node("EnergyBar", energyObj.transform).AddComponent<ThermometerController>();
        energyBar.thermometer = (RectTransform)Node("EnergyBarFill", energyBar.transform).transform;
        energyBar.isVerticle = false;
        // Both energy buttons call AddBonusEnergy with EnergyController.adRewardBonusAmount
        // directly. The first is shared with the game as a Button; the second is handed to the
        // energy controller as a GameObject.
        game.energyButton = energyButton = MakeButton("EnergyButton", hud.transform, null, () => energy.AddBonusEnergy(EnergyController.adRewardBonusAmount));
        secondEnergyButton = MakeButton("SecondEnergyButton", hud.transform, null, () => energy.AddBonusEnergy(EnergyController.adRewardBonusAmount));
        energy.secondaryEnergyButton = secondEnergyButton.gameObject;
        energy.secondaryEnergyButton.SetActive(false);

        GameObject spinners = Node("Spinners", hud.transform);
        game.spinLayoutGroupAni = Animated(spinners, "shuffle");
        // Five spinner templates with their ranges: good 1..10, med -3..4, bad -10..-1; lost and
        // hidden both have 0..0 and are typed BAD and MED.
        game.goodSpinnerPrefab = Spinner("GoodSpinner", prefabs, SpinnerController.SpinnerType.GOOD, new Vector2(1f, 10f));
        game.medSpinnerPrefab = Spinner("MedSpinner", prefabs, SpinnerController.SpinnerType.MED, new Vector2(-3f, 4f));
        game.badSpinnerPrefab = Spinner("BadSpinner", prefabs, SpinnerController.SpinnerType.BAD, new Vector2(-10f, -1f));
        game.lostSpinnerPrefab = Spinner("LostSpinner", prefabs, SpinnerController.SpinnerType.BAD, new Vector2(0f, 0f));
        game.hiddenSpinnerPrefab = Spinner("HiddenSpinner", prefabs, SpinnerController.SpinnerType.MED, new Vector2(0f, 0f));
        // The hidden template shows "?" and is the only one given a Button, which pick requires;
        // Print skips buttons that carry a SpinnerController, so cards are never listed as
        // buttons.
        game.hiddenSpinnerPrefab.textValue.text = "?";
        game.hiddenSpinnerPrefab.gameObject.AddComponent<Button>();
        // The three arrays are indexed 0..2 to match Place1..Place3 and the 1-3 that pick takes.
        game.spinnerPlaceHolders = new RectTransform[3];
        game.placeHolderAnimators = new AnimationStarter[3];
        game.activeSpinners = new SpinnerController[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject place = Node("Place" + (i + 1), spinners.transform);
            // Places sit at x = -300, 0 and 300, from 300 * (i - 1) for i = 0, 1, 2.
            place.transform.localPosition = new Vector3(300f * (i - 1), 0f, 0f);
            game.spinnerPlaceHolders[i] = (RectTransform)place.transform;
            game.placeHolderAnimators[i] = Animated(place, "spin");
            // Each place starts out holding its own copy of the hidden template, created under
            // that place.
            game.activeSpinners[i] = UnityEngine.Object.Instantiate(game.hiddenSpinnerPrefab, place.transform);
        }
        game.spinButton = MakeButton("SpinButton", hud.transform, LanguageManager._string.spin, () => game.PrepareSpin());
        // Child 0 is the Label that MakeButton adds for a non-null label; the Image and Button are
        // components, not children, so the index holds.
        game.spinButtonText = game.spinButton.transform.GetChild(0).GetComponent<Text>();
        // The spin button starts hidden, so until something activates it Tap answers that it is
        // not on the screen.
        game.spinButton.gameObject.SetActive(false);
        // Screen's Particles line reports these two while they emit.
        game.celebrationParticles = Node("Celebration", hud.transform).AddComponent<ParticleSystem>();
        game.starParticles = Node("Stars", hud.transform).AddComponent<ParticleSystem>();
    }

    static AnimationStarter Animated(GameObject obj, string parameter)
    {
        // Each starter gets its own Animator, disabled at first, plus the name of the parameter it
        // drives.
        AnimationStarter starter = obj.AddComponent<AnimationStarter>();
        starter.animator = obj.AddComponent<Animator>();
        starter.animator.enabled = false;
        starter.parameterName = parameter;
        return starter;
    }

    static SpinnerController Spinner(string name, Transform prefabs, SpinnerController.SpinnerType type, Vector2 range)
    {
        GameObject obj = Node(name, prefabs);
        SpinnerController spinner = obj.AddComponent<SpinnerController>();
        spinner.spinnerType = type;
        spinner.spinnerRange = range;
        // Labels named Value are printed under their parent's name, so a card's number shows under
        // the card object's name.
        spinner.textValue = Label("Value", obj.transform, "");
        // The multiplier badge starts hidden.
        spinner.multiplierContainer = Node("MultiplierBadge", obj.transform, false);
        spinner.multiplierTextValue = Label("MultiplierValue", spinner.multiplierContainer.transform, "");
        // Gem rotation and wiggle both start disabled; the wiggle turns about z at speed 40, up to
        // 10.
        Rotator gem = Node("Gem", obj.transform).AddComponent<Rotator>();
        gem.enabled = false;
        Wiggle wiggle = obj.AddComponent<Wiggle>();
        wiggle.enabled = false;
        wiggle.applyRoation = true;
        wiggle.zRotationSpeed = 40f;
        wiggle.maxZRotation = 10f;
        spinner.rotators = new[] { gem };
        spinner.wiggles = new[] { wiggle };
        return spinner;
    }

    void BuildNewUserPage()
    {
        // The new-user page starts hidden; its nickname input, language list and play button feed
        // settings.
        game.newUserPage = Node("NewUserPage", canvas, false);
        Transform page = game.newUserPage.transform;
        Localized("NicknameLabel", page, LanguageManager._string.nickname);
        InputField input = Input("NewNicknameInput", page);
        Localized("MaxCharsLabel", page, LanguageManager._string.maxChars20);
        Dropdown languages = LanguageList("NewUserLanguage", page);
        // settings is only assigned two lines below; the listener reads the field when tapped.
        playButton = MakeButton("PlayButton", page, LanguageManager._string.play, () => settings.CreateNewUser());
        GameObject panel = game.settingPanel = Node("SettingsPanel", canvas);
        settings = game.settingsManager = panel.AddComponent<SettingsManager>();
        settings.newUserNameInput = input;
        settings.newUserLanguesDropdown = languages;
        // The value is set before the listener is added, so selecting English here does not call
        // NewUserLanguageWasChanged.
        languages.value = (int)LanguageManager.Languages.English;
        // The listener drops the new index and just calls the manager.
        languages.onValueChanged.AddListener(v => settings.NewUserLanguageWasChanged());
    }

    void BuildLeaderboards(Transform prefabs)
    {
        // The panel holds the manager and stays active; its window starts hidden until the
        // leaderboards tab opens it.
        GameObject panel = game.leaderboardsPanel = Node("LeaderboardsPanel", canvas);
        leaderboards = game.leaderboardManager = panel.AddComponent<LeaderboardManager>();
        leaderboardsWindow = Node("LeaderboardsWindow", panel.transform, false);
        Transform window = leaderboardsWindow.transform;
        TabManager tabs = Node("Tabs", window).AddComponent<TabManager>();
        // The selected tab is gold (1, 0.84, 0); the others are gray.
        tabs.selectedColor = new Color(1f, 0.84f, 0f);
        tabs.unsulectedColor = new Color(0.5f, 0.5f, 0.5f);
        // boards and names are parallel: tab i is labelled names[i] and fetches boards[i]. Button
        // names come from the enum name plus "Tab".
        UnityAction[] boards = { leaderboards.GetHighLowScore, leaderboards.GetHighLowSingleScore, leaderboards.GetHighMultiplier };
        LanguageManager._string[] names = { LanguageManager._string.highScore, LanguageManager._string.singleSpin, LanguageManager._string.multiplier };
        tabButtons = new Button[3];
        for (int i = 0; i < 3; i++)
        {
            // Each pass takes its own copy. The lambdas run later, and if they captured i itself
            // they would all see 3, past the end of both arrays.
            int index = i;
            tabButtons[i] = MakeButton(names[i] + "Tab", tabs.transform, names[i], () =>
            {
                tabs.TabSelected(index);
                boards[index]();
            });
        }
        // The tabs are handed over only after all three buttons exist; selecting tab 0 here marks
        // it without fetching any board.
        tabs.tabs = tabButtons.Select(b => b.gameObject).ToArray();
        tabs.TabSelected(0);
        // The server message container starts hidden; the high/low lists are active and the
        // single-spin lists hidden.
        leaderboards.unsuccessfulServerRequestContainer = Node("ServerMessage", window, false);
        leaderboards.unsuccessfulServerRequestMessage = Label("Message", leaderboards.unsuccessfulServerRequestContainer.transform, "");
        leaderboards.highLowContainer = Node("HighLow", window);
        Transform highLow = leaderboards.highLowContainer.transform;
        leaderboards.highScoreHeader = Label("HighHeader", highLow, "");
        leaderboards.highContainer = Node("High", highLow);
        leaderboards.userHighContainer = Node("UserHigh", highLow);
        leaderboards.lowScoreHeader = Label("LowHeader", highLow, "");
        leaderboards.lowContainer = Node("Low", highLow);
        leaderboards.userLowContainer = Node("UserLow", highLow);
        leaderboards.singleRankContainer = Node("Single", window, false);
        Transform single = leaderboards.singleRankContainer.transform;
        leaderboards.singleScoreHeader = Label("SingleHeader", single, "");
        leaderboards.singleContainer = Node("SingleList", single);
        leaderboards.userSingleContainer = Node("UserSingle", single);
        // Closing hides only the window; the panel and its manager stay active.
        closeLeaderboardsButton = MakeButton("CloseLeaderboards", window, null, () => leaderboardsWindow.SetActive(false));

        // Rank row template: Print writes a row as "rank. nickname score" and skips its children.
        GameObject row = Node("RankItem", prefabs);
        RankItemController rank = leaderboards.rankItemPrefab = row.AddComponent<RankItemController>();
        rank.rankText = Label("Rank", row.transform, "");
        rank.nicknameText = Label("Nickname", row.transform, "");
        rank.scoreText = Label("Score", row.transform, "");
    }

    void BuildSettings()
    {
        // The settings window hangs under the SettingsPanel that holds the manager and starts
        // hidden until OpenSettings shows it.
        settingsWindow = Node("SettingsWindow", settings.transform, false);
        // OpenSettings moves this ObjectSorter on the panel to the front.
        settings.gameObject.AddComponent<ObjectSorter>();
        Transform window = settingsWindow.transform;
        Localized("NicknameLabel", window, LanguageManager._string.nickname);
        settings.nicknameInput = Input("NicknameInput", window);
        Localized("MaxCharsLabel", window, LanguageManager._string.maxChars20);
        // Submit calls UpdateUserNickname; the nickname command types into the input before
        // tapping it.
        settings.nicknameSubmiteBtn = MakeButton("NicknameSubmit", window, null, () => settings.UpdateUserNickname());
        // The "OK" confirmation starts hidden.
        settings.successNicknameChange = Node("NicknameChanged", window, false);
        Label("Message", settings.successNicknameChange.transform, "OK");
        Localized("MusicLabel", window, LanguageManager._string.music);
        settings.musicToggle = Node("MusicToggle", window).AddComponent<Toggle>();
        // Toggle listeners drop the new value and call the manager; Switch fires them by flipping
        // isOn.
        settings.musicToggle.onValueChanged.AddListener(on => settings.MusicEnabledWasChanged());
        Localized("SoundEffectsLabel", window, LanguageManager._string.soundEffects);
        settings.effectsToggle = Node("SoundEffectsToggle", window).AddComponent<Toggle>();
        settings.effectsToggle.onValueChanged.AddListener(on => settings.EffectEnabledWasChanged());
        Localized("LanguageLabel", window, LanguageManager._string.language);
        settings.languesDropdown = LanguageList("LanguageList", window);
        settings.languesDropdown.onValueChanged.AddListener(v => settings.LanguageWasChanged());
        // Closing hides the window before it calls HideSettings.
        settings.closeSettingsBtn = MakeButton("CloseSettings", window, null, () =>
        {
            settingsWindow.SetActive(false);
            settings.HideSettings();
        });
    }

    void OpenSettings()
    {
        // The click sound plays first. The window is then shown and its panel brought to the front
        // before DisplaySettings runs.
        game.optionsButton.GetComponent<AudioTrigger>().TrigerSoundEffect((int)AudioController._EffectIndex.Click_Spin);
        settingsWindow.SetActive(true);
        settings.GetComponent<ObjectSorter>().MoveToFront();
        settings.DisplaySettings();
    }

    void BuildBonusPanel(Transform prefabs)
    {
        // This reads energy, so BuildHud must have run. The panel starts hidden, and each of its
        // three icons gets an Image.
        energy.bonusEnergyPanel = Node("BonusEnergyPanel", canvas, false);
        Transform panel = energy.bonusEnergyPanel.transform;
        energy.bonusEnergyLoadIcon = Node("LoadingIcon", panel);
        energy.bonusEnergyRewardIcon = Node("RewardIcon", panel);
        energy.bonusFailedIcon = Node("FailedIcon", panel);
        foreach (GameObject icon in new[] { energy.bonusEnergyLoadIcon, energy.bonusEnergyRewardIcon, energy.bonusFailedIcon })
        {
            icon.AddComponent<Image>();
        }
        energy.bonusEnergyMessage = Label("Message", panel, "");
        // The close button calls CloseRewardAdPanel and is also handed to the energy controller as
        // a GameObject.
        bonusCloseButton = MakeButton("CloseBonus", panel, null, () => energy.CloseRewardAdPanel());
        energy.bonusEnergyClosePanelBtn = bonusCloseButton.gameObject;
        // Flying energy template, with speeds of 800..1200 like the reward popup.
        GameObject flying = Node("FlyingEnergy", prefabs);
        flying.AddComponent<Image>();
        energy.energyAnimationPrefab = flying.AddComponent<EnergyAnimation>();
        energy.energyAnimationPrefab.minSpeed = 800f;
        energy.energyAnimationPrefab.maxSpeed = 1200f;
    }

    static GameObject Node(string name, Transform parent, bool active = true)
    {
        // Every node gets a RectTransform. SetParent with worldPositionStays false keeps positions
        // and scales set later as local values, and a null parent makes a root. An inactive node
        // hides its whole subtree from Visible and Screen.
        GameObject obj = new GameObject(name, typeof(RectTransform));
        obj.transform.SetParent(parent, false);
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Node(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Text Localized(string name, Transform parent, LanguageManager._string id)
    {
        // The text starts empty, and Print skips empty text until GetLocalizedString fills it from
        // the id.
        Text label = Label(name, parent, "");
        label.gameObject.AddComponent<GetLocalizedString>().stringId = id;
        return label;
    }

    static Button MakeButton(string name, Transform parent, LanguageManager._string? label, UnityAction onClick)
    {
        // Every button gets an Image and one click listener. A null label leaves it with no child
        // text, so Screen shows it as [button]; a labelled one also prints through its Label child
        // under the button's name.
        GameObject obj = Node(name, parent);
        obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        if (label != null)
        {
            Localized("Label", obj.transform, label.Value);
        }
        return button;
    }

    static InputField Input(string name, Transform parent)
    {
        GameObject obj = Node(name, parent);
        obj.AddComponent<Image>();
        InputField input = obj.AddComponent<InputField>();
        // The inner text is black. Print returns after an InputField line, so this child is not
        // listed a second time.
        input.textComponent = Label("Text", obj.transform, "");
        input.textComponent.color = Color.black;
        return input;
    }

    static Dropdown LanguageList(string name, Transform parent)
    {
        Dropdown dropdown = Node(name, parent).AddComponent<Dropdown>();
        // One option per Languages name, upper-cased, in order of value, so the number given to
        // language picks the Nth name. English is selected by its (int) value, which again needs
        // values without gaps.
        dropdown.options = Enum.GetNames(typeof(LanguageManager.Languages)).Select(o => new Dropdown.OptionData(o.ToUpperInvariant())).ToList();
        return dropdown;
    }

    // Does what a tap on that part of the screen does, and answers what it did.
    public string Command(string line)
    {
        // Splits at the first space only: "nickname Big Bob" gives the command nickname and the
        // argument "Big Bob". A command with no argument gets "", and unknown words, "help"
        // included, fall through to the list of commands.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "screen":
                return Screen();
            case "spin":
                return Tap(game.spinButton);
            case "pick":
                // pick 1..3 maps to index 0..2. A missing or non-numeric argument, or one outside
                // that range, throws, and Program's loop logs it.
                int place = int.Parse(argument) - 1;
                SpinnerController spinner = game.activeSpinners[place];
                // Only a visible spinner that carries a Button, like the copies of the hidden
                // template, can be picked. StopSpin is then called directly, since no listener is
                // added to that Button here.
                if (spinner == null || spinner.GetComponent<Button>() == null || !Visible(spinner.transform))
                {
                    return "no spinner to pick there";
                }
                game.StopSpin(spinner);
                return "picked spinner " + argument;
            case "reconnect":
                return Tap(game.reconnectButton);
            case "energy":
                return Tap(energyButton);
            case "energy2":
                return Tap(secondEnergyButton);
            case "closebonus":
                return Tap(bonusCloseButton);
            case "store":
                return Tap(game.storeButton);
            case "leaderboards":
                return Tap(game.leaderboardsTab.GetComponent<Button>());
            case "tab":
                return Tap(tabButtons[int.Parse(argument) - 1]);
            case "closeleaderboards":
                return Tap(closeLeaderboardsButton);
            case "settings":
                return Tap(game.optionsButton);
            case "closesettings":
                return Tap(settings.closeSettingsBtn);
            case "nickname":
                // Type returns null once the text is in, so ?? goes on to tap submit; otherwise
                // its message is returned and submit is not tapped.
                return Type(settings.nicknameInput, argument) ?? Tap(settings.nicknameSubmiteBtn);
            case "music":
                return Switch(settings.musicToggle);
            case "effects":
                return Switch(settings.effectsToggle);
            case "language":
                return Choose(settings.languesDropdown, argument);
            case "newlanguage":
                return Choose(settings.newUserLanguesDropdown, argument);
            case "newnickname":
                // The same for a new user, with the play button.
                return Type(settings.newUserNameInput, argument) ?? Tap(playButton);
            case "focus":
                // Any argument other than "on" counts as losing focus.
                PlayerLoop.Focus(argument == "on");
                return "focus " + (argument == "on" ? "regained" : "lost");
            default:
                // wait and quit appear in this list, but Program handles them before a line gets
                // here.
                return "commands: screen, spin, pick 1-3, reconnect, energy, energy2, closebonus, store, leaderboards, tab 1-3, closeleaderboards, "
                    + "settings, nickname TEXT, music, effects, language 0-9, closesettings, newlanguage 0-9, newnickname TEXT, focus off|on, wait SECONDS, quit";
        }
    }

    static bool Visible(Transform transform)
    {
        // Walks from the object up to its root, and a zero x scale on any of them hides it: a
        // place with x scale 0 hides the card under it. Otherwise the object and every ancestor
        // must be active.
        for (Transform t = transform; t != null; t = t.parent)
        {
            if (t.localScale.x == 0f)
            {
                return false;
            }
        }
        return transform.gameObject.activeInHierarchy;
    }

    static string Tap(Selectable control)
    {
        // Visibility is checked before interactable. Only a Button has its listeners run; for a
        // Toggle or Dropdown, the "tapped" answer tells Switch or Choose to change the value
        // itself.
        if (!Visible(control.transform))
        {
            return control.name + " is not on the screen";
        }
        if (!control.interactable)
        {
            return control.name + " is disabled";
        }
        if (control is Button button)
        {
            button.onClick.Invoke();
        }
        return "tapped " + control.name;
    }

    static string Type(InputField input, string text)
    {
        if (!Visible(input.transform) || !input.interactable)
        {
            return input.name + " can't be typed in";
        }
        input.text = text;
        return null;
    }

    static string Switch(Toggle toggle)
    {
        string answer = Tap(toggle);
        // The value flips only when Tap answered "tapped", and setting isOn fires the toggle's
        // listener.
        if (answer.StartsWith("tapped"))
        {
            toggle.isOn = !toggle.isOn;
        }
        return answer;
    }

    static string Choose(Dropdown dropdown, string option)
    {
        string answer = Tap(dropdown);
        if (answer.StartsWith("tapped"))
        {
            // A non-numeric option throws, and Program's loop logs it.
            dropdown.value = int.Parse(option);
        }
        return answer;
    }

    // Each visible text and control, the sounds playing and the particles emitting.
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        // Of all root objects only the canvas is printed.
        foreach (Transform root in PlayerLoop.RootObjects.Select(o => o.transform).Where(t => t == canvas))
        {
            Print(root, screen);
        }
        AudioController audio = game.audioController;
        // Music, crowd and effects, in that order. A source is listed when it is playing and not
        // muted, by its clip's name, which Sound set to the object's name.
        IEnumerable<AudioSource> sounds = audio.mainAudioSource.Concat(audio.secondaryAudioSources).Concat(audio.soundEffects).Select(a => a.GetAudioSource());
        screen.AppendLine("Sounds: " + string.Join(", ", sounds.Where(s => s.isPlaying && !s.mute).Select(s => s.clip.name)));
        // This uses Append, not AppendLine, so the answer ends without a trailing line break.
        screen.Append("Particles: " + string.Join(", ", new[] { game.celebrationParticles, game.starParticles }.Where(p => p.isEmitting).Select(p => p.name)));
        return screen.ToString();
    }

    static void Print(Transform transform, StringBuilder screen)
    {
        // An object that is inactive itself or has zero x scale is skipped along with its subtree.
        // activeSelf is enough here, because a skipped parent never recurses into its children.
        if (!transform.gameObject.activeSelf || transform.localScale.x == 0f)
        {
            return;
        }
        GameObject obj = transform.gameObject;
        Image image = obj.GetComponent<Image>();
        // The Image colour is shown only when it is not white, as #RRGGBB from ColorName:
        // Color.white gives #FFFFFF and is left out.
        string color = image != null && ColorName(image.color) != "#FFFFFF" ? " " + ColorName(image.color) : "";
        // Each object prints at most one line, checked in this order; rank rows and inputs return
        // early and do not print their children.
        if (obj.GetComponent<RankItemController>() is RankItemController rank)
        {
            screen.AppendLine(rank.rankText.text + ". " + rank.nicknameText.text + " " + rank.scoreText.text);
            return;
        }
        if (obj.GetComponent<Text>() is Text text && text.text.Length > 0)
        {
            // Texts named Label or Value take their parent's name, so the spin button's label
            // prints as "SpinButton: ...".
            screen.AppendLine((obj.name == "Label" || obj.name == "Value" ? transform.parent.name : obj.name) + ": " + text.text);
        }
        else if (obj.GetComponent<Button>() is Button button && obj.GetComponent<SpinnerController>() == null)
        {
            screen.AppendLine(obj.name + " [button" + (button.interactable ? "" : ", disabled") + color + "]");
        }
        else if (obj.GetComponent<InputField>() is InputField input)
        {
            screen.AppendLine(obj.name + ": [" + input.text + "]" + color);
            return;
        }
        else if (obj.GetComponent<Toggle>() is Toggle toggle)
        {
            screen.AppendLine(obj.name + ": " + (toggle.isOn ? "on" : "off"));
        }
        else if (obj.GetComponent<Dropdown>() is Dropdown dropdown)
        {
            // Shows the current option first, then each index with its name: the numbers that
            // language and newlanguage take.
            screen.AppendLine(obj.name + ": " + dropdown.options[dropdown.value].text + " ("
                + string.Join(", ", dropdown.options.Select((o, i) => i + " " + o.text)) + ")");
        }
        else if (image != null)
        {
            screen.AppendLine(obj.name + " (image" + color + ")");
        }
        foreach (Transform child in transform)
        {
            Print(child, screen);
        }
    }

    static string ColorName(Color color)
    {
        // The channels are converted to bytes, and alpha is dropped.
        Color32 c = color;
        return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
}
