/*
 * ScriptableObject holding one conversation: an ordered list of nodes walked by nodeIndex, the
 * reward equipment, special equipment options, and the equipCheck flag that GlobalSettleState
 * consumes to grant rewards. Each node's type marks equipment checkpoints, which TurnEndState
 * checks on a perfect turn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "typeDialogue", order = 4, fileName = "对话")]
public class type_dialogue : ScriptableObject
{
    /// <summary>
    /// 多级对话流：dialogueNode
    /// 对话选项：option
    /// </summary>
    [Serializable]
    public class dialogueNode
    {
        public enum dialogueType
        {
            普通,
            装备检查点
        }
        public dialogueType type;
        public string NPC_content;
        public string player_content;
        public string to_type;
    }

    [Header("对话节点索引")]
    public int nodeIndex;
    public List<dialogueNode> Nodes;
    public List<equipment> rewardEquips;

    [Serializable]
    public class equipmentOption
    {
        public equipment equip;
        public string optionContent;
        public string to_type;
    }

    [Header("特殊选项")]
    public List<equipmentOption> equipmentOptions;

    [Header("是否已经获取装备")]
    public bool equipCheck = true;
}
