/*
 * Base of every turn state: it keeps the owning manager and declares the enter, per-frame update
 * and exit hooks that TurnFSMManager drives.
 */
using UnityEngine;

// 状态基类（所有回合状态继承自它）
public abstract class BaseTurnState
{
    // 持有FSM管理器的引用（状态可调用管理器的成员）
    protected TurnFSMManager fsmManager;

    // 构造方法：传入FSM管理器
    public BaseTurnState(TurnFSMManager manager)
    {
        fsmManager = manager;
    }

    // 进入状态时执行（抽象方法，子类必须实现）
    public abstract void OnEnterState();

    // 状态运行时执行（抽象方法，子类必须实现）
    public abstract void OnUpdateState();

    // 离开状态时执行（抽象方法，子类必须实现）
    public abstract void OnExitState();
}
