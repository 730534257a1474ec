/*
 * Closes one turn. A perfect turn clears the perfect flag and, if the current node is an equipment
 * checkpoint, sets the dialogue's equipCheck so GlobalSettleState grants rewards. Any other turn
 * subtracts npcCutterValue plus extraCutterSum from the NPC status and plays a sound. Either way
 * the node index advances, and the next update moves to ResetCountdownState.
 */
using Framework;
using UnityEngine;

// 回合结束状态
public class TurnEndState : BaseTurnState
{
    public TurnEndState(TurnFSMManager manager) : base(manager) { }

    // 进入状态：统计本回合数据
    public override void OnEnterState()
    {
        Debug.Log($"【回合结算】第{fsmManager.CurrentTurnNum}回合结束！开始统计本回合数据...");

        if(fsmManager.perfect)
        {
            Debug.Log("完美回合");

            // 完美回合，重置
            fsmManager.perfect = false;

            // 是装备检查点
            if(fsmManager.npc.dialogues[fsmManager.npc.turnIndex].Nodes[fsmManager.npc.dialogues[fsmManager.npc.turnIndex].nodeIndex].type == type_dialogue.dialogueNode.dialogueType.装备检查点)
            {
                fsmManager.npc.dialogues[fsmManager.npc.turnIndex].equipCheck = true;
                Debug.Log("**********本回合通过装备检查点");
            }
        }
        else
        {
            fsmManager.data.npcStatusValue -= (fsmManager.data.npcCutterValue + fsmManager.data.extraCutterSum);

            MainProgram.Instance.audioMgr.effectTrigger("状态条降低");
        }

        fsmManager.npc.dialogues[fsmManager.npc.turnIndex].nodeIndex++;
    }

    // 状态运行：切换到倒计时重置状态
    public override void OnUpdateState()
    {
        fsmManager.SwitchState(fsmManager.ResetCountdownState);
    }

    // 离开状态：无额外逻辑
    public override void OnExitState()
    {
    }
}
