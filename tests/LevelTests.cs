/*
 * Drives a running level through the GameTest base and checks how it reacts. Do plays scripted
 * input steps: holding and releasing keys, pressing keys, touching and leaving named objects, and
 * waiting seconds. Find, Text, scene and logs read back components, label text, scene objects and
 * logged messages. The tests cover player movement and animation, the baker's slowdown, collecting
 * beans, baking toward the goal, the win panel, the effect and music sources, and bundle lookups.
 */
using Framework;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// These are lookups rather than cached fields, so each read after a Do step sees the current
    /// component.
    /// </summary>
    Rigidbody2D Body => Find<Rigidbody2D>("player");
    Animator Animator => Find<Animator>("player");
    AudioSource Effects => Find<AudioSource>("effects");
    AudioSource Music => Find<AudioSource>("global");

    [Fact]
    public void ArrowsMoveFlipAndAnimateThePlayerWithUpWinningOverDown()
    {
        // Right gives x = 5, and with up and down both held the expected y = 3, so up wins. A
        // localScale.x of 1 means the player faces right.
        Do("hold RightArrow", "hold UpArrow", "hold DownArrow");
        Assert.Equal(new Vector2(5, 3), Body.velocity);
        Assert.Equal(1, scene.player.transform.localScale.x);
        Assert.True(Animator.GetBool("walk"));
        Assert.True(Animator.GetBool("jump"));
        Assert.Equal(3, Animator.GetFloat("y_velocity"));
        // Down is still held and left is added, so velocity becomes (-5, -3) and the scale flips
        // to -1.
        Do("release RightArrow", "release UpArrow", "hold LeftArrow");
        Assert.Equal(new Vector2(-5, -3), Body.velocity);
        Assert.Equal(-1, scene.player.transform.localScale.x);
        Assert.Equal(-3, Animator.GetFloat("y_velocity"));
        Do("release LeftArrow", "release DownArrow");
        Assert.Equal(new Vector2(0, 0), Body.velocity);
        Assert.False(Animator.GetBool("walk"));
        Assert.False(Animator.GetBool("jump"));
    }

    [Fact]
    public void TheUnsafeBakerHurtsHalvingTheSpeedForAboutFiveSecondsEvenTwice()
    {
        // Touching the baker without the glove halves the speed from 5 to 2.5.
        Do("touch baker", "hold RightArrow");
        Assert.Equal(2.5f, Body.velocity.x);
        // The second touch comes at t = 2, and t reaches 4.9 here, then 5.1. The speed stays 2.5
        // past the first touch's five seconds, so the second hurt restarts the timer. It returns
        // to 5 at t = 7.1, which is 5.1 s after the second touch.
        Do("leave baker", "wait 2", "touch baker", "wait 2.9");
        Assert.Equal(2.5f, Body.velocity.x);
        Do("wait 0.2");
        Assert.Equal(2.5f, Body.velocity.x);
        Do("wait 2");
        Assert.Equal(5, Body.velocity.x);
    }

    [Fact]
    public void FBesideABeanCountsItAndHidesIt()
    {
        // F pressed before touching and after leaving counts nothing. Only F pressed while
        // touching the bean counts it.
        Do("key F", "touch bean1", "leave bean1", "key F");
        Assert.Equal(0, scene.beans.beanCount);
        Do("touch bean1", "key F");
        Assert.Equal(1, scene.beans.beanCount);
        Assert.Equal("1", Text("count"));
        Assert.Equal("poka01", Effects.clip.name);
        Assert.Null(GameObject.Find("bean1"));
    }

    [Fact]
    public void TheGloveMakesTheBakerSafeAndZBakesRaisingTheGoalOnlyWhenReached()
    {
        var bar = Find<barCounter>("bar");
        // Wearing the glove, touching the baker leaves moveSpeed at 5. Z with no beans plays
        // "bake" but does not open the bar.
        Do("touch glove", "touch baker", "key Z");
        Assert.Equal("bake", Effects.clip.name);
        Assert.Equal(5, Find<CharacterController>("player").moveSpeed);
        Assert.False(bar.canLeave);
        // With two beans, Z spends them: count and label return to 0 and canLeave turns true.
        Do("touch bean1", "key F", "touch bean2", "key F", "key Z");
        Assert.Equal(0, scene.beans.beanCount);
        Assert.Equal("0", Text("count"));
        Assert.True(bar.canLeave);
    }

    [Fact]
    public void ZAtTheBarShowsTheWinPanelOnlyAfterTheGoal()
    {
        Do("touch bar", "key Z");
        Assert.False(scene.win.activeSelf);
        // The bar is still touched from the first step. The panel shows only after the two-bean
        // bake and a further Z.
        Do("touch bean1", "key F", "touch bean2", "key F", "touch glove", "touch baker", "key Z", "key Z");
        Assert.True(scene.win.activeSelf);
    }

    [Fact]
    public void EffectsAndThePlatformPlayTheirTriggerclipOnEffects()
    {
        // The event's argument is the clip name played on the effects source.
        MainProgram.Instance.eventMgr.TriggerEvent("effectTrigger", "glove");
        Assert.Equal("glove", Effects.clip.name);
        Assert.True(Effects.isPlaying);
        Do("touch platform");
        Assert.Equal("power_point2", Effects.clip.name);
    }

    [Fact]
    public void MusicPlaysBeforeAnyEffectAndPausesUnpausesAndStops()
    {
        var events = MainProgram.Instance.eventMgr;
        // PlayBGM takes a clip name or one of pause, unpause and stop. StopBGM needs no argument.
        events.TriggerEvent("PlayBGM", "theme");
        Assert.Equal("theme", Music.clip.name);
        Assert.True(Music.isPlaying);
        events.TriggerEvent("PlayBGM", "pause");
        Assert.False(Music.isPlaying);
        events.TriggerEvent("PlayBGM", "unpause");
        Assert.True(Music.isPlaying);
        events.TriggerEvent("PlayBGM", "stop");
        Assert.False(Music.isPlaying);
        events.TriggerEvent("PlayBGM", "theme");
        events.TriggerEvent("StopBGM");
        Assert.False(Music.isPlaying);
    }

    [Fact]
    public void BundleLookupsTypedUntypedUnknownAndUnloading()
    {
        var loader = MainProgram.Instance.aBloaderMgr;
        // Untyped lookups return the raw asset. A typed lookup with the wrong type returns null
        // and logs an error, as does an unknown name.
        Assert.IsType<AudioClip>(loader.getAsset("triggerclip", "bake"));
        Assert.Equal("character", loader.getAsset<UnityEngine.U2D.SpriteAtlas>("characterimg", "character").name);
        Assert.Null(loader.getAsset<Sprite>("bgm", "theme"));
        Assert.Contains("Error: 资源类型不匹配: 期望 Sprite, 但实际类型不同", logs);
        Assert.Null(loader.getAsset("bgm", "nothing"));
        Assert.Contains("Error: 在资源包 'bgm' 中未找到资源: nothing", logs);

        // Of the four loaded bundles, three remain. After unloading all of them, getAsset loads
        // "bgm" again on demand.
        loader.UnloadBundle("bgm");
        Assert.False(loader.IsBundleLoaded("bgm"));
        Assert.Equal(3, AssetBundle.GetAllLoadedAssetBundles().Length);
        loader.UnloadAllBundles();
        Assert.Empty(AssetBundle.GetAllLoadedAssetBundles());
        Assert.Equal("theme", loader.getAsset<AudioClip>("bgm", "theme").name);
    }
}
