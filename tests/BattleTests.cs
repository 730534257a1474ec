/*
 * Drives the dialogue battle end to end through host commands. An intro chat hands its NPC to the
 * battle state machine, typed turns change the NPC's mood value, a gear check offers icons for
 * equipped items, and the last node settles the round. Each test starts from the scene the base
 * class builds and may change scene data before the intro. It then checks the machine's states, UI
 * texts, audio clip names and the player data. The three helpers are meant to run in order, each
 * starting from where the previous one leaves the battle.
 */
using System.Linq;
using Framework;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Reaches the hand-off to the battle with Space presses alone, while the intro test waits a
    /// second before its last Space.
    /// </summary>
    void Intro() => Do("touch chat", "key Space", "key Space", "key Space", "key Space");

    /// <summary>
    /// Waits out the two-second turn start, types the first prompt without a mistake, then waits
    /// for the NPC's next line, which leaves the gear-check turn open.
    /// </summary>
    void FirstTurnPerfect() => Do("wait 2", "type yi bei ka fei", "wait 1.5");

    /// <summary>
    /// Clicking the only icon sets the text to type, which the gear-check test shows is xiao. The
    /// half second lets that turn finish.
    /// </summary>
    void GearTurnPerfect() => Do("click OptionIcon(Clone)", "type xiao", "wait 0.5");

    [Fact]
    public void TheIntroChatCompletesThenAdvancesThenHandsItsNpcToTheBattle()
    {
        Do("touch chat");
        Assert.Equal("路人", Text("chatName"));
        Assert.Equal("这", Text("chatText"));
        Do("key Space");
        Assert.Equal("这里是咖啡店吗？", Text("chatText"));
        Do("key Space");
        Assert.Equal("小雨", Text("chatName"));
        Do("wait 1", "key Space");
        Assert.True(scene.typing.activeSelf);
        Assert.False(scene.chat.activeSelf);
        Assert.Same(scene.chatNpc, scene.fsm.npc);
        Assert.IsType<TurnStartState>(scene.fsm.CurrentState);
        Do("wait 2");
        Assert.Equal("欢迎光临。", Text("npcText"));
        Assert.IsType<WaitCountdownState>(scene.fsm.CurrentState);
    }

    [Fact]
    public void ReturnBesideTheNpcStartsABattleOnlyWithEnoughHumanity()
    {
        Intro();
        // The shop needs 20 and the player has 10, so the first Return is ignored and the chat NPC
        // stays in the machine. Raising the player to exactly 20 is enough, so equality passes the
        // check.
        scene.shop.humanRate = 20;
        scene.data.humanRate = 10;
        Do("touch shop", "key Return");
        Assert.Same(scene.chatNpc, scene.fsm.npc);
        scene.data.humanRate = 20;
        Do("key Return");
        Assert.Same(scene.shopNpc, scene.fsm.npc);
        Assert.Equal("进入对战", Find<AudioSource>("effects").clip.name);
        Do("wait 2");
        Assert.Equal("还要什么？", Text("npcText"));
    }

    [Fact]
    public void ContactStartsABattleWhenImmediateOrForABoss()
    {
        Intro();
        scene.shop.triggerImmediately = true;
        Do("touch shop");
        Assert.Same(scene.shopNpc, scene.fsm.npc);
        Assert.False(scene.shop.gameObject.activeSelf);

        scene.shop.triggerImmediately = false;
        scene.shop.gameObject.SetActive(true);
        // Putting the chat NPC back lets the next touch be seen either to change the battle's NPC
        // or to leave it alone.
        scene.fsm.npc = scene.chatNpc;
        Do("touch shop");
        Assert.Same(scene.chatNpc, scene.fsm.npc);
        scene.shopNpc.npcType = NPC.NPCType.boss;
        Do("touch shop");
        Assert.Same(scene.shopNpc, scene.fsm.npc);
    }

    [Fact]
    public void TypingTheTextSkipsSpacesIgnoresWrongKeysAndMakesAPerfectTurn()
    {
        Intro();
        // The wrong x changes nothing: only y and i are coloured as typed, and the space after
        // them is still white.
        Do("wait 2", "type yix");
        Assert.StartsWith("<color=#FFEB04FF>y</color><color=#FFEB04FF>i</color><color=#FFFFFFFF> </color><color=#FFFFFFFF>b", Text("typeText"));
        Do("type  bei ka fei");
        Assert.Contains("完美回合", logs);
        Assert.Equal(100, scene.data.npcStatusValue);
        Do("wait 1.5");
        Assert.Equal("笑一个？", Text("npcText"));
    }

    [Fact]
    public void ATimeoutCutsTheMoodByTheBaseAndTheGearCut()
    {
        Intro();
        // With a gear cut of 5, the ten-second countdown ends at 85. That is 100 minus a base cut
        // of 10 minus the gear cut of 5, and the bar shows it as 0.85.
        scene.data.extraCutterSum = 5;
        Do("wait 2");
        Assert.Equal(1, scene.fsm.npcStatus.fillAmount);
        Do("wait 10.1");
        Assert.Equal(85, scene.data.npcStatusValue);
        Assert.Equal("状态条降低", Find<AudioSource>("effects").clip.name);
        Assert.Equal(0.85f, scene.fsm.npcStatus.fillAmount, 3);
    }

    [Fact]
    public void TheGearCheckOffersAnIconForEachEquippedItemAndAClickSetsItsText()
    {
        Intro();
        FirstTurnPerfect();
        var icon = GameObject.Find("OptionIcon(Clone)");
        Assert.Equal("微笑", icon.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Do("click OptionIcon(Clone)");
        Assert.Equal("（微笑）", Text("playerText"));
        Assert.Contains("x</color>", Text("typeText"));
        Assert.Equal("xiao", scene.fsm.WaitCountdownState.to_type);
    }

    [Fact]
    public void AnUnequippedItemGetsNoIcon()
    {
        scene.smile.isEquiped = false;
        Intro();
        FirstTurnPerfect();
        Assert.Null(GameObject.Find("OptionIcon(Clone)"));
    }

    [Fact]
    public void TheLastNodeSettlesTheRoundWithItsRewards()
    {
        scene.chatNpc.dialogues.Add(ScriptableObject.CreateInstance<type_dialogue>());
        scene.chatNpc.npcType = NPC.NPCType.boss;
        scene.shopNpc.npcType = NPC.NPCType.boss;
        // A null reward entry must be passed over: the round settles with no exception and the bag
        // keeps no null.
        scene.chatNpc.dialogues[0].rewardEquips.Add(null);
        Intro();
        FirstTurnPerfect();
        GearTurnPerfect();
        Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
        Assert.IsType<GlobalSettleState>(scene.fsm.CurrentState);
        Assert.Contains(scene.ear, scene.data.equipmentBag);
        Assert.DoesNotContain(null, scene.data.equipmentBag);
        Assert.True(scene.rewardPanel.activeSelf);
        Assert.Equal("倾听的耳朵", scene.fsm.rewardPtext.text);
        Assert.Equal(1, scene.chatNpc.turnIndex);
        Assert.False(scene.shop.gameObject.activeSelf);
        Assert.False(scene.typing.activeSelf);
    }

    [Fact]
    public void WithoutTheGearCheckTheRoundEndsWithoutRewards()
    {
        Intro();
        FirstTurnPerfect();
        // The gear-check turn is left to time out after 10.1 seconds instead of being typed, and
        // half a second later the round settles.
        Do("wait 10.1", "wait 0.5");
        Assert.IsType<GlobalSettleState>(scene.fsm.CurrentState);
        Assert.DoesNotContain(scene.ear, scene.data.equipmentBag);
        Assert.False(scene.typing.activeSelf);
    }

    [Fact]
    public void AnNpcNamedEndLoadsTheEndScene()
    {
        scene.chatNpc.npcName = "end";
        Intro();
        FirstTurnPerfect();
        GearTurnPerfect();
        Assert.Equal("end", SceneManager.GetActiveScene().name);
    }
}
