/*
 * Tests single components outside the battle. Each test builds its own inactive object tree, sets
 * the fields the scene would otherwise wire, activates it and moves time with host commands or
 * Engine.Step. Covered are the typing game's scoring and events, the timer, a particle pool, the
 * image fader, the video handler, scene switching, the text printer and the registration of the
 * generated Lua initer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using XLua;
using XLua.CSObjectWrap;
using Xunit;

public class ComponentTests : GameTest
{
    /// <summary>
    /// Makes an inactive UI root holding T and a child label, and lets the caller hook the label
    /// into the component. The result is still inactive, so more fields can be set before it wakes.
    /// </summary>
    T Labelled<T>(string name, Action<T, TextMeshProUGUI> set) where T : Component
    {
        var go = Obj(name, null, true);
        var component = go.AddComponent<T>();
        set(component, Obj("label", go, true).AddComponent<TextMeshProUGUI>());
        return component;
    }

    [Fact]
    public void TypingScoresByStreakBreaksItOnAWrongKeyOrASecondIdleAndEnds()
    {
        var game = Labelled<typing>("typing game", (t, label) => t.defaultText = label);
        game.scoreText = Obj("score", game.gameObject, true).AddComponent<TextMeshProUGUI>();
        game.streakText = Obj("streak", game.gameObject, true).AddComponent<TextMeshProUGUI>();
        int right = 0, wrong = 0, over = 0;
        game.inputIsCorrect.AddListener(() => right++);
        game.inputIsWrong.AddListener(() => wrong++);
        game.onGameOver.AddListener(() => over++);
        game.gameObject.SetActive(true);
        // The numbers fit a score that grows by ten times the streak: T scores 10 and h scores 20,
        // making 30 at a streak of 2.
        Do("type Th");
        Assert.Equal(("30", "2"), (game.scoreText.text, game.streakText.text));
        // The wrong x drops the streak to 0. Then e adds 10 for 40, the idle second breaks the
        // streak, and the space scores 10 at streak 1, giving 50.
        Do("type x");
        Assert.Equal("0", game.streakText.text);
        Do("type e", "wait 1", "type  ");
        Assert.Equal(("50", "1"), (game.scoreText.text, game.streakText.text));
        Assert.StartsWith("<color=#FFEB04FF>T</color>", game.defaultText.text);
        // The rest of the sentence is 40 correct characters, so with T, h, e and the space there
        // are 44 correct inputs, one wrong one and a single game over.
        Do("type quick brown fox jumps over the lazy dog.", "wait 1");
        Assert.Equal((44, 1, 1), (right, wrong, over));
    }

    [Fact]
    public void TimerCountsWholeSecondsAndRestarts()
    {
        var timer = Labelled<Timer>("timer", (t, label) => t.tmp_timer = label);
        timer.gameObject.SetActive(true);
        // The label shows whole seconds: 3.1 seconds reads 3, and one second after the reset it
        // reads 1.
        Do("wait 3.1");
        Assert.Equal("3", timer.tmp_timer.text);
        timer.resetTimer();
        Do("wait 1");
        Assert.Equal("1", timer.tmp_timer.text);
    }

    [Fact]
    public void ShakeSwaysAPoolOfParticlesAndRecyclesEachAfterItsLifetime()
    {
        var prefab = Obj("drop");
        prefab.AddComponent<ParticleSystem>();
        var rain = Obj("rain").AddComponent<shake>();
        rain.particlePrefab = prefab;
        rain.particleTotalCount = 5;
        rain.generateY = 4;
        rain.minLifetime = rain.maxLifetime = 0.5f;
        rain.gameObject.SetActive(true);
        // One engine step is enough to fill the pool. Particles start stopped, at the set height
        // and within ten units either side on x.
        Engine.Step();
        Assert.Equal(5, rain.transform.childCount);
        var first = rain.transform.GetChild(0);
        Assert.Equal("Particle_0", first.name);
        Assert.False(first.GetComponent<ParticleSystem>().isPlaying);
        Assert.InRange(first.position.x, -10f, 10f);
        Assert.Equal(4, first.position.y);
        // After the half-second lifetime the first particle plays and the child count is still 5,
        // so particles are reused rather than made again.
        Do("wait 0.5");
        Assert.True(first.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(5, rain.transform.childCount);
    }

    [Fact]
    public void ImgConfigFadesOnEnableAndDisableAndFollowsSetActive()
    {
        var go = Obj("cg");
        var image = go.AddComponent<Image>();
        // Starting at alpha 0 lets the enable fade be seen reaching 1 within 0.3 seconds.
        image.color = new Color(1, 1, 1, 0);
        go.AddComponent<imgConfig>().imgtag = DialogManager.imgTag.cg;
        go.SetActive(true);
        Do("wait 0.3");
        Assert.Equal(1, image.color.a);
        go.SetActive(false);
        Do("wait 0.3");
        Assert.Equal(0, image.color.a);
        go.SetActive(true);
        Do("wait 0.3");
        // The set_active event with false disables the image as well as fading it out, and true
        // enables it and fades it back in.
        MainProgram.Instance.eventMgr.TriggerEvent("set_active", false);
        Do("wait 0.3");
        Assert.False(image.enabled);
        Assert.Equal(0, image.color.a);
        MainProgram.Instance.eventMgr.TriggerEvent("set_active", true);
        Do("wait 0.3");
        Assert.True(image.enabled);
        Assert.Equal(1, image.color.a);
    }

    [Fact]
    public void HandleVedioPlaysPausesRewindsAndQuitsAtTheEnd()
    {
        var go = Obj("video");
        var player = go.AddComponent<VideoPlayer>();
        player.length = 1;
        var video = go.AddComponent<handleVedio>();
        go.SetActive(true);
        Engine.Step();
        // A one-second clip reaches frame 25 after half a second. A pause holds that frame and a
        // stop rewinds to 0.
        video.PlayVideo();
        Do("wait 0.5");
        video.PauseVideo();
        Assert.Equal(25, player.frame);
        Do("wait 0.5");
        Assert.Equal(25, player.frame);
        video.StopVideo();
        Assert.Equal(0, player.frame);
        // Played again from the start, the clip has not ended at 0.9 seconds. Once it passes its
        // one-second length, the handler quits the application.
        video.PlayVideo();
        Do("wait 0.9");
        Assert.False(Application.isQuitting);
        Do("wait 0.2");
        Assert.True(Application.isQuitting);
    }

    [Fact]
    public void SceneSwitcherLoadsTheNamedScene()
    {
        Obj("switcher").AddComponent<SceneSwitcher>().SwitchToScene("menu");
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PrinterGetTextPrintsItsInfoOrItsOwnTextOnEnable()
    {
        // One printer takes its text from the info field and the other from its own label, set
        // before enabling. Each shows the first character at once and the whole text after 0.1
        // seconds.
        var fromInfo = Labelled<PrinterGetText>("info", (p, label) => p.GetFromInspecter = true);
        fromInfo.info = "你好";
        var fromText = Labelled<PrinterGetText>("tmp", (p, label) => { p.GetFromTMP = true; label.text = "早安"; });
        fromInfo.gameObject.SetActive(true);
        Assert.Equal("你", fromInfo.GetComponentInChildren<TextMeshProUGUI>().text);
        Do("wait 0.1");
        Assert.Equal("你好", fromInfo.GetComponentInChildren<TextMeshProUGUI>().text);
        fromText.gameObject.SetActive(true);
        Assert.Equal("早", fromText.GetComponentInChildren<TextMeshProUGUI>().text);
        Do("wait 0.1");
        Assert.Equal("早安", fromText.GetComponentInChildren<TextMeshProUGUI>().text);
        // A printer with neither source selected logs a message instead.
        Labelled<PrinterGetText>("none", (p, label) => { }).gameObject.SetActive(true);
        Assert.Contains("未选定", logs);
    }

    [Fact]
    public void TheGeneratedIniterHandsItsInitToLuaEnvWhenFirstUsed()
    {
        // Running the class constructor is what registers the generated Init with LuaEnv. The
        // private static initer list is then read by reflection to find it.
        RuntimeHelpers.RunClassConstructor(typeof(XLua_Gen_Initer_Register__).TypeHandle);
        var initers = (List<Action<LuaEnv, ObjectTranslator>>)typeof(LuaEnv).GetField("initers", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
        Assert.Contains(initers, i => i.Method.DeclaringType == typeof(XLua_Gen_Initer_Register__) && i.Method.Name == "Init");
        // A new LuaEnv runs every registered initer, so the test fails if Init throws.
        new LuaEnv();
    }
}
