/*
 * One save-slot entry. On Start and after each click it reads its slot through GameSLMgr.LoadSlot
 * and shows the save time and chapter, or "-" and a placeholder when the slot is empty.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace Framework
{
public class SLslot : MonoBehaviour
{
    [SerializeField]
    SaveData data;
public int slotIndex;
    public TextMeshProUGUI timeText;
    public TextMeshProUGUI chapterText;

    void Awake()
    {
    }
    public void Start()
    {
        UpdateSlot();
    }
    public void onClick()
    {
        Debug.Log("点击了存档槽" + slotIndex);
        // Loading fires startDialogue before the slot text refreshes.
        MainProgram.Instance.gameSLMgr.LoadGame(slotIndex, GameLoop.Instance.cha);
        UpdateSlot();
    }
   

    public void UpdateSlot()
    {
        data = MainProgram.Instance.gameSLMgr.LoadSlot(slotIndex);
        if (data == null)
        {
            timeText.text = "-";
            chapterText.text = "无内容";
            return;
        }
        timeText.text =  data.time;
        chapterText.text = data.GraphName + " "+ data.graphNode +"  "+ data.Date;
    }


}
}
