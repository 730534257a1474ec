/*
 * Asset describing one piece of equipment: its type and quality, its display icons, and the
 * bonuses it gives. Data.setExtra sums the bonuses while isEquiped is true, and equipList reads
 * the quality and effect.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "新装备", menuName = "equipment", order = 1)]
public class equipment : ScriptableObject
{
    [Header("装备状态")]
    public bool isEquiped = false;
    public string equipName;

    [Header("类型信息")]
    public EquipType equipType;

    public UnityEngine.Sprite equipIcon;      // 装备类型标识
    

    public EquipState equipState;       // 装备品质标识
    
    public UnityEngine.Sprite OptionIcon;//装备替换按钮
    

    [Header("装备效果")]
    // 当前EquipState为使用状态时读取effectType获取对应功能
    public effectType equipEffect;

    // 增加例卡倒计时数值
    public float exCounter;
    // 减少扣分
    public float exCutter;
    // 降低不完美值
    public float exPerfect;

    [Header("装备描述信息")]
    [TextArea(2, 4)] // 创建多行文本框
    public string typeDescription; // 类型描述

    [TextArea(2, 4)]
    public string stateDescription;// 状态描述

    /// <summary>
    /// Data.setExtra adds this to humanRate, which checkRate compares against its need value.
    /// </summary>
    public float hunmanRate = 10;

    public string GetEquipFullDescription()
    {
        // Enum values print as their names, so a 普通的 item shows 普通的 rather than 20.
        return $"{equipName}\n类型：{equipType} - {typeDescription}\n状态：{equipState} - {stateDescription}";
    }
    // 装备类型枚举（决定装备的外观、初始功能）
    public enum EquipType
    {
        中庸的, 善良的, 忧郁的, 迷人的, 刻薄的
    }

    // 装备品质枚举（决定装备的外观、增益属性）
    public enum EquipState
    {
        非人的 = 0,    // 对应图中"No"状态（最差）
        潦草的 = 10,   // 对应"Poor"
        普通的 = 20,   // 对应"Normal"
        精致的 = 30 ,   // 对应"Well"
    }


    public enum effectType
    {
        无效果, 小幅增加回合倒计时, 不扣分占比增大, 一次回合的扣分减少
    }

}
