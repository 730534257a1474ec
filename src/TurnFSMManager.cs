/*
 * Runs the turn state machine for the current NPC conversation and owns the UI it touches. Awake
 * builds one instance of each state bound to this manager and resets round data; Start enters
 * TurnStartState. Each frame the current state updates and the timer and status bars are refilled,
 * until IsGlobalSettle is set. States advance each other through SwitchState and ask
 * CheckGlobalSettleCondition when a round is over.
 */
using Framework;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TurnFSMManager : MonoBehaviour
{
    public Data data;

    [Header("NPC")]
    public NPC npc;

    public Image NPC_image;

    [Header("ui相关配置")]
    public Image roundTimer;
    public Image npcStatus;
    public TextMeshProUGUI npcText;        // NPC回复文字
    public TextMeshProUGUI playerText;     // 玩家对话文字
    public TextMeshProUGUI typeText;       // 玩家打字文字
    public Transform OptionIconParent;      // 选项图标存放父节点
    public GameObject OptionIconPrefab;     // 选项图标预制体
    public GameObject rewardPanel;          // 奖励显示面板
    public TextMeshProUGUI rewardPtext;     // 奖励装备显示面板
    public GameObject to_hide;              // 对话结束时要隐藏的对象

    [Header("打字文本颜色")]
    public Color targetCharColor;            // 目标字颜色（高亮）
    public Color defaultCharColor;           // 初始颜色（灰色）

    // 完美回合，不扣除状态值标志位
    public bool perfect = false;

    // 当前激活的状态
    public BaseTurnState CurrentState { get; private set; }

    public int CurrentTurnNum { get; set; }  // 当前回合数（1,2,3...）
    public bool IsGlobalSettle { get; set; } // 是否全局结算（防重复触发）

    public TurnStartState TurnStartState;
    public WaitCountdownState WaitCountdownState;
    public TurnEndState TurnEndState;
    public ResetCountdownState ResetCountdownState;
    public GlobalSettleState GlobalSettleState;

    private void Awake()
    {
        InitAllStates();
        InitGlobalData();

        // Lets other code add equipment to the bag through the addEquipmentBag event.
        MainProgram.Instance.eventMgr.AddListener<equipment>("addEquipmentBag",data.addEquipmentBag);
    }

    private void Start()
    {
        // 游戏启动，切换到回合开始状态
        SwitchState(TurnStartState);
    }

    private void Update()
    {
        // GlobalSettleState sets this on entry; while it stays true, neither the state nor the
        // bars update.
        if (IsGlobalSettle) return;
        // 更新当前状态（比如倒计时减少）
        CurrentState?.OnUpdateState();

        // UI
        roundTimer.fillAmount = data.RemainCountdown / (npc.turnCountDownTime + data.extraCountdownSum);
      
        npcStatus.fillAmount = data.npcStatusValue / data.npcStatusMaxValue;
    }
    
    private void InitAllStates()
    {
        TurnStartState = new TurnStartState(this);
        WaitCountdownState = new WaitCountdownState(this);
        TurnEndState = new TurnEndState(this);
        ResetCountdownState = new ResetCountdownState(this);
        GlobalSettleState = new GlobalSettleState(this);
    }

    // 初始化全局数据
    public void InitGlobalData()
    {
        CurrentTurnNum = 0;
        data.RemainCountdown = 0;
        data.npcStatusValue = data.npcStatusMaxValue;
        IsGlobalSettle = false;
        // Only the dialogue at the NPC's current turnIndex is rewound; the other dialogues keep
        // their nodeIndex.
        npc.dialogues[npc.turnIndex].nodeIndex = 0;

        npcText.text = "";
        // The text colour at startup becomes the default character colour, replacing any value set
        // in the Inspector.
        defaultCharColor = typeText.color;
        NPC_image.sprite = npc.npcAvatar;
        rewardPanel.SetActive(false);
    }


    // 状态切换核心方法
    public void SwitchState(BaseTurnState targetState)
    {
        // 1. 退出当前状态（如果有）
        CurrentState?.OnExitState();

        // 2. 切换到目标状态
        CurrentState = targetState;

        // 3. 进入新状态
        CurrentState?.OnEnterState();

        // 清除选项图标
        foreach (Transform icon in OptionIconParent)
        {
            Destroy(icon.gameObject);
        }

        // 日志
        Debug.Log($"【回合FSM】状态切换：{CurrentState.GetType().Name} | 当前回合：{CurrentTurnNum} | 剩余倒计时：{data.RemainCountdown:F1}s");
    }

    // 检测全局结算条件
    public bool CheckGlobalSettleCondition()
    {
        // This is true once the current dialogue's nodeIndex has passed its last node while the
        // status is not negative. For example, with 3 nodes, nodeIndex 3 and status 0 give true.
        if (npc.dialogues[npc.turnIndex].nodeIndex >= npc.dialogues[npc.turnIndex].Nodes.Count && data.npcStatusValue >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // 生成非目标装备选项图标
    public void GenerateOptionIcons(type_dialogue.equipmentOption option)
    {
        // Each call spawns one icon under OptionIconParent showing the equipment's OptionIcon
        // sprite; the prefab needs Option, Image and Button components. Clicking the icon hands it
        // to WaitCountdownState.setOptionText.
        GameObject newOption = Instantiate(OptionIconPrefab, OptionIconParent);
        newOption.GetComponent<Option>().optionContent = option.optionContent;
        newOption.GetComponent<Option>().to_type = option.to_type;
        newOption.GetComponent<Image>().sprite = option.equip.OptionIcon;

        // 点击选项时显示选项文本
        newOption.GetComponent<Button>().onClick.AddListener(() =>
        {
            WaitCountdownState.setOptionText(newOption);
        } );
    }

}
