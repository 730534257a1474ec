/*
 * Asset describing one NPC: name, avatar, normal or boss type, its ordered dialogues with
 * turnIndex selecting the one in use, and the base turn countdown, which TurnFSMManager extends by
 * extraCountdownSum.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// NPC的ScriptableObject
/// </summary>
[CreateAssetMenu(menuName = "NPC", order = 2, fileName = "新NPC")]
public class NPC : ScriptableObject
{
    [Header("基础信息")]
    public string npcName;
    public Sprite npcAvatar;
    public enum NPCType
    {
        普通,
        boss
    }
    public NPCType npcType;

    [Header("对话组")]
    public List<type_dialogue> dialogues;

    [Header("回合索引")]
    public int turnIndex = 0;

    [Header("回合倒计时")]
    public float turnCountDownTime;

    void Awake()
    {
        turnIndex = 0;
    }

}
