using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Start(null) stops at the new-nickname form. After a name is entered, the server's figures
    /// reach the screen and the static limits: 7 energy and a 99-second leaderboard validity.
    /// Run(3f) is 60 steps, because the harness loops while t &lt; 2.999 in steps of 0.05.
    /// </summary>
    [Fact]
    public void StartIdentifiesAndShowsTheServersFigures()
    {
        using Play play = new Play(s => { s.maxUserEnergy = 7; s.leaderboardsValidForSecs = 99; }).Start(null);
        Assert.Contains("Logo: SPIN", play.Screen);
        Assert.Contains("NewNicknameInput", play.Screen);

        play.Do("newnickname Ann");
        play.Run(3f);
        string screen = play.Screen;
        Assert.DoesNotContain("Logo", screen);
        Assert.Contains("OnlineIcon", screen);
        Assert.DoesNotContain("OfflineIcon", screen);
        Assert.Contains("EnergyValue: 7", screen);
        Assert.Contains("MultiplierValue: 1.00", screen);
        Assert.Contains("TotalSpinsValue: 0", screen);
        Assert.Contains("SpinButton [button]", screen);
        Assert.Equal(7, EnergyController.maxPlayerEnergy);
        Assert.Equal(99, LeaderboardManager.leaderboardValidForSecs);
    }

    [Fact]
    public void StartFailsOfflineOrOutdated()
    {
        // Stopping the server before Start makes the first contact fail, so only the reconnect
        // path is offered.
        using (Play down = new Play())
        {
            down.server.Stop();
            down.Start(null);
            Assert.Contains("Message: UNABLE TO CONTACT SERVER", down.Screen);
            Assert.Contains("OfflineIcon", down.Screen);
            Assert.Contains("ReconnectButton [button]", down.Screen);
            Assert.DoesNotContain("SpinButton", down.Screen);
        }
        // A server minimum version of 2 is enough to make this build report itself as outdated.
        using (Play outdated = new Play(s => s.minVersion = 2).Start(null))
        {
            Assert.Contains("Message: APPLICATION IS OUTDATED, PLEASE UPDATE", outdated.Screen);
        }
        // The console entry point reads commands from standard input. The expected output has the
        // echoed command followed directly by the commands listing.
        using (Play typed = new Play())
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            Console.SetIn(new StringReader("wait soon\nquit\n"));
            Program.Main(new[] { "--server", typed.server.Url, "--prefs", typed.prefs });
            Console.SetOut(console);
            Assert.Contains("> wait soon\ncommands:", output.ToString());
        }
    }

    [Fact]
    public void ReconnectsOnceTheServerIsBack()
    {
        using Play play = new Play();
        play.server.Stop();
        play.Start(null);
        // A reconnect while the server is still down leaves the offline state in place.
        play.Do("reconnect");
        play.Run(0.1f);
        Assert.Contains("OfflineIcon", play.Screen);

        // The same GameServer object is started again, and the next reconnect clears the offline
        // icon, button and message. It also plays the reconnect click after the music.
        play.server.Start();
        play.Do("reconnect");
        play.Run(0.1f);
        Assert.Contains("OnlineIcon", play.Screen);
        Assert.DoesNotContain("ReconnectButton", play.Screen);
        Assert.DoesNotContain("UNABLE TO CONTACT SERVER", play.Screen);
        Assert.Contains("Sounds: Music, Click_Reconnect", play.Screen);
    }

    [Fact]
    public void NewPlayerChoosesLanguageAndNickname()
    {
        using Play play = new Play().Start(null);
        // Language 2 switches the labels on the new-player form at once, before any nickname is
        // sent.
        play.Do("newlanguage 2");
        Assert.Contains("NicknameLabel: SURNOM", play.Screen);
        Assert.Contains("PlayButton: JOUER", play.Screen);

        // An empty nickname marks the input red. The mark is gone after 2.1 seconds, and a
        // 21-character name is rejected the same way.
        play.Do("newnickname ");
        Assert.Contains("NewNicknameInput: [] #FF0000", play.Screen);
        play.Run(2.1f);
        Assert.Contains("NewNicknameInput: []\n", play.Screen);
        play.Do("newnickname " + new string('x', 21));
        Assert.Contains("#FF0000", play.Screen);

        play.Do("newnickname Alice");
        play.Run(0.1f);
        Assert.DoesNotContain("NewNicknameInput", play.Screen);
        Assert.Contains("SpinButton: TOURNER", play.Screen);
        // An accepted name is stored both on the server and in the local PlayerPrefs file.
        Assert.Equal("Alice", play.server.Players.Single().nickname);
        Assert.Equal("Alice", PlayerPrefs.GetString("nickname", ""));
    }

    [Fact]
    public void SpinRoundScoresThePickTimesTheMultiplier()
    {
        using Play play = new Play().Start();
        // The multiplier is set on the server record, and the scene is restarted so that it reads
        // 3.00 at start.
        play.Player("Tester").currentMultiplier = 3;
        play.Start(null);
        Assert.Contains("MultiplierValue: 3.00", play.Screen);
        play.Do("spin");
        play.Run(0.1f);
        // One spin costs one energy, leaving 49 of the default amount. The button stays disabled
        // until a pick has been answered.
        Assert.Contains("EnergyValue: 49", play.Screen);
        Assert.Contains("SpinButton [button, disabled]", play.Screen);
        Assert.True(play.Game.spinnerPlaceHolders.All(p => p.GetChild(0).GetComponent<SpinnerController>().textValue.text.StartsWith("$")));
        // After 5 seconds all three spinners hide their dollar values behind "?".
        play.Run(5f);
        Assert.Equal(new[] { "?", "?", "?" }, play.Game.activeSpinners.Select(s => s.textValue.text));

        // Pick 2 is index 1. The score is the picked value times the multiplier, e.g. a value of
        // 200 at multiplier 3 gives 600. The other two spinners reveal their values again.
        play.Do("pick 2");
        play.Run(2.2f);
        SpinnerController picked = play.Game.activeSpinners[1];
        GameServer.Player player = play.Player("Tester");
        Assert.Equal(picked.GetValue() * 3, player.currentScore);
        Assert.Equal("3.00", picked.multiplierTextValue.text);
        Assert.Equal(1, player.totalSpins);
        Assert.Equal(49, player.energy);
        Assert.Contains("ScoreValue: $ " + player.currentScore.ToString("n0"), play.Screen);
        Assert.Equal(2, play.Game.activeSpinners.Count(s => s.textValue.text.StartsWith("$") && s != picked));
        Assert.Contains("SpinButton [button]", play.Screen);
        // The picked spinner's type decides the new multiplier. GOOD raises 3 to 4 with
        // celebration particles, BAD resets it to 1, and any other type keeps 3.
        switch (picked.spinnerType)
        {
            case SpinnerController.SpinnerType.GOOD:
                Assert.Contains("MultiplierValue: 4.00", play.Screen);
                Assert.Contains("Particles: Celebration", play.Screen);
                break;
            case SpinnerController.SpinnerType.BAD:
                Assert.Contains("MultiplierValue: 1.00", play.Screen);
                Assert.Contains("Spin_Bad_Start", play.Screen);
                break;
            default:
                Assert.Contains("MultiplierValue: 3.00", play.Screen);
                Assert.Contains("Spin_Med", play.Screen);
                break;
        }
    }

    [Fact]
    public void NoEnergyStopsSpinsAndOffersTheAd()
    {
        using Play play = new Play(s => s.maxUserEnergy = 1).Start();
        // With a maximum of 1, the single spin uses all the energy and brings up the no-energy
        // message and the ad button.
        play.SpinAndPick(1);
        Assert.Contains("Message: NO MORE ENERGY", play.Screen);
        Assert.Contains("SecondEnergyButton [button]", play.Screen);

        // A spin at zero energy is refused: totalSpins stays at 1.
        play.Do("spin");
        play.Run(0.1f);
        Assert.Contains("EnergyValue: 0", play.Screen);
        Assert.Equal(1, play.Player("Tester").totalSpins);
    }

    [Fact]
    public void EnergyTimerCountsDownAndTheServerRegenerates()
    {
        using Play play = new Play(s => { s.maxUserEnergy = 2; s.energyRegenMilli = 2000; }).Start();
        // One spin leaves 1 of 2 energy, and the regeneration timer starts at 00:02 for 2000 ms.
        play.SpinAndPick(3);
        Text timer = play.scene.energy.energyTimerText;
        Assert.Equal("00:02", timer.text);
        while (timer.text == "00:02")
        {
            play.Run(0.05f);
        }

        // While unfocused, 1.1 seconds of real time pass with no game steps. On refocus the timer
        // has still caught up to 00:00.
        play.Do("focus off");
        Thread.Sleep(1100);
        play.Do("focus on");
        play.Run(0.05f);
        Assert.Equal("00:00", timer.text);

        // The polling loop allows up to 100 rounds, each one a 0.05-second step plus 30 ms of
        // sleep, for the server to regenerate. The timer is hidden once energy is full.
        for (int i = 0; i < 100 && !play.Screen.Contains("EnergyValue: 2"); i++)
        {
            play.Run(0.05f);
            Thread.Sleep(30);
        }
        Assert.Contains("EnergyValue: 2", play.Screen);
        Assert.DoesNotContain("EnergyTimer", play.Screen);
    }

    [Fact]
    public void RewardedAdGrantsBonusEnergy()
    {
        using Play play = new Play().Start();
        // A rewarded ad grants 10 bonus energy and shows one FlyingEnergy item per point. The
        // items and the message are gone within 3 seconds.
        play.Do("energy");
        play.Run(0.1f);
        Assert.Contains("Message: Reward Received", play.Screen);
        Assert.Contains("BonusEnergyValue: 10", play.Screen);
        Assert.Equal(10, play.Player("Tester").bonusEnergy);
        Assert.Equal(10, play.Screen.Split('\n').Count(l => l.StartsWith("FlyingEnergy")));
        play.Run(3f);
        Assert.DoesNotContain("Reward Received", play.Screen);
        Assert.DoesNotContain("FlyingEnergy", play.Screen);

        // A spin draws from bonus energy first, so bonus drops from 10 to 9 while energy stays at
        // 50.
        play.SpinAndPick(1);
        Assert.Equal(9, play.Player("Tester").bonusEnergy);
        Assert.Equal(50, play.Player("Tester").energy);
    }

    [Fact]
    public void BonusEnergyEndsInItsOwnMessageWhenFullNotLoadedOrClosedEarly()
    {
        using Play play = new Play(s => s.maxBonusEnergy = 10).Start();
        // A second AdsManager is created here before the stub's flags are changed.
        new GameObject("ReloadedAds").AddComponent<AdsManager>();
        play.Run(0.1f);
        // With failToLoad set, the request ends in the load-failure message and icon.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.failToLoad = true;
        play.Do("energy");
        Assert.Contains("Message: Could Not Load Ad", play.Screen);
        Assert.Contains("FailedIcon", play.Screen);

        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.failToLoad = false;
        // Closing the ad before the reward gives the cancel message and grants nothing.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.closeBeforeReward = true;
        play.Do("energy");
        Assert.Contains("Message: Canceled Reward", play.Screen);
        Assert.Equal(0, play.Player("Tester").bonusEnergy);

        // Both flags are cleared, so the next ad succeeds and fills bonus energy to its maximum of
        // 10. The request after that is refused with the maximum message.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.closeBeforeReward = false;
        play.Do("energy");
        play.Run(0.1f);
        play.Do("energy");
        Assert.Contains("Message: YOU HAVE RECEIVED THE HIGHEST POSSIBLE AMOUNT OF BONUS ENERGY", play.Screen);
    }

}

public class MoreJobTests
{
    /// <summary>
    /// Reads each child of a leaderboard container through its RankItemController, in child order,
    /// as "rank nickname score".
    /// </summary>
    static string[] Rows(GameObject container)
    {
        return container.transform.Cast<Transform>().Select(t => t.GetComponent<RankItemController>())
            .Select(r => r.rankText.text + " " + r.nicknameText.text + " " + r.scoreText.text).ToArray();
    }

    [Fact]
    public void LeaderboardsRankPlayersAgainstEachOther()
    {
        using Play play = new Play().Start("Alice");
        GameServer.Player alice = play.Player("Alice");
        alice.highScore = 900;
        alice.lowScore = -100;
        alice.highMultiplier = 4;
        // Bob starts on a fresh prefs file, so he registers as a second player on the same server.
        play.Start("Bob", Play.NewPrefs());
        LeaderboardManager boards = play.scene.leaderboards;

        play.Do("leaderboards");
        play.Run(0.1f);
        Assert.Contains("HighHeader: HIGH SCORE", play.Screen);
        // The top lists hold both players. The user containers hold only the current player's own
        // row, with his rank of 2.
        Assert.Equal(new[] { "1 Alice 900", "2 Bob 0" }, Rows(boards.highContainer));
        Assert.Equal(new[] { "1 Alice -100", "2 Bob 0" }, Rows(boards.lowContainer));
        Assert.Equal(new[] { "2 Bob 0" }, Rows(boards.userHighContainer));
        Assert.Equal(new[] { "2 Bob 0" }, Rows(boards.userLowContainer));

        play.Do("tab 3");
        play.Run(0.1f);
        Assert.Contains("SingleHeader: HIGHEST MULTIPLIER REACHED", play.Screen);
        // Bob's 1 here comes from the starting multiplier. The active tab is drawn #FFD600 and the
        // others #808080.
        Assert.Equal(new[] { "1 Alice 4", "2 Bob 1" }, Rows(boards.singleContainer));
        Assert.Equal(new[] { "2 Bob 1" }, Rows(boards.userSingleContainer));
        Assert.Contains("multiplierTab [button #FFD600]", play.Screen);
        Assert.Contains("highScoreTab [button #808080]", play.Screen);

        // Reopening tab 1 within the validity period still shows 900 rather than the new 1000, so
        // the first fetch is being reused.
        alice.highScore = 1000;
        play.Do("tab 1");
        play.Run(0.1f);
        Assert.Equal(new[] { "1 Alice 900", "2 Bob 0" }, Rows(boards.highContainer));

        alice.highMultiplier = 6;
        play.Do("tab 3");
        // A validity of -1 makes any cached board stale, so reopening fetches Alice's new
        // multiplier of 6.
        LeaderboardManager.leaderboardValidForSecs = -1;
        play.Do("closeleaderboards");
        play.Do("leaderboards");
        play.Run(0.1f);
        Assert.Equal(new[] { "1 Alice 6", "2 Bob 1" }, Rows(boards.singleContainer));

        // Tab 2 must now fetch from the stopped server, which gives the contact error.
        play.server.Stop();
        play.Do("tab 2");
        play.Run(0.1f);
        Assert.Contains("Message: UNABLE TO CONTACT SERVER", play.Screen);
    }

    [Fact]
    public void SettingsAreKeptAcrossRestarts()
    {
        using Play play = new Play().Start();
        play.Do("settings");
        play.Do("nickname Bobby");
        play.Run(0.1f);
        Assert.Contains("Message: OK", play.Screen);
        Assert.Contains("NicknameSubmit [button, disabled]", play.Screen);
        Assert.Equal("Bobby", play.server.Players.Single().nickname);
        // One 1800-second step re-enables the nickname submit button after a change.
        PlayerLoop.Step(1800f);
        Assert.Contains("NicknameSubmit [button]", play.Screen);

        play.Do("music");
        play.Do("effects");
        // Language 4 gives Italian labels. The music and effects toggles leave no Music in the
        // playing sounds and mute every effect source.
        play.Do("language 4");
        Assert.DoesNotContain("Music", play.Screen.Split('\n').First(l => l.StartsWith("Sounds")));
        Assert.True(play.Game.audioController.soundEffects.All(e => e.GetAudioSource().mute));

        // The restart reuses the same prefs file, so each setting must come back from it.
        play.Start(null);
        play.Do("settings");
        play.Run(0.05f);
        string screen = play.Screen;
        Assert.Contains("NicknameInput: [Bobby]", screen);
        Assert.Contains("MusicToggle: off", screen);
        Assert.Contains("SoundEffectsToggle: off", screen);
        Assert.Contains("LanguageList: ITALIAN (", screen);
        Assert.Contains("SpinButton: GIRARE", screen);
        Assert.Contains("Sounds: \n", screen);
    }

    [Fact]
    public void NicknameChangeIsCheckedAndLimitedDaily()
    {
        using Play play = new Play().Start("A");
        play.Do("settings");
        // An empty nickname and the unchanged current one are both marked red.
        play.Do("nickname ");
        Assert.Contains("NicknameInput: [] #FF0000", play.Screen);
        play.Run(2.1f);
        play.Do("nickname A");
        Assert.Contains("NicknameInput: [A] #FF0000", play.Screen);

        // Each accepted change is followed by 1800 seconds, which re-enables the submit button.
        foreach (string nickname in new[] { "B", "C" })
        {
            play.Do("nickname " + nickname);
            play.Run(0.1f);
            PlayerLoop.Step(1800f);
        }
        // After the changes to B and C, a change to D is refused: the form closes with the
        // daily-limit message and the server keeps C.
        play.Do("nickname D");
        play.Run(0.1f);
        Assert.DoesNotContain("NicknameInput", play.Screen);
        Assert.Contains("Message: YOU HAVE REACHED THE MAXIMUM NUMBER OF DAILY NICKNAME CHANGES", play.Screen);
        Assert.Equal("C", play.server.Players.Single().nickname);
    }

    [Fact]
    public void TenLanguagesTranslateEveryLabel()
    {
        using Play play = new Play().Start();
        play.Do("settings");
        play.Run(0.05f);
        // Each of the indexes 0 to 9 is checked against a fresh LanguageManager for that language,
        // across the spin button, the music label and the dropdown's second option.
        for (int language = 0; language < 10; language++)
        {
            play.Do("language " + language);
            LanguageManager expected = new LanguageManager(language);
            Assert.Equal(expected.GetLocalizedString(LanguageManager._string.spin), play.Game.spinButtonText.text);
            Assert.Contains("MusicLabel: " + expected.GetLocalizedString(LanguageManager._string.music), play.Screen);
            Assert.Equal(expected.GetLocalizedString(LanguageManager._string.english), play.scene.settings.languesDropdown.options[1].text);
        }
    }

    [Fact]
    public void AudioPlaysMutesSpringsAndStopsAtTheClipsEnd()
    {
        using Play play = new Play().Start();
        AudioController audio = play.Game.audioController;
        AudioSource reveal = audio.soundEffects[(int)AudioController._EffectIndex.Reveal].GetAudioSource();
        // The Reveal sound is enabled again at 0.6 seconds. It is still playing at 1.2 seconds and
        // stopped by 1.7, so the second call restarts the clip.
        audio.EnableSoundEffect((int)AudioController._EffectIndex.Reveal);
        Assert.True(reveal.isPlaying);
        play.Run(0.6f);
        audio.EnableSoundEffect((int)AudioController._EffectIndex.Reveal);
        play.Run(0.6f);
        Assert.True(reveal.isPlaying);
        play.Run(0.5f);
        Assert.False(reveal.isPlaying);

        AudioSource award = audio.soundEffects[(int)AudioController._EffectIndex.Award].GetAudioSource();
        // The Award volume rises, reaches 1 by 0.6 seconds, then falls again by 0.9.
        audio.EnableSoundEffect((int)AudioController._EffectIndex.Award);
        play.Run(0.1f);
        Assert.InRange(award.volume, 0.3f, 0.9f);
        play.Run(0.5f);
        Assert.Equal(1f, award.volume);
        play.Run(0.3f);
        Assert.InRange(award.volume, 0.1f, 0.9f);

        audio.MuteSoundEffects(true);
        Assert.True(reveal.mute);
        AudioSource music = audio.mainAudioSource[0].GetAudioSource();
        AudioSource crowd = audio.secondaryAudioSources[0].GetAudioSource();
        // While level audio is muted, PlaySecondaryAudio still reports true but nothing plays. The
        // toggle then starts both sources.
        audio.MuteLevelAudio(true);
        Assert.True(audio.PlaySecondaryAudio(0, true));
        Assert.False(music.isPlaying || crowd.isPlaying);
        audio.ToggleLevelAudio();
        Assert.True(music.isPlaying && crowd.isPlaying);
        // Index 1 is rejected for both secondary and main audio.
        Assert.False(audio.PlaySecondaryAudio(1, true));
        Assert.False(audio.SetMainAudioSource(1));
    }

    [Fact]
    public void AdsManagerShowsBannerInterstitialAndDisablesAds()
    {
        using Play play = new Play().Start();
        AdsManager ads = AdsManager.instance;
        GameObject container = new GameObject("AdContainer", typeof(RectTransform));
        container.SetActive(false);
        // Requesting a banner activates the hidden container and loads the banner at the bottom
        // position.
        ads.RequestBannerAd(container, true);
        GoogleMobileAds.Api.BannerView banner = Field<GoogleMobileAds.Api.BannerView>(ads, "bannerView");
        Assert.True(container.activeSelf);
        Assert.True(banner.loaded);
        Assert.Equal(GoogleMobileAds.Api.AdPosition.Bottom, banner.position);
        ads.RequestInterstitionalAd();
        Assert.True(Field<GoogleMobileAds.Api.InterstitialAd>(ads, "interstitialAd").shown);

        // DisableAds hides and destroys the banner. After that, asking for energy only shows the
        // loading message.
        ads.DisableAds();
        Assert.True(banner.hidden && banner.destroyed);
        Assert.False(ads.DisplayAds());
        play.Do("energy");
        Assert.Contains("Message: Loading Ad", play.Screen);
    }

    /// <summary>
    /// Reads a private instance field by reflection. A wrong name makes GetField return null, and
    /// the call then throws a NullReferenceException.
    /// </summary>
    static T Field<T>(object target, string name)
    {
        return (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }

    /// <summary>
    /// Searches every root object and its descendants. First throws InvalidOperationException when
    /// no object matches, which the Sparkles check relies on.
    /// </summary>
    static GameObject Find(string name)
    {
        return PlayerLoop.RootObjects.SelectMany(Tree).First(o => o.name == name);
    }

    /// <summary>
    /// Yields the root, then each child's subtree in child order: a depth-first preorder.
    /// </summary>
    static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject root)
    {
        return new[] { root }.Concat(root.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));
    }

    [Fact]
    public void VisualComponentsWorkFrameByFrame()
    {
        using Play play = new Play().Start(null);
        // The skybox is one of the two named materials.
        Assert.Contains(RenderSettings.skybox.name, new[] { "Day", "Night" });
        GameObject coin = Find("Coin");
        Transform moon = Find("Moon").transform;
        Vector3 moonStart = moon.position;
        Text logo = Find("Logo").GetComponent<Text>();
        Color logoStart = logo.color;
        // After half a second the logo colour has changed. The moon keeps 200 units from the coin
        // while moving vertically, the title magnet follows the coin's screen x, the coin has
        // turned and the tagline is scaled above 1.
        play.Run(0.5f);
        Assert.NotEqual(logoStart, logo.color);
        Assert.Equal(200f, Vector3.Distance(moon.position, coin.transform.position), 2);
        Assert.NotEqual(moonStart.y, moon.position.y);
        Assert.Equal(Camera.main.WorldToScreenPoint(coin.transform.position).x, Find("TitleMagnet").transform.position.x, 2);
        Assert.NotEqual(0f, coin.transform.eulerAngles.x);
        Assert.True(Find("Tagline").transform.localScale.x > 1f);

        // By 2.5 seconds the tagline is gone and no Sparkles object exists.
        play.Run(2f);
        Assert.DoesNotContain("Tagline", play.Screen);
        Assert.Throws<System.InvalidOperationException>(() => Find("Sparkles"));

        play.Do("newnickname Ann");
        play.Run(0.1f);
        // 1.1 seconds into a spin every placeholder animator is enabled with spin set. After
        // another 4 seconds the first gem has turned and every spin flag is cleared.
        play.Do("spin");
        play.Run(1.1f);
        Assert.True(play.Game.placeHolderAnimators.All(a => a.animator.enabled && a.animator.GetBool("spin")));
        Transform gem = play.Game.spinnerPlaceHolders[0].GetChild(0).GetComponent<SpinnerController>().rotators[0].transform;
        float gemStart = gem.eulerAngles.y;
        play.Run(4f);
        Assert.NotEqual(gemStart, gem.eulerAngles.y);
        Assert.True(play.Game.placeHolderAnimators.All(a => !a.animator.GetBool("spin")));
    }
}
