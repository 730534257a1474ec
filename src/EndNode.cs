/*
 * Graph node that ends a dialogue; it records the end type and the next graph's name.
 */
using XNode;
using static UnityEngine.Debug;


// 对话结束节点，派发在ProcessDialogue的NextNode；跳转下一个对话之前要做的准备
[CreateNodeMenu("EndNode")]
public class EndNode : Node
{
    // 输入端口，float值，用于传递参数或信号
    [Input]
    public float In;
    public EndType endType = EndType.none;
    public string nextGraph = "下一个对话图";
}
