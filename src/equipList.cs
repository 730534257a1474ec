/*
 * Keeps its own equipment bag, changed through AddEquip and RemoveEquip events. On a
 * CaculateEquipEffect event it turns each item's quality and effect into bonus events that Data's
 * handlers add up.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;

public class equipList : MonoBehaviour
{
    [Header("玩家背包")]
    public List<equipment> equipmentBag;

    public float stateEffect;
    public float equipEffect;


    public void addEquipmentBag(equipment _equipment)
    {
        equipmentBag.Add(_equipment);
    }


    void Awake()
    {

        MainProgram.Instance.eventMgr.AddListener<equipment>("AddEquip", AddEquip);
        MainProgram.Instance.eventMgr.AddListener<equipment>("RemoveEquip", RemoveEquip);
        MainProgram.Instance.eventMgr.AddListener("CaculateEquipEffect", CaculateEquipEffect);


    }



    public void AddEquip(equipment equip)
    {

        equipmentBag.Add(equip);

    }
    public void RemoveEquip(equipment equip)
    {
        // Removes only the first matching entry; an item not in the bag is ignored.
        equipmentBag.Remove(equip);
    }

    public void CaculateEquipEffect()
    {
        // Every bag item counts, equipped or not, and nothing is reset first, so each call adds
        // again. Example: one 精致的 item with 小幅增加回合倒计时 sends 2 then 0.5, for 2.5 more countdown.
        // States and effects without a case, such as 非人的 or 不扣分占比增大, send nothing.
        foreach (var item in equipmentBag)
        {
            switch (item.equipState)
            {
                case equipment.EquipState.潦草的:
                    break;
                case equipment.EquipState.普通的:
                    MainProgram.Instance.eventMgr.TriggerEvent<float>("setExtraCountdown", 1);
                    break;
                case equipment.EquipState.精致的:
                    MainProgram.Instance.eventMgr.TriggerEvent<float>("setExtraCountdown", 2);

                    break;
            }
            switch (item.equipEffect)
            {
                case equipment.effectType.无效果:
                    break;
                case equipment.effectType.小幅增加回合倒计时:
                    MainProgram.Instance.eventMgr.TriggerEvent<float>("setExtraCountdown", 0.5f);
                    break;
                case equipment.effectType.一次回合的扣分减少:
                    MainProgram.Instance.eventMgr.TriggerEvent<float>("setExtraCutter", 1);
                    break;
            }


        }

    }


}
