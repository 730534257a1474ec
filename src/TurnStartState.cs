/*
 * Starts each turn: bumps the manager's turn counter, clears the player and typing lines, and has
 * the printer type out the NPC line of the current dialogue node.
 */
using TMPro;
using UnityEngine;

public class TurnStartState : BaseTurnState
{
    private float timer = 0;
    public TurnStartState(TurnFSMManager manager) : base(manager) { }

    public override void OnEnterState()
    {
        timer = 0;
        // 自增回合数，确保每回合只加一次
        fsmManager.CurrentTurnNum++;
        Debug.Log($"【回合开始】第{fsmManager.CurrentTurnNum}回合启动！");

        fsmManager.playerText.text = "";
        fsmManager.typeText.text = "";
        fsmManager.npcText.text = fsmManager.npc.dialogues[fsmManager.npc.turnIndex].Nodes[fsmManager.npc.dialogues[fsmManager.npc.turnIndex].nodeIndex].NPC_content;

        Printer.instance.StartPrintText(fsmManager.npcText.text, fsmManager.npcText);
    }

    public override void OnUpdateState()
    {
        if (Printer.instance.IsOnPrinting) return;
        timer += Time.deltaTime;
        // The 0.6 s pause counts only frames after printing ends; timer is reset on entry, so each
        // turn waits afresh.
        if (timer <= 0.6f) return;
        // 切换到等待输入状态
        fsmManager.SwitchState(fsmManager.WaitCountdownState);
    }

    public override void OnExitState()
    {

    }
}
