/*
 * Graph node that begins a dialogue; its Out port links the first node.
 */
using XNode;
using static UnityEngine.Debug;

 
// 对话起始节点，派发在DialogueManager的HandleStartNodeEvent；跳转下一个对话的准备
[CreateNodeMenu("StartNode")]
public class StartNode :Node
{
    public int Date;
    // 输出端口
    [Output]
    public float Out;

}
