using System.Collections.Generic;
using UnityEngine;
using XNode; // 导入 XNode 命名空间

// 此对话集用于负责将导出的对话图添加到游戏系统中，如果现有内容已经覆盖以测试的对话节点，那么请将此脚本移除。右键创建对话资源，并且将其放置于Graphs的对话图中
[CreateAssetMenu(fileName = "AddDialogueGraph")]
public class AddDialogueGraph : ScriptableObject
{
    // 否则直接使用 XNode 中定义的 NodeGraph
    public List<NodeGraph> NodeGraph;
}
