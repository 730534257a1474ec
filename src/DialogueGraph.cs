using XNode;
using UnityEngine;
using static UnityEngine.Debug;

// 对话节点图的自定义对话节点图

// CreateAssetMenu建立scriptableObject
[CreateAssetMenu(fileName = "DialogueGraph")]
public class DialogueGraph : NodeGraph
{
}
