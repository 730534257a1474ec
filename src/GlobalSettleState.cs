/*
 * Last state of a dialogue round, paying out its reward. When the current dialogue's equipCheck
 * flag is set, the flag is cleared, non-null reward equipment goes into the bag and is listed on
 * the reward panel, and the NPC moves on to its next dialogue unless it is already on the last. A
 * boss is also hidden through an event. Without the flag, only to_hide is turned off.
 */
using Framework;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// 全局结算状态
public class GlobalSettleState : BaseTurnState
{
    public GlobalSettleState(TurnFSMManager manager) : base(manager) { }

    // 进入状态：执行全局通关/失败结算
    public override void OnEnterState()
    {
        // This is set before anything else because TurnFSMManager.Update returns early while it is
        // true, so no state runs again.
        fsmManager.IsGlobalSettle = true;
        Debug.Log($"【全局结算】所有回合结束！共进行{fsmManager.CurrentTurnNum}回合，触发全局结算条件，退出回合系统！");
        
        //进入最终视频场景
        if(fsmManager.npc.npcName == "end")
        {
            // LoadScene takes effect at the end of the frame, so the reward handling below still
            // runs.
            SceneManager.LoadScene("end");
        }

        if (fsmManager.npc.dialogues[fsmManager.npc.turnIndex].equipCheck)
        {
            fsmManager.npc.dialogues[fsmManager.npc.turnIndex].equipCheck = false;
            bool hasReward = false;
            //把奖励装备放入背包
            foreach (var equip in fsmManager.npc.dialogues[fsmManager.npc.turnIndex].rewardEquips)
            {
                if (equip)
                {
                    hasReward = true;
                    // Empty entries stay out of the bag and the reward list.
                    fsmManager.data.addEquipmentBag(equip);
                }
                fsmManager.rewardPtext.text = string.Join("\n", fsmManager.npc.dialogues[fsmManager.npc.turnIndex].rewardEquips.Where(equip => equip).Select(equip => equip.equipName));  
            }
            if (hasReward)
            {
                fsmManager.rewardPanel.SetActive(true);
            }
            if (fsmManager.npc.turnIndex < fsmManager.npc.dialogues.Count - 1)
            {
                fsmManager.npc.turnIndex++;
            }

            //boss战直接销毁
            if (fsmManager.npc.npcType == NPC.NPCType.boss)
            {
                MainProgram.Instance.eventMgr.TriggerEvent("hideNPC_boss");
                fsmManager.to_hide.SetActive(false);
            }
        }
        else
        {
            fsmManager.to_hide.SetActive(false);
        }
    }

    // 状态运行：最终退出（无重置逻辑，全局结算后禁用FSM）
    public override void OnUpdateState()
    {
    }

    // 离开状态：无额外逻辑
    public override void OnExitState()
    {
    }
}
