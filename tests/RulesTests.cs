/*
 * xUnit tests for the game's JSON reader, localization, multiplier and energy rules, shuffling,
 * spinner count-up, network error messages and several visual components. Tests that need a
 * running scene use the disposable Play harness: `Start` returns it, `Run` advances it and
 * `Screen` is a text snapshot searched with Contains. Frame-driven components advance only through
 * the static PlayerLoop, stepped with fixed deltas after `Reset`. That loop and
 * `CultureInfo.CurrentCulture` are process-wide, so the assembly attribute below turns off
 * parallel test runs.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MyJSONTests
{
    [Fact]
    public void ReadsNestedObjectsArraysNumbersAndNull()
    {
        // The culture is switched to German, where the decimal separator is a comma, so reading
        // 1.5 from "RATE" shows that number parsing does not follow the current culture. The
        // original culture is restored right after parsing so the asserts and later tests run
        // under it.
        CultureInfo device = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        MyJSON json = new MyJSON().Initialize("{\"status\":\"ok\",\"config\":{\"MAX\":50,\"RATE\":1.5},\"list\":[{\"n\":\"a\"},{\"n\":\"b\"}],\"nothing\":null,\"neg\":-300,\"none\":[]}");
        CultureInfo.CurrentCulture = device;

        Assert.Equal("ok", json.GetObject("status").GetString());
        Assert.Equal(50, json.GetObject("config").GetObject("MAX").GetInt());
        Assert.Equal(1.5f, json.GetObject("config").GetObject("RATE").GetFloat(0f));
        Assert.Equal(new[] { "a", "b" }, json.GetObject("list").GetArray().ConvertAll(o => o.GetObject("n").GetString()));
        // A JSON null is read back as a null object, not as an empty value.
        Assert.Null(json.GetObject("nothing"));
        Assert.Equal(-300, json.GetObject("neg").GetInt());
        // "status" holds a string, so GetInt returns the supplied default, 7.
        Assert.Equal(7, json.GetObject("status").GetInt(7));
        // An empty JSON array yields an empty list rather than null.
        Assert.Empty(json.GetObject("none").GetArray());
    }
}

public class LanguageManagerTests
{
    [Fact]
    public void FallsBackToEnglishAndUnknownStrings()
    {
        // No language is selected until ChangeLanguage is called, so `index` is still null here.
        LanguageManager languages = new LanguageManager(42);
        Assert.Null(languages.index);

        languages.ChangeLanguage(LanguageManager.Languages.English);
        Assert.Equal("SPIN", languages.GetLocalizedString(LanguageManager._string.spin));
        // An id with no entry returns the placeholder "?????".
        Assert.Equal("?????", languages.GetLocalizedString(99));

        // The int overload takes the enum's numeric value. German then maps string 0, `spin`, to
        // "DREHEN".
        languages.ChangeLanguage((int)LanguageManager.Languages.German);
        Assert.Equal("DREHEN", languages.GetLocalizedString(0));
        // After the out-of-range value -1, the assertion shows the text is still German.
        languages.ChangeLanguage(-1);
        Assert.Equal("DREHEN", languages.GetLocalizedString(LanguageManager._string.spin));
    }
}

public class GameRulesTests
{
    [Fact]
    public void MultiplierRisesOnGoodResetsOnBadAndStarsFromFive()
    {
        using Play play = new Play().Start();
        MultiplierController multiplier = play.Game.multiplierController;
        // GOOD raises the multiplier to 2, MED leaves it at 2 and BAD drops it to 1.
        // GetLastMultiplier still reports 2, the value from before the drop.
        Assert.Equal(2f, multiplier.UpdateMultiplier(SpinnerController.SpinnerType.GOOD));
        Assert.Equal(2f, multiplier.UpdateMultiplier(SpinnerController.SpinnerType.MED));
        Assert.Equal(1f, multiplier.UpdateMultiplier(SpinnerController.SpinnerType.BAD));
        Assert.Equal(2f, multiplier.GetLastMultiplier());

        // The numeric overload sets the value directly. At 5 the screen shows it with two decimals
        // and the star particles.
        multiplier.UpdateMultiplier(5);
        Assert.Contains("MultiplierValue: 5.00", play.Screen);
        Assert.Contains("Particles: Stars", play.Screen);
        // Dropping to 4 turns star emission off, and the last multiplier stays 5.
        multiplier.UpdateMultiplier(4);
        Assert.False(play.Game.starEmission.enabled);
        Assert.Equal(5f, multiplier.GetLastMultiplier());
    }

    [Fact]
    public void EnergyShowsBonusTimerAndTheSecondButton()
    {
        using Play play = new Play().Start();
        EnergyController energy = play.scene.energy;
        // The timer rounds rather than truncates: 59.6 s shows as 01:00, 125.2 s as 125 s, or
        // 02:05, and a negative time clamps to 00:00.
        energy.UpdateLevelTimer(59.6f);
        Assert.Equal("01:00", energy.energyTimerText.text);
        energy.UpdateLevelTimer(125.2f);
        Assert.Equal("02:05", energy.energyTimerText.text);
        energy.UpdateLevelTimer(-3f);
        Assert.Equal("00:00", energy.energyTimerText.text);

        // The third argument is a round-trip ("o") timestamp. After PreUpdateEnergy the screen
        // shows bonus energy 1, energy 3 and the timer.
        energy.UpdateEnergy(3, 2, System.DateTime.Now.ToString("o"));
        energy.PreUpdateEnergy();
        Assert.Contains("BonusEnergyValue: 1", play.Screen);
        Assert.Contains("EnergyValue: 3", play.Screen);
        Assert.Contains("EnergyTimer", play.Screen);

        // With no energy and an empty timestamp, the total is 0. The second energy button and the
        // no-energy message appear, and the bonus display is removed.
        energy.UpdateEnergy(0, 0, "");
        Assert.Equal(0, energy.GetTotalAvailableEnergy());
        Assert.Contains("SecondEnergyButton", play.Screen);
        Assert.Contains("Message: NO MORE ENERGY", play.Screen);
        Assert.DoesNotContain("BonusEnergyValue", play.Screen);

        // Refilling to 50 removes the second button, the message and the timer.
        energy.UpdateEnergy(50, 0, "");
        Assert.DoesNotContain("SecondEnergyButton", play.Screen);
        Assert.DoesNotContain("NO MORE ENERGY", play.Screen);
        Assert.DoesNotContain("EnergyTimer", play.Screen);
    }

    [Fact]
    public void ShuffleIsAPermutation()
    {
        // Shuffle is random, so 20 runs are checked. Each result, once sorted, must be exactly 0
        // through 4.
        for (int i = 0; i < 20; i++)
        {
            int[] shuffled = GameManager.Shuffle(5);
            System.Array.Sort(shuffled);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, shuffled);
        }
        Assert.Equal(new[] { 0 }, GameManager.Shuffle(1));
    }

    /// <summary>
    /// Both rows fit a shown value of range × multiplier × 100: 3 × 3 → $900 and -2 × 2.5 → $-500.
    /// </summary>
    [Theory]
    [InlineData(3f, 3f, "$900")]
    [InlineData(-2f, 2.5f, "$-500")]
    public void SpinnerCountsToItsMultipliedValue(float range, float multiplier, string shown)
    {
        PlayerLoop.Reset();
        GameObject obj = new GameObject("Spinner");
        SpinnerController spinner = obj.AddComponent<SpinnerController>();
        spinner.textValue = obj.AddComponent<Text>();
        spinner.multiplierContainer = new GameObject("Badge");
        spinner.multiplierTextValue = spinner.multiplierContainer.AddComponent<Text>();
        // A range with equal ends makes GenerateValue deterministic.
        spinner.spinnerRange = new Vector2(range, range);
        spinner.GenerateValue();
        spinner.DisplayMultiplier(multiplier);
        // The badge text uses two decimals, so 2.5 shows as "2.50".
        Assert.Equal(multiplier.ToString("0.00"), spinner.multiplierTextValue.text);
        // After two 0.02 s frames the count-up has not reached its final text. After 100 more
        // frames, 2 s, it has.
        PlayerLoop.Step(0.02f);
        PlayerLoop.Step(0.02f);
        Assert.NotEqual(shown, spinner.textValue.text);
        for (int i = 0; i < 100; i++)
        {
            PlayerLoop.Step(0.02f);
        }
        Assert.Equal(shown, spinner.textValue.text);
    }

    [Fact]
    public void NetworkManagerTurnsFailuresIntoTheGamesMessages()
    {
        using Play play = new Play().Start();
        NetworkManager network = play.Game.networkManager;
        // `failure` records each request's outcome: "ok" on success, otherwise the message passed
        // to the error callback.
        string failure = null;
        void Post(string body)
        {
            failure = null;
            // Post clears the previous outcome, then runs the harness for 0.05 s so the coroutine
            // can finish.
            network.StartCoroutine(network.StartPostRequest("api/users/nickname", body, json => failure = "ok", message => failure = message));
            play.Run(0.05f);
        }

        // A body encrypted with a key the server does not share is rejected with "BAD SERVER
        // REQUEST".
        network.aesKey = "another key";
        Post(network.PackageAesRequestBody(new SettingsManager.NicknameRequest("Eve")));
        Assert.Equal("BAD SERVER REQUEST", failure);
        network.aesKey = play.server.key;
        // The correct key with an unknown public token is rejected the same way.
        network.SetPublicToken("unknown");
        Post(network.PackageAesRequestBody(new SettingsManager.NicknameRequest("Eve")));
        Assert.Equal("BAD SERVER REQUEST", failure);

        // The replacement listener takes the server's URL before the server stops, but it starts
        // only after the first Post. That Post therefore finds nothing listening and reports
        // "UNABLE TO CONTACT SERVER".
        System.Net.HttpListener notJson = new System.Net.HttpListener();
        notJson.Prefixes.Add(play.server.Url);
        play.server.Stop();
        Post("{}");
        Assert.Equal("UNABLE TO CONTACT SERVER", failure);
        notJson.Start();
        // The listener answers one request with HTML instead of JSON, which is reported as "UNABLE
        // TO PROCESS SERVER RESPONSE".
        notJson.GetContextAsync().ContinueWith(t =>
        {
            byte[] page = System.Text.Encoding.UTF8.GetBytes("<html>busy</html>");
            t.Result.Response.OutputStream.Write(page, 0, page.Length);
            t.Result.Response.Close();
        });
        Post("{}");
        notJson.Close();
        Assert.Equal("UNABLE TO PROCESS SERVER RESPONSE", failure);
    }
}

public class VisualRulesTests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test here starts with a fresh
    /// PlayerLoop.
    /// </summary>
    public VisualRulesTests()
    {
        PlayerLoop.Reset();
    }

    /// <summary>
    /// Advances the loop by `frames` steps of `deltaTime` each; 50 default frames are 1 s.
    /// </summary>
    static void Run(int frames, float deltaTime = 0.02f)
    {
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.Step(deltaTime);
        }
    }

    [Fact]
    public void WiggleTurnsAtItsLimits()
    {
        // At 0.02 s a frame, rotation moves 2° per frame against a 10° limit and translation moves
        // 1 unit against a 5-unit limit. The extremes may overshoot by one step, hence the 12.1
        // and 6.1 bounds over 200 frames, or 4 s.
        Wiggle wiggle = new GameObject("Wiggle").AddComponent<Wiggle>();
        wiggle.applyRoation = true;
        wiggle.zRotationSpeed = 100f;
        wiggle.maxZRotation = 10f;
        wiggle.translate = true;
        wiggle.xTranslateSpeed = 50f;
        wiggle.maxXTranslateDif = 5f;
        float minZ = 0f, maxZ = 0f, minX = 0f, maxX = 0f;
        for (int i = 0; i < 200; i++)
        {
            Run(1);
            float z = wiggle.transform.eulerAngles.z;
            // `eulerAngles` reports 0 to 360, so angles above 180 are mapped to negatives to get
            // the low extreme.
            z = z > 180f ? z - 360f : z;
            minZ = System.Math.Min(minZ, z);
            maxZ = System.Math.Max(maxZ, z);
            minX = System.Math.Min(minX, wiggle.transform.localPosition.x);
            maxX = System.Math.Max(maxX, wiggle.transform.localPosition.x);
        }
        Assert.InRange(maxZ, 10f, 12.1f);
        Assert.InRange(minZ, -12.1f, -10f);
        Assert.InRange(maxX, 5f, 6.1f);
        Assert.InRange(minX, -6.1f, -5f);
    }

    [Fact]
    public void ColorManipulatorStepsUpDownAndBackForth()
    {
        ColorManipulator colors = new GameObject("Colors").AddComponent<ColorManipulator>();
        // Under the default algorithm, successive calls turn (252,3,0) into (255,3,0), then
        // (255,0,0), then (255,0,5).
        Color32 color = colors.GetColor(new Color32(252, 3, 0, 255));
        Assert.Equal((255, 3, 0), (color.r, color.g, color.b));
        color = colors.GetColor(color);
        Assert.Equal((255, 0, 0), (color.r, color.g, color.b));
        color = colors.GetColor(color);
        Assert.Equal((255, 0, 5), (color.r, color.g, color.b));

        colors.algorithm = ColorManipulator.ColorManipulatorType.BackForth;
        colors.backForth1 = new Color32(10, 10, 10, 255);
        colors.backForth2 = new Color32(12, 10, 10, 255);
        // In BackForth mode a colour that is off the path snaps to backForth1. Two more calls
        // reach backForth2, and the next call heads back, giving red 11.
        color = colors.GetColor(new Color32(9, 11, 10, 255));
        Assert.Equal((10, 10, 10), (color.r, color.g, color.b));
        color = colors.GetColor(colors.GetColor(color));
        Assert.Equal((12, 10, 10), (color.r, color.g, color.b));
        color = colors.GetColor(color);
        Assert.Equal(11, color.r);
    }

    [Fact]
    public void TextAnimatorAndParticleAutoDestroyEndTheirObjects()
    {
        // The animation lasts 1 s. After 25 frames, 0.5 s, the label is halfway: x 50 of 100 and
        // alpha 0.5 toward 0. By 1.1 s the object is destroyed, and destroyed objects compare
        // equal to null.
        GameObject label = new GameObject("Label");
        Text text = label.AddComponent<Text>();
        TextAnimator animator = label.AddComponent<TextAnimator>();
        animator.animationDuration = 1f;
        animator.changePosition = true;
        animator.finalXPositionDisplacement = 100;
        animator.changeColor = true;
        animator.finalColor = new Color(0f, 0f, 0f, 0f);
        Run(25);
        Assert.Equal(50f, label.transform.localPosition.x, 0);
        Assert.Equal(0.5f, text.color.a, 1);
        Run(30);
        Assert.True(label == null);

        // Without looping, with 1 s duration and 1 s lifetime, the burst still exists at 1.8 s and
        // is gone by 2.04 s. The object with no particle system is gone within 1.8 s.
        ParticleSystem particles = new GameObject("Burst").AddComponent<ParticleSystem>();
        particles.loop = false;
        particles.duration = 1f;
        particles.startLifetime = 1f;
        particles.Play();
        particles.gameObject.AddComponent<ParticleSystemAutoDestroy>();
        GameObject empty = new GameObject("Empty");
        empty.AddComponent<ParticleSystemAutoDestroy>();
        Run(90);
        Assert.True(empty == null);
        Assert.False(particles == null);
        Run(12);
        Assert.True(particles == null);
    }

    [Fact]
    public void ThermometerSizesToTheValue()
    {
        // Start is called explicitly so the component sees the 40×200 size. The meter then scales
        // it by value/max: with the absolute value, -5/10 gives height 100. Without it, it gives
        // sizeDelta.y -100. Horizontally, 5/10 of width 40 gives 20.
        ThermometerController meter = new GameObject("Meter").AddComponent<ThermometerController>();
        meter.thermometer = (RectTransform)new GameObject("Fill", typeof(RectTransform)).transform;
        meter.thermometer.sizeDelta = new Vector2(40f, 200f);
        meter.Start();
        meter.ManipulaterMeter(-5f, 10f);
        Assert.Equal(100f, meter.thermometer.rect.height);
        meter.useAbsoluteValue = false;
        meter.ManipulaterMeter(-5f, 10f);
        Assert.Equal(-100f, meter.thermometer.sizeDelta.y);
        meter.isVerticle = false;
        meter.ManipulaterMeter(5f, 10f);
        Assert.Equal(20f, meter.thermometer.rect.width);
    }

    [Fact]
    public void ObjectSorterAndTabManagerOrderSiblings()
    {
        Transform parent = new GameObject("Parent").transform;
        Transform other = new GameObject("Other").transform;
        GameObject[] tabs = { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        foreach (GameObject tab in tabs)
        {
            tab.transform.SetParent(parent);
            tab.AddComponent<Image>();
        }
        // Returns the children's names in sibling order.
        string Order() => string.Join("", parent.Cast<Transform>().Select(t => t.name));

        ObjectSorter sorter = tabs[1].AddComponent<ObjectSorter>();
        // MoveToFront makes B the last sibling and MoveToBack the first. Position 1 restores ABC.
        sorter.MoveToFront();
        Assert.Equal("ACB", Order());
        sorter.MoveToBack();
        Assert.Equal("BAC", Order());
        sorter.MoveToSiblingPosition(1);
        Assert.Equal("ABC", Order());
        Assert.Equal(1, sorter.GetSiblingIndex());

        TabManager manager = parent.gameObject.AddComponent<TabManager>();
        manager.tabs = tabs;
        manager.selectedColor = Color.red;
        manager.unsulectedColor = Color.black;
        // Selecting tab 0 reorders siblings to CBA, colours A with the selected colour and the
        // other tabs with the unselected one.
        manager.TabSelected(0);
        Assert.Equal("CBA", Order());
        Assert.Equal(Color.red, tabs[0].GetComponent<Image>().color);
        Assert.Equal(Color.black, tabs[2].GetComponent<Image>().color);

        // With a target transform, MoveToFront reparents B under it, leaving C and A under the old
        // parent.
        sorter.MoveToFront(other);
        Assert.Equal(other, tabs[1].transform.parent);
        Assert.Equal("CA", Order());
    }

    [Fact]
    public void AnimationStarterEnablesAtRandomAndToggles()
    {
        GameObject obj = new GameObject("Animated");
        AnimationStarter starter = obj.AddComponent<AnimationStarter>();
        starter.animator = obj.AddComponent<Animator>();
        starter.animator.enabled = false;
        starter.parameterName = "open";
        starter.enableAtRandom = true;
        starter.repeateEnableAtRandom = true;
        // The delay is drawn from 1 to 2 s. The animator is still off at 0.9 s and is on once 3 s
        // have passed.
        starter.randomRangeSecs = new Vector2(1f, 2f);
        Run(1, 0.9f);
        Assert.False(starter.animator.enabled);
        Run(21, 0.1f);
        Assert.True(starter.animator.enabled);

        // With repeat on, disabling the animator starts another random wait, so it is on again
        // within 2.1 s.
        starter.DisableAnimator();
        Assert.False(starter.animator.enabled);
        Run(21, 0.1f);
        Assert.True(starter.animator.enabled);

        // Both toggles flip the "open" bool: the first sets it true and the named one sets it back
        // to false.
        starter.ToggleAnimation();
        Assert.True(starter.animator.GetBool("open"));
        starter.ToogleAnimation("open");
        Assert.False(starter.animator.GetBool("open"));
    }

    [Fact]
    public void RewardPopupFliesToItsTargetAndEnds()
    {
        GameObject popup = new GameObject("Popup");
        popup.AddComponent<Text>();
        GoodMedSelectedAnimation flight = popup.AddComponent<GoodMedSelectedAnimation>();
        // Equal min and max speeds fix the speed at 1000. After 3 frames, 0.06 s, the popup has
        // moved part of the way to x 1000, begun fading and kept a scale above 0.3. It is
        // destroyed within the next 60 frames.
        flight.targetPosition = new Vector2(1000f, 0f);
        flight.minSpeed = 1000f;
        flight.maxSpeed = 1000f;
        flight.currentColor = Color.white;
        Run(3);
        float x = popup.transform.position.x;
        Assert.InRange(x, 1f, 900f);
        Assert.InRange(popup.GetComponent<Text>().color.a, 0.71f, 1f);
        Assert.True(popup.transform.localScale.x > 0.3f);
        Run(60);
        Assert.True(popup == null);
    }
}
