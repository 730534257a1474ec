/*
 * Marks a slot with a Data.slotType and can lock it by making its CanvasGroup non-interactive and
 * transparent to raycasts.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlotMatch : MonoBehaviour
{
    /// <summary>
    /// portrait类型检测点处理
    /// </summary>
    public Data.slotType slottype;

    public void setSlotState()
    {
        this.gameObject.GetComponent<CanvasGroup>().interactable = false;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

}
