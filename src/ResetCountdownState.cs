using UnityEngine;

// 倒计时重置状态
public class ResetCountdownState : BaseTurnState
{
    public ResetCountdownState(TurnFSMManager manager) : base(manager) { }

    // 进入状态：重置倒计时/清空回合临时数据
    public override void OnEnterState()
    {
        // A pass-through state that returns to TurnStartState, or settles, on the next update.
        Debug.Log("【倒计时重置】完成上一回合数据清理，准备启动下一轮回合...");
    }

    // 状态运行：重置完成，切回回合开始状态
    public override void OnUpdateState()
    {
        // Switching from update rather than enter keeps one state change per frame. After the last
        // node the round settles, on the same condition as WaitCountdownState.
        if (fsmManager.CheckGlobalSettleCondition() || fsmManager.data.npcStatusValue <= 0)
        {
            fsmManager.SwitchState(fsmManager.GlobalSettleState);
            return;
        }
        fsmManager.SwitchState(fsmManager.TurnStartState);
    }

    // 离开状态：无额外逻辑
    public override void OnExitState()
    {
    }
}
