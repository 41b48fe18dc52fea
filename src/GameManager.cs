/*
 * Runs a pick-one spinner round on a single persistent GameManager. Awake keeps the first instance
 * and loads settings and language. Start locks the spin button until the server identify call
 * answers, and the two callbacks unlock it and set the online state. A spin runs through timed
 * Invoke calls, CanSpin to StartSpin to UpdateValues to EnableSelection, which deal pre-valued
 * spinners into shuffled slots, hide them and lay covers on top. Clicking a cover runs
 * SlowStopSpin, which reveals the other slots one by one, moves a hidden spinner into the clicked
 * slot, scores it and plays effects; SpinComplete must then clear flags and counters before the
 * next spin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [Header("Controllers & Managers")]
    public NetworkManager networkManager;
    public LeaderboardManager leaderboardManager;
    public AudioController audioController;
    public SettingsManager settingsManager;
    public Color badColor;
    public Color medColor;
    public Color goodColor;


    [Header("HUD")]
    public GameObject TitlePage;
    public GameObject newUserPage;
    public CanvasGroup gameHud;
    public GameObject leaderboardsPanel;
    public GameObject leaderboardsTab;
    public GameObject settingPanel;
    [Space(10)]
    public GameObject onlineIcon;
    public GameObject offlineIcon;
    public Button spinButton;
    public Text spinButtonText;
    public Color disabledSpinButtonTextColor;
    public Button reconnectButton;
    public Button storeButton;
    public Button energyButton;
    public Button optionsButton;

    [Header("UI")]
    public ScoreController scoreController;
    public MultiplierController multiplierController;
    public EnergyController energyController;

    [Header("Spinners")]
    public SpinnerController goodSpinnerPrefab;
    public SpinnerController medSpinnerPrefab;
    public SpinnerController badSpinnerPrefab;
    public SpinnerController lostSpinnerPrefab;
    public SpinnerController hiddenSpinnerPrefab;
    public AnimationStarter spinLayoutGroupAni;

    [Header("Spinners Place Holder")]
    public RectTransform[] spinnerPlaceHolders;
    public AnimationStarter[] placeHolderAnimators;

    [Header("Active Spinners")]
    public SpinnerController[] activeSpinners;

    /// <summary>
    /// Pre-generated spinners with their values, indexed by placeholder slot; sized in Start,
    /// filled by CanSpin, then hidden under covers until SlowStopSpin reveals them.
    /// </summary>
    private SpinnerController[] hiddenSpinners;

    /// <summary>
    /// How many good and then medium spinners CanSpin deals per round; every remaining slot gets a
    /// bad spinner.
    /// </summary>
    public int goodSpinnersCount = 1;
    public int medSpinnersCount = 1;
    public int badSpinnersCount = 1;

    /// <summary>
    /// Delays for the timed chain: spinStartSecs before StartSpin, spinDelaySecs before
    /// UpdateValues, spinStopSecs before EnableSelection, and spinRevealSecs between reveals in
    /// SlowStopSpin.
    /// </summary>
    public float spinDelaySecs = 3f;
    public float spinStartSecs = 1f;
    public float spinStopSecs = 1f;
    public float spinRevealSecs = 1f;

    [Header("Particles")]
    public ParticleSystem celebrationParticles;
    public ParticleSystem starParticles;

    ParticleSystem.EmissionModule celEmission;
    [HideInInspector]
    public ParticleSystem.EmissionModule starEmission;

    [HideInInspector]
    public static GameManager instance;


    /// <summary>
    /// Per-round counters compared against goodSpinnersCount and medSpinnersCount; only
    /// SpinComplete resets them, so without it the next deal would be all bad spinners.
    /// </summary>
    int goodCreated;
    int medCreated;

    /// <summary>
    /// spinStarted blocks PrepareSpin and gates SlowStopSpin; spinnerJustClicked lets only the
    /// first click of a round start the reveal.
    /// </summary>
    bool spinStarted;
    bool spinnerJustClicked;

    /// <summary>
    /// Starts false, so a first SetOnlineStatus(false) changes nothing and the icons and buttons
    /// keep their scene state.
    /// </summary>
    bool online;

    private void Awake()
    {

        // Keeps the first GameManager as the static instance and initializes only that one; a
        // later copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
            instance.Initialize();
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    void Initialize()
    {
        // User data has to be loaded before settingsManager is asked for the language id that
        // builds languageManager.
        settingsManager.LoadUserData();

        languageManager = new LanguageManager(settingsManager.GetLanguageId());
    }

    public void HideTitlePage()
    {
        TitlePage.SetActive(false);
    }

    // Use this for initialization
    public void Start ()
    {
        gameHud.gameObject.SetActive(true);
        leaderboardsPanel.SetActive(true);
        settingPanel.SetActive(true);

        // New users get newUserPage with the HUD hidden; returning users get the HUD straight
        // away.
        if (settingsManager.IsNewUser())
        {
            newUserPage.SetActive(true);
            Utilities.HideObject(gameHud.gameObject.transform);
        }
        else
        {
            DisplayIntilialHud();
        }

        // The title page stays for three seconds whatever the outcome of the server call.
        Invoke("HideTitlePage", 3f);

        hiddenSpinners = new SpinnerController[spinnerPlaceHolders.Length];
        // Emission stays off until ApplyEffects turns the celebration emitter on for a good
        // result.
        celEmission = celebrationParticles.GetComponent<ParticleSystem>().emission;
        celEmission.enabled = false;

        starEmission = starParticles.GetComponent<ParticleSystem>().emission;
        starEmission.enabled = false;

        // The spin stays locked until one of the identify callbacks clears spinStarted and
        // re-enables the button.
        spinStarted = true;
        spinButton.interactable = false;
        spinButtonText.color = disabledSpinButtonTextColor;

        networkManager.IdentifyToServer(PlayerConnectedToServer, PlayerConnectedToServerFailed);
    }
            

    public void DisplayIntilialHud()
    {
        leaderboardsTab.SetActive(true);      
        newUserPage.SetActive(false);
        Utilities.ShowObject(gameHud.gameObject.transform, Vector3.one);
    }

    public void Reconnect()
    {
        audioController.EnableSoundEffect((int)AudioController._EffectIndex.Click_Reconnect);
        networkManager.IdentifyToServer(PlayerConnectedToServer, PlayerConnectedToServerFailed);
    }

    /// <summary>
    /// Accepts the response only when it has both config and userInfo; otherwise it takes the
    /// failure path with a localized message and leaves the token and online state untouched.
    /// </summary>
    public void PlayerConnectedToServer(MyJSON serverResponse)
    {

        if (serverResponse.GetObject() != null && serverResponse.GetObject().ContainsKey("config") && serverResponse.GetObject().ContainsKey("userInfo"))
        {
            SetConfigs(serverResponse.GetObject("config"));
            scoreController.SuccessfullServerRequest(serverResponse);
        }
        else
        {
            PlayerConnectedToServerFailed(instance.GetLocalizedString(LanguageManager._string.unableToContactServer) + " : 42");
            return;
        }

        scoreController.HideUnsuccessfullRequestDialog();
        leaderboardManager.HideUnsuccessfulServerRequestContainer();

        string token = serverResponse.GetObject("publicToken").GetString();
        networkManager.SetPublicToken(token);

        // Unlocks spinning and switches to online, which also shows the spin button through
        // SetOnlineStatus.
        spinStarted = false;
        spinButton.interactable = true;
        spinButtonText.color = Color.white;
        SetOnlineStatus(true);
    }



    /// <summary>
    /// Also reached from a malformed success response. Moves a new user on to the HUD, unlocks the
    /// spin button and goes offline, which hides that button when the state actually changes.
    /// </summary>
    public void PlayerConnectedToServerFailed(string message)
    {
        if (newUserPage.activeSelf)
        {
            DisplayIntilialHud();
        }

        spinStarted = false;
        spinButton.interactable = true;
        spinButtonText.color = Color.white;
        scoreController.ShowUnsuccessfullRequestDialog(message);
        SetOnlineStatus(false);
    }

    /// <summary>
    /// A spin needs spinStarted false and energy above zero; when offline the click only retries
    /// the identify call, so the player has to press spin again after it succeeds.
    /// </summary>
    public void PrepareSpin()
    {
        audioController.EnableSoundEffect((int)AudioController._EffectIndex.Click_Spin);

        if (!spinStarted && energyController.GetTotalAvailableEnergy() > 0)
        {
            if (online)
            {
                scoreController.HideUnsuccessfullRequestDialog();
                leaderboardManager.HideUnsuccessfulServerRequestContainer();
                CanSpin();
            }
            else
            {
                networkManager.IdentifyToServer(PlayerConnectedToServer, PlayerConnectedToServerFailed);
            }

            
       }
    }


    /// <summary>
    /// Deals a fresh round: last round's spinners are destroyed, then shuffled slots receive
    /// goodSpinnersCount good spinners, then medSpinnersCount medium ones, then bad ones. Example
    /// with five slots, one good, one medium and shuffle [3,0,4,1,2]: slot 3 good, slot 0 medium,
    /// slots 4, 1 and 2 bad.
    /// </summary>
    public void CanSpin()
    {
        spinLayoutGroupAni.EnableAimator();
        energyController.PreUpdateEnergy();

        audioController.EnableSoundEffect((int)AudioController._EffectIndex.Sp);
        spinButton.interactable = false;
        spinButtonText.color = disabledSpinButtonTextColor;
        spinStarted = true;

        // activeSpinners holds one spinner per slot from the previous round, either a cover or a
        // revealed result.
        foreach (SpinnerController spinner in activeSpinners)
        {
            Destroy(spinner.gameObject);
        }

        int[] shuffled = Shuffle(spinnerPlaceHolders.Length);


        for (int i = 0; i < shuffled.Length; i++)
        {
            if (goodCreated < goodSpinnersCount)
            {
                hiddenSpinners[shuffled[i]] = Instantiate(goodSpinnerPrefab, spinnerPlaceHolders[shuffled[i]]);
                goodCreated++;
            }
            else if(medCreated < medSpinnersCount)
            {
                hiddenSpinners[shuffled[i]] = Instantiate(medSpinnerPrefab, spinnerPlaceHolders[shuffled[i]]);
                medCreated++;
            }
            else
            {
                hiddenSpinners[shuffled[i]] = Instantiate(badSpinnerPrefab, spinnerPlaceHolders[shuffled[i]]);
            }
            // Values are generated at deal time, so every slot's outcome is fixed before the
            // player picks.
            hiddenSpinners[shuffled[i]].GenerateValue();
            hiddenSpinners[shuffled[i]].DisplayValue();
            hiddenSpinners[shuffled[i]].StartAnimation();
        }

        Invoke("StartSpin", spinStartSecs);
    }


    /// <summary>
    /// Turns the placeholder animators on with their parameter set to true, then after
    /// spinDelaySecs swaps in the covers.
    /// </summary>
    public void StartSpin()
    {
        foreach (AnimationStarter animeter in placeHolderAnimators)
        {
            animeter.EnableAimator();
            animeter.SetParemeter(true);
        }

        Invoke("UpdateValues", spinDelaySecs);
    }

    public void UpdateValues()
    {
        // Dealt spinners are only hidden, not destroyed, because SlowStopSpin still reads their
        // values and moves one of them into the picked slot.
        foreach (SpinnerController hiddenValue in hiddenSpinners)
        {
            Utilities.HideObject(hiddenValue.transform);
        }

        // One cover per slot replaces the activeSpinners entries; SlowStopSpin finds the click by
        // matching against these.
        for (int i = 0; i < spinnerPlaceHolders.Length; i++)
        {
            activeSpinners[i] = Instantiate(hiddenSpinnerPrefab, spinnerPlaceHolders[i]);
            activeSpinners[i].StartAnimation();
        }

        Invoke("EnableSelection", spinStopSecs);
    }

    /// <summary>
    /// Sets the placeholder animators' parameter back to false; spinStarted stays true, so clicks
    /// still reach SlowStopSpin.
    /// </summary>
    public void EnableSelection()
    {
        foreach(AnimationStarter animeter in placeHolderAnimators)
        {
            animeter.SetParemeter(false);
        }
    }

    /// <summary>
    /// Clicks after the first are ignored until SpinComplete clears spinnerJustClicked; the
    /// coroutine runs on the static instance.
    /// </summary>
    public void StopSpin(SpinnerController activeSpinnerSelected)
    {
        if (!instance.spinnerJustClicked)
        {
            instance.spinnerJustClicked = true;
            instance.StartCoroutine(SlowStopSpin(activeSpinnerSelected));
        }
    }

    /// <summary>
    /// Acts only while a round is in progress. Other slots are revealed in random order, one every
    /// spinRevealSecs, then the picked slot receives a hidden spinner and is scored.
    /// </summary>
    public IEnumerator SlowStopSpin(SpinnerController activeSpinnerSelected)
    {
        if (instance.spinStarted)
        {
            // Position of the clicked cover in activeSpinners; if it is not found the count ends
            // at the array length and no slot matches it.
            int indexSelected = 0;
            foreach (SpinnerController activeSpinner in instance.activeSpinners)
            {
                if (activeSpinner.Equals(activeSpinnerSelected))
                {
                    break;
                }
                indexSelected++;
            }

            // Reveal order is a shuffle, and the value a slot shows comes from hiddenSpinners[i]
            // for loop position i, not from that slot's own. Example with three slots, pick 1,
            // shuffle [2,1,0]: slot 2 shows hiddenSpinners[0], position 1 is the pick so
            // indexOfHidden becomes 1, slot 0 shows hiddenSpinners[2].
            int[] randomizedIndex = Shuffle(instance.spinnerPlaceHolders.Length);

            int indexOfHidden = 0;
            for (int i = 0; i < randomizedIndex.Length; i++)
            {
                if (randomizedIndex[i] != indexSelected)
                {
                    Destroy(instance.activeSpinners[randomizedIndex[i]].gameObject);

                    // The value is read before its hidden spinner is destroyed, then shown on a
                    // lost spinner placed in the slot.
                    int hiddenValue = instance.hiddenSpinners[i].GetValue();
                    Destroy(instance.hiddenSpinners[i].gameObject);

                    instance.activeSpinners[randomizedIndex[i]] = Instantiate(lostSpinnerPrefab, instance.spinnerPlaceHolders[randomizedIndex[i]]);
                    instance.activeSpinners[randomizedIndex[i]].DisplayValue(hiddenValue);

                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Reveal);
                    yield return new WaitForSeconds(spinRevealSecs);
                }
                else
                {
                    indexOfHidden = i;
                }
            }

            // The chosen hidden spinner replaces the cover in the picked slot and becomes that
            // slot's active spinner.
            Destroy(instance.activeSpinners[indexSelected].gameObject);
            instance.hiddenSpinners[indexOfHidden].transform.SetParent(instance.spinnerPlaceHolders[indexSelected]);
            instance.activeSpinners[indexSelected] = instance.hiddenSpinners[indexOfHidden];


            Utilities.ShowObject(instance.activeSpinners[indexSelected].transform, new Vector3(1.2f, 1.2f, 1.2f));

            // Zero offsets make the rect fill its anchors inside the new parent, since it was laid
            // out under its old slot.
            RectTransform rect = instance.activeSpinners[indexSelected].GetComponent<RectTransform>();
            rect.offsetMin = new Vector2(0, 0);
            rect.offsetMax = new Vector2(0, 0);

            if (instance.multiplierController.GetMutliplier() > 1f)
            {
                instance.activeSpinners[indexSelected].DisplayMultiplier(instance.multiplierController.GetMutliplier());
            }

            // Score uses the multiplier from before UpdateMultiplier folds in this result;
            // ApplyEffects then receives both the updated and the previous multiplier.
            instance.scoreController.ApplyScore(instance.activeSpinners[indexSelected], instance.multiplierController.GetMutliplier());
            instance.multiplierController.UpdateMultiplier(instance.activeSpinners[indexSelected].spinnerType);

            ApplyEffects(instance.activeSpinners[indexSelected], instance.multiplierController.GetMutliplier(), instance.multiplierController.GetLastMultiplier());
        }
    }


    /// <summary>
    /// Ends a round and must run before the next one: until then spinStarted stops PrepareSpin from
    /// dealing, clicks are ignored and the good and medium counters stay full.
    /// </summary>
    public void SpinComplete()
    {
        instance.goodCreated = 0;
        instance.medCreated = 0;
        instance.spinStarted = false;
        instance.spinButton.interactable = true;
        spinButtonText.color = Color.white;
        instance.spinnerJustClicked = false;
    }

    /// <summary>
    /// Returns 0..count-1 in random order by Fisher–Yates swaps: position i takes a value from i up
    /// to count-1, since integer Random.Range excludes its maximum. Count 0 or 1 comes back
    /// unchanged; for count 3 with picks 2 then 1, [0,1,2] becomes [2,1,0] and stays so.
    /// </summary>
    public static int[] Shuffle(int count)
    {
        int[] l = new int[count];

        for (int i = 0; i < l.Length; i++)
        {
            l[i] = i;
        }

        int cnt = count - 1;
        for (int i = 0; i < cnt; i++)
        {
            int nextPos = UnityEngine.Random.Range(i, count);

            int j = l[i];
            l[i] = l[nextPos];
            l[nextPos] = j;
        }
        return l;
    }

    /// <summary>
    /// Acts only on a change. The offline icon and reconnect button are set from the old value
    /// before online is updated, which is the opposite of the new state; spin, store and energy
    /// controls follow the new value.
    /// </summary>
    public void SetOnlineStatus(bool isOnline)
    {
        if (isOnline != online)
        {
            offlineIcon.SetActive(online);
            reconnectButton.gameObject.SetActive(online);

            online = isOnline;

            onlineIcon.SetActive(online);

            spinButton.gameObject.SetActive(online);

            storeButton.interactable = online;
            energyButton.interactable = online;
        }
    }

    /// <summary>
    /// Each setting is read with its current static value passed to GetInt. If a read throws, the
    /// catch only logs: settings assigned before it stay changed, later ones keep their old values.
    /// </summary>
    void SetConfigs(MyJSON config)
    {       
        try
        {
            EnergyController.maxPlayerEnergy = config.GetObject("MAX_USER_ENERGY").GetInt(EnergyController.maxPlayerEnergy);
            EnergyController.energyRegenMilli = config.GetObject("ENERGY_REGEN_MILLI").GetInt(EnergyController.energyRegenMilli);
            EnergyController.maxBonuseEnergy = config.GetObject("MAX_BONUS_ENERGY").GetInt(EnergyController.maxBonuseEnergy);
            EnergyController.adRewardBonusAmount = config.GetObject("AD_REWARD_BONUS_AMOUNT").GetInt(EnergyController.adRewardBonusAmount);

            LeaderboardManager.leaderboardValidForSecs = config.GetObject("LEADERBOARDS_VALID_FOR_SECS").GetInt(LeaderboardManager.leaderboardValidForSecs);
        }
        catch(System.Exception e)
        {
            Debug.Log("Invalid config : " + e.StackTrace);
        }
    }

    /// <summary>
    /// Chooses particles and sounds by spinner type. Good results scale by the updated multiplier,
    /// e.g. 6 plays Awesome, Cash and High, while 11 or more plays Execellent, Award, Cash and
    /// High.
    /// </summary>
    void ApplyEffects(SpinnerController spinner, float currentMultiplier, float lastMultiplier)
    {
        SpinnerController.SpinnerType type = spinner.spinnerType;
        int value = spinner.GetValue();
        switch (type)
        {         
            case SpinnerController.SpinnerType.GOOD:
                instance.celEmission.enabled = true;
                instance.celebrationParticles.Play();
                if (currentMultiplier >= 11)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Execellent);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Award);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                }
                else if (currentMultiplier >= 9)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Perfect);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Award);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                }
                else if (currentMultiplier >= 7)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Award);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                }
                else if (currentMultiplier >= 5)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Awesome);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                }
                else if (currentMultiplier >= 4)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Unreal);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                }
                else if (currentMultiplier >= 3)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.High);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Cash);
                }
                else
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Good);
                }
                break;
            // Medium results choose their sound by whether the value is above zero.
            case SpinnerController.SpinnerType.MED:
               if (value > 0)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Spin_Med_Sucess);
                }
                else
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Spin_Med);
                }
                break;
            // Bad results judge by the multiplier held before this spin: the start sound always
            // plays, 5 or more adds game over and the end sound, above 2 adds only the end sound.
            case SpinnerController.SpinnerType.BAD:
                instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Spin_Bad_Start);
                if (lastMultiplier >= 5)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Gameover);
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Spin_Bad_End);
                }
                else if (lastMultiplier > 2)
                {
                    instance.audioController.EnableSoundEffect((int)AudioController._EffectIndex.Spin_Bad_End);
                }
                break;
        }
    }


    #region Language

    [HideInInspector]
    public LanguageManager languageManager;

    /// <summary>
    /// This overload registers the caller so ChangeLanguage can refresh its text later.
    /// </summary>
    public string GetLocalizedString(LanguageManager._string _string, GetLocalizedString stringObj)
    {
        return languageManager.GetLocalizedString(_string, stringObj);
    }
   
    public string GetLocalizedString(LanguageManager._string _string)
    {
        return languageManager.GetLocalizedString(_string);
    }
    #endregion

    [HideInInspector]
    public readonly int appVersion = 1;
}
