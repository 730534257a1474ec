/*
 * Checks the dialogue panel against the example's node graphs. The parts tested are printing and
 * Space, option buttons that follow the ports of options nodes, end nodes that close the panel or
 * pause it, graphs opened by a trigger or an event, and save slots that store and resume a graph
 * position. Tests drive the panel through host commands and the event manager, then compare texts,
 * sprites and log lines.
 */
using System.IO;
using Framework;
using UnityEngine;
using XNode;
using Xunit;

public class DialogueTests : GameTest
{
    /// <summary>
    /// Starts the intro graph and waits a second before each Space, so every line has finished
    /// printing. It stops at the first options.
    /// </summary>
    void ToFirstOptions() => Do("click 开始", "wait 1", "key Space", "wait 1", "key Space");

    [Fact]
    public void AnOptionClickGoesDownItsPortAlsoAtASecondOptionsNode()
    {
        ToFirstOptions();
        Do("click 往左");
        Assert.Equal("小雨", Text("Name"));
        Do("wait 1");
        Assert.Equal("那就往左走吧。", Text("Text"));
        Do("key Space", "wait 1");
        Assert.Equal("又见面了。", Text("Text"));
        Do("key Space");
        // Clearing the logs makes the single play-node entry count only what this click triggers.
        logs.Clear();
        Do("click 留下", "wait 1");
        Assert.Single(logs, "播放节点");
        Assert.Equal("我再坐一会儿。", Text("Text"));
    }

    [Fact]
    public void AnOptionLeadingStraightToOptionsShowsTheirButtonsAndAnEndNodeTakesALink()
    {
        var first = ScriptableObject.CreateInstance<Options>();
        var second = ScriptableObject.CreateInstance<Options>();
        var end = ScriptableObject.CreateInstance<EndNode>();
        first.options.Add("问路");
        second.options.Add("道谢");
        end.nextGraph = "intro";
        // Each options node gets its dynamic port by hand, connected to the In port the next node
        // made when it woke. So the second options node follows the first with no line in between.
        first.AddOutputPort("options 0").Connect(second.GetInputPort("In"));
        second.AddOutputPort("options 0").Connect(end.GetInputPort("In"));
        // Opening the start graph brings up the panel first. The two events then move it to the
        // hand-made first node and play it.
        Do("click 开始");
        MainProgram.Instance.eventMgr.TriggerEvent<Node>("setCurrentNode", first);
        MainProgram.Instance.eventMgr.TriggerEvent("PlayNode");
        Do("click 问路", "click 道谢");
        Assert.Contains("触发事件: triggerend", logs);
    }

    [Fact]
    public void SpaceWaitsForThePrinter()
    {
        // A Space while the first line is still printing does not advance. After a one-second wait
        // the next Space moves to the next speaker.
        Do("click 开始", "key Space");
        Assert.Equal("小雨", Text("Name"));
        Do("wait 1", "key Space");
        Assert.Equal("店长", Text("Name"));
        Assert.Equal("boss_0", DialogManager.instance.Characterimage[1].image.sprite.name);
    }

    [Fact]
    public void APlainEndRaisesTriggerendAndHidesThePanel()
    {
        ToFirstOptions();
        Do("click 往右", "wait 1", "key Space");
        Assert.Contains("触发事件: triggerend", logs);
        Assert.False(scene.dialogue.activeSelf);
    }

    [Fact]
    public void APauseEndKeepsThePanel()
    {
        ToFirstOptions();
        Do("click 往左", "wait 1", "key Space", "wait 1", "key Space", "click 再见", "wait 1", "key Space");
        Assert.Contains("对话暂停，等待下一次触发", logs);
        Assert.DoesNotContain("触发事件: triggerend", logs);
        Assert.True(scene.dialogue.activeSelf);
    }

    [Fact]
    public void TheTriggerAndTheTriggerstartEventOpenAGraph()
    {
        Do("touch intro");
        Assert.Equal("小雨", Text("Name"));
        Do("leave intro");
        Assert.False(scene.dialogue.activeSelf);
        // Opens a graph by its name, with no trigger involved.
        MainProgram.Instance.eventMgr.TriggerEvent("triggerstart", "next");
        Assert.True(scene.dialogue.activeSelf);
        Assert.Equal("店长", Text("Name"));
    }

    [Fact]
    public void AnUnknownGraphIsLoggedAndClosesThePanel()
    {
        // The Error prefix comes from the base class's log hook, which prefixes every non-plain
        // log type.
        DialogManager.instance.GameStartPlay("missing");
        Assert.Contains("Error: 未找到missing", logs);
        Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
        Assert.False(scene.dialogue.activeSelf);
    }

    [Fact]
    public void ASavedSlotShowsLoadsIntoThePlayerAndResumesThenIsDeleted()
    {
        Assert.Equal("-", Text("time"));
        Assert.Equal("无内容", Text("chapter"));
        var player = GameLoop.Instance.cha;
        player.GraphName = "next";
        player.graphNode = "next";
        player.GameDate = "DAY-1";
        // Saving goes into the per-test folder, so each test starts with empty slots.
        MainProgram.Instance.gameSLMgr.SaveGame(0, player);
        Assert.True(File.Exists(Path.Combine(folder, "Save", "save_0.json")));

        // Changing the name after saving lets the load be seen to bring back next.
        player.GraphName = "intro";
        Do("click slot0");
        Assert.Equal("next", player.GraphName);
        Assert.Equal(MainProgram.Instance.gameSLMgr.saveData.time, Text("time"));
        Assert.Equal("next next  DAY-1", Text("chapter"));
        Assert.Equal("店长", Text("Name"));
        Do("wait 1");
        Assert.Equal("又见面了。", Text("Text"));

        MainProgram.Instance.gameSLMgr.DeleteSave(0);
        // The slot is refreshed by hand after the delete, before its text is checked.
        Find<SLslot>("slot0").UpdateSlot();
        Assert.Equal("无内容", Text("chapter"));
        Assert.Null(MainProgram.Instance.gameSLMgr.LoadSlot(0));
    }
}
