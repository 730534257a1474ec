/*
 * Base for framework managers: keeps the owning MainProgram and offers empty lifecycle hooks that
 * subclasses override.
 */
namespace Framework
{
public abstract class Mgr
{
    protected MainProgram gameMain;

    public Mgr(MainProgram gameMain)
    {
        this.gameMain = gameMain;
    }

    public virtual void Awake()
    {
    }

    // 初始化检查项
    public virtual void Initialize()
    {

    }
    // 释放内存检查项
    public virtual void Release()
    {
    }

    // 帧更新
    public virtual void FixedUpdate()
    {
    }
    // 帧更新
    public virtual void Update()
    {
    }


}
}
