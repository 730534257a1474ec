/*
 * Holds the player's run data as an asset: the equipment bag, card bonuses, human rate and NPC
 * status values. Awake subscribes three handlers by event name, so equipment added elsewhere and
 * bonuses sent by equipList.CaculateEquipEffect pile up here. setExtra instead rebuilds the sums
 * from equipped items only.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;
using static UnityEngine.Debug;

[CreateAssetMenu(fileName = "Data Config", menuName = "Data Config", order = 3)]
public class Data : ScriptableObject
{
    void Awake()
    {
        MainProgram.Instance.eventMgr.AddListener<equipment>("addEquipmentBag", addEquipmentBag);
        MainProgram.Instance.eventMgr.AddListener<float>("setExtraCountdown", setExtraCountdown);
        MainProgram.Instance.eventMgr.AddListener<float>("setExtraCutter", setExtraCutter);

        resetData();
    }


    public void resetData()
    {
        // Clears only humanRate; the bonus sums and the bag are kept.
        humanRate = 0;
    }


    [Header("一句话倒计时")]//卡片
    public float extraCountdownSum; //额外累计增加的回合倒计时
    
    [Header("人类值")]
    public float humanRate;

    public float extraCutterSum; //额外累计减少的扣分

    public float extraPerfect;// 额外完美值



    public float npcStatusValue { get; set; }



    [Header("玩家背包")]
    public List<equipment> equipmentBag;


    public void addEquipmentBag(equipment _equipment)
    {
        equipmentBag.Add(_equipment);
    }

    // equipList.CaculateEquipEffect 发送的装备加成
    public void setExtraCountdown(float value)
    {
        extraCountdownSum += value;
    }

    public void setExtraCutter(float value)
    {
        extraCutterSum += value;
    }

    [Header("NPC状态条")]
    //以下代表的属性体现卡牌效果，同时可以将txt脚本中的对话按照可能增加的进行重排
    public float npcCutterValue = 10;

    public float npcStatusMaxValue = 100;
    public float RemainCountdown { get; set; }
    public int CurrentTurnNum { get; set; }

    public bool IsGlobalSettle { get; set; }

    public enum slotType
    {
        眼睛, 鼻子, 嘴巴, 耳朵, 眉毛, 伪人
    }
    /// <summary>
    /// Zeroes all four totals first so repeated calls don't stack, then adds each equipped item's
    /// bonuses; unequipped bag items count for nothing. Example: two equipped items with hunmanRate
    /// 10 give humanRate 20. Any amount added by setExtraCountdown or setExtraCutter before this
    /// call is discarded.
    /// </summary>
    public void setExtra()
    {

        // 每次卡牌计算前都要切换

        extraCountdownSum = 0;
        extraCutterSum = 0;
        extraPerfect = 0;
        humanRate = 0;


        foreach (var item in equipmentBag)
        {
            // 如果被装备
            if (item.isEquiped)
            {
                Debug.Log("计算装备加成：" + item.equipName);
                extraCountdownSum += item.exCounter;
                extraCutterSum += item.exCutter;
                extraPerfect += item.exPerfect;
                humanRate += item.hunmanRate;
            }


        }

    }

}
