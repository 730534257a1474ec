/*
 * Checks start-up: the managers exist, the four bundles load, and clicking the start button shows
 * the intro line character by character. A second test starts from an empty data folder, expects a
 * missing-file log, and then expects a lookup to load the bundle once its file exists.
 */
using System.IO;
using Framework;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartBuildsTheManagersLoadsTheBundlesAndPrintsTheIntro()
    {
        var main = MainProgram.Instance;
        Assert.All(new object[] { main.eventMgr, main.aBloaderMgr, main.audioMgr, main.dialogMgr, main.gameSLMgr }, Assert.NotNull);
        // The key order shows the bundles are loaded in this sequence.
        Assert.Equal(new[] { "characterimg", "bgm", "triggerclip", "dia" }, main.aBloaderMgr.BundlesDictionary.Keys);

        Do("click 开始");
        Assert.Equal("小雨", Text("Name"));
        Assert.Equal("girl_0", DialogManager.instance.Characterimage[0].image.sprite.name);
        Assert.True(Printer.instance.IsOnPrinting);
        // Right after the click, only the first character of the line has printed. After one
        // second the full line is shown.
        Assert.Equal("早", Text("Text"));
        Do("wait 1");
        Assert.False(Printer.instance.IsOnPrinting);
        Assert.Equal("早上好，欢迎来到咖啡店。", Text("Text"));
    }

    [Fact]
    public void AMissingBundleIsLoggedAndLoadedOnceItsFileAppears()
    {
        // Resetting before redirecting the data path makes MainProgram start fresh, so its loader
        // looks in the empty folder.
        Engine.Reset();
        Application.logMessageReceived += (text, stack, type) => logs.Add(text);
        Application.persistentDataPath = Path.Combine(folder, "empty");
        var loader = MainProgram.Instance.aBloaderMgr;
        Assert.Contains("AssetBundle文件不存在: " + Path.Combine(folder, "empty", "bgm"), logs);
        Assert.Empty(loader.BundlesDictionary);

        // Copying the file in lets the next lookup load the bundle without a restart.
        File.Copy(Path.Combine(folder, "bgm"), Path.Combine(folder, "empty", "bgm"));
        Assert.Equal("theme", loader.getAsset<AudioClip>("bgm", "theme").name);
        Assert.True(loader.IsBundleLoaded("bgm"));
    }
}
