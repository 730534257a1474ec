/*
 * Runs the typing phase of a turn: on entry it sets the countdown from the NPC's turn time plus
 * the accumulated extra time and loads the current dialogue node's text to type, and at an
 * equipment checkpoint it also starts a coroutine that spawns option icons. Each frame it first
 * checks the global settle condition and NPC status, then drains the countdown, and only while
 * there is text to type reads one key, recolors the text and tests for completion. Typing is
 * checked against a copy with spaces removed, so spaces are never typed; the shown text keeps
 * them, and a helper maps shown positions onto the stripped copy. Finishing the text sets the
 * manager's perfect flag and ends the turn, while running out of time ends it without that flag.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WaitCountdownState : BaseTurnState
{
    private string playerInput = ""; // 玩家输入的字符串
    public TextMeshProUGUI typeText;
    private int currentCharIndex = 0; // 当前输入到的字符索引
    private const string ColorSuffix = "</color>";
    string _checkToType = string.Empty;
    public string to_type;

    public WaitCountdownState(TurnFSMManager manager) : base(manager) { }
    /// <summary>
    /// Both prefixes are rebuilt from the manager's colors on every use, so each recolored
    /// character formats its color afresh.
    /// </summary>
    private string ColorPrefix => $"<color=#{ColorUtility.ToHtmlStringRGBA(fsmManager.targetCharColor)}>";
    private string defaultColorPrefix => $"<color=#{ColorUtility.ToHtmlStringRGBA(fsmManager.defaultCharColor)}>";

    public override void OnEnterState()
    {
        // Extra time from earlier is added to the NPC's base turn time; e.g. 10 s plus 2.5 s gives
        // 12.5 s.
        fsmManager.data.RemainCountdown = fsmManager.npc.turnCountDownTime + fsmManager.data.extraCountdownSum;
        Debug.Log($"【开始倒计时】本回合剩余时间：{fsmManager.data.RemainCountdown}s");
        currentCharIndex = 0;
        playerInput = "";
        // 初始化关联typeText
        typeText = fsmManager.typeText;
        if (typeText == null)
        {
            Debug.LogError("[WaitCountdownState] typeText组件为空！请在TurnFSMManager中正确赋值！");
            return;
        }
        type_dialogue.dialogueNode currentNode = fsmManager.npc.dialogues[fsmManager.npc.turnIndex].Nodes[fsmManager.npc.dialogues[fsmManager.npc.turnIndex].nodeIndex];
        // At a checkpoint the fields are cleared and icons are spawned a frame later; the node's
        // own text is still passed to setText right after.
        if (currentNode.type == type_dialogue.dialogueNode.dialogueType.装备检查点)
        {
            Debug.Log("[WaitCountdownState] 进入装备检查点，开始渲染装备选项");
            fsmManager.StartCoroutine(checkEquipmentOptions());
            to_type = string.Empty;
            _checkToType = string.Empty;
            typeText.text = string.Empty;
            fsmManager.playerText.text = string.Empty;
        }
        setText(currentNode.to_type, currentNode.player_content);
    }



    /// <summary>
    /// 设置要输入的文本
    /// </summary>
    /// <param name="toType">要显示和校验的文本</param>
    /// <param name="playerContent">玩家对白文本</param>
    public void setText(string toType, string playerContent)
    {
        // 1. 存储原始文本（用于显示）
        to_type = string.IsNullOrEmpty(toType) ? string.Empty : toType;
        // 2. 生成去空格的校验文本（仅用于输入判定）
        _checkToType = to_type.Replace(" ", "");
        // 3. 显示原始文本
        typeText.text = to_type;
        fsmManager.playerText.text = string.IsNullOrEmpty(playerContent) ? string.Empty : playerContent;
        // 4. 重置索引
        currentCharIndex = 0;

        Debug.Log($"[setText] 显示文本：{to_type} | 校验文本（去空格）：{_checkToType}");
    }

    /// <summary>
    /// 根据装备选项设置要输入的文本
    /// </summary>
    /// <param name="option">挂载Option组件的选项对象</param>
    public void setOptionText(GameObject option)
    {
        if (option == null)
        {
            Debug.LogError("[setOptionText] 传入的option对象为空！");
            return;
        }
        Option optionComponent = option.GetComponent<Option>();
        if (optionComponent == null)
        {
            Debug.LogError($"[setOptionText] {option.name}上未挂载Option组件！");
            return;
        }
        to_type = string.IsNullOrEmpty(optionComponent.GetToType()) ? string.Empty : optionComponent.GetToType();
        _checkToType = to_type.Replace(" ", "");
        typeText.text = to_type;
        fsmManager.playerText.text = string.IsNullOrEmpty(optionComponent.GetOptionContent()) ? string.Empty : optionComponent.GetOptionContent();
        currentCharIndex = 0;

        Debug.Log($"[setOptionText] 装备选项显示文本：{to_type} | 校验文本（去空格）：{_checkToType}");
    }

    /// <summary>
    /// 为已装备的装备生成选项图标
    /// </summary>
    private IEnumerator checkEquipmentOptions()
    {
        yield return null;
        foreach (type_dialogue.equipmentOption equipOption in fsmManager.npc.dialogues[fsmManager.npc.turnIndex].equipmentOptions)
        {
            foreach (equipment bagEquip in fsmManager.data.equipmentBag)
            {
                // The match is by reference and needs the item equipped; an item listed twice in
                // the bag spawns its icon twice.
                if (bagEquip == equipOption.equip && bagEquip.isEquiped)
                {
                    fsmManager.GenerateOptionIcons(equipOption);
                }
            }
        }
    }


    public override void OnUpdateState()
    {
        if (typeText == null || fsmManager.data == null) return;
        // 倒计时
        if (fsmManager.CheckGlobalSettleCondition() || fsmManager.data.npcStatusValue <= 0)
        {
            fsmManager.SwitchState(fsmManager.GlobalSettleState);
            return;
        }
        // Clamped at zero so the remaining time never goes negative.
        fsmManager.data.RemainCountdown = Mathf.Max(0, fsmManager.data.RemainCountdown - Time.deltaTime);
        if (fsmManager.data.RemainCountdown <= 0)
        {
            fsmManager.SwitchState(fsmManager.TurnEndState);
            return;
        }
        // 只有输入文本不为空时，才处理输入
        if (!string.IsNullOrEmpty(_checkToType))
        {
            HandleKeyboardInput();
            UpdateTextColor();
            CheckGameOver();
        }
    }

    /// <summary>
    /// 处理键盘输入
    /// </summary>
    private void HandleKeyboardInput()
    {
        if (currentCharIndex < 0 || currentCharIndex >= _checkToType.Length)
            return;
        string inputStr = Input.inputString;
        // Only the first character of this frame's input is tested; a wrong key is ignored with no
        // penalty, and the comparison is case-sensitive.
        if (inputStr.Length > 0)
        {
            Debug.Log($"检测到输入{inputStr}");
            char targetChar = _checkToType[currentCharIndex];
            if (inputStr[0] == targetChar)
            {
                currentCharIndex++;
            }

        }
    }


    /// <summary>
    /// 更新文本颜色，标记已输入的字符
    /// </summary>
    private void UpdateTextColor()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < to_type.Length; i++)
        {
            // 映射原始文本的i索引到校验文本的有效索引
            int validCheckIndex = GetValidCheckIndex(i);
            // Example with "a b": after typing 'a' (index 1), 'a' maps to 0 and is colored, while
            // the space and 'b' both map to 1 and stay default, so a space lights up together with
            // the letter after it.
            if (validCheckIndex < currentCharIndex)
                sb.Append($"{ColorPrefix}{to_type[i]}{ColorSuffix}");
            else
                sb.Append($"{defaultColorPrefix}{to_type[i]}{ColorSuffix}");
        }
        typeText.text = sb.ToString();
    }

    /// <summary>
    /// 辅助函数：将原始文本的索引映射到校验文本（去空格）的有效索引
    /// </summary>
    /// <param name="originalIndex">原始文本的索引</param>
    /// <returns>校验文本中的有效索引</returns>
    private int GetValidCheckIndex(int originalIndex)
    {
        // Counts from the start on every call, so recoloring costs time proportional to the square
        // of the text length.
        int validIndex = 0;
        // 统计原始文本中originalIndex之前有多少个非空格字符
        for (int i = 0; i < originalIndex; i++)
        {
            if (to_type[i] != ' ')
            {
                validIndex++;
            }
        }
        return validIndex;
    }

    /// <summary>
    /// 判断是否输入完成
    /// </summary>
    private void CheckGameOver()
    {
        // 仅当文本非空且完成输入时生效
        if (currentCharIndex >= _checkToType.Length && !string.IsNullOrEmpty(_checkToType))
        {
            fsmManager.perfect = true;
            fsmManager.SwitchState(fsmManager.TurnEndState);
        }
    }

    public override void OnExitState()
    {
        // Clearing here means nothing is typed or completed until the next entry loads new text.
        to_type = string.Empty;
        _checkToType = string.Empty;
        currentCharIndex = 0;
    }
}
