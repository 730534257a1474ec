/*
 * Makes a UI equipment card draggable within the screen and settles it on drop. Start caches the
 * RectTransform, its size and position, and clamp bounds set half the card's size in from each
 * screen edge. A drop on a slot or on another card swaps the isEquiped flags of the two AddEquip
 * equipment entries. The card then glides onto the slot, or the two cards glide into each other's
 * positions; a drop elsewhere glides it back. Movement runs in the move coroutine, where moveCount
 * lets a newer move or drag stop an older one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Framework;

public class face_drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 offset;
    [SerializeField]
    private RectTransform rt;
    private Vector3 pos;
    [SerializeField]
    private Vector2 original_size;
    private float minWidth;
    private float maxWidth;
    private float minHeight;
    private float maxHeight;
    private float rangeX;
    private float rangeY;

    [SerializeField]
    private Vector2 originalPos;
    private int moveCount; // 每次移动或抓起加一，旧的移动随之停下

    void Awake()
    {
        // Lets other code glide this card to a position through the startMove event.
        MainProgram.Instance.eventMgr.AddListener<Vector3>("startMove", startMove);
    }

    void Start()
    {
        originalPos = GetComponent<RectTransform>().position;
        rt = GetComponent<RectTransform>();
        original_size = rt.sizeDelta;
        pos = rt.position;
        // The bounds keep the card's position at least half its size from each edge. For example,
        // a 100×80 card on a 1920×1080 screen is held to x 50–1870 and y 40–1040.
        minWidth = rt.rect.width / 2;
        maxWidth = Screen.width - rt.rect.width / 2;
        minHeight = rt.sizeDelta.y / 2;
        maxHeight = Screen.height - rt.sizeDelta.y / 2;
    }


    /// <summary>
    /// 处理拖拽范围限制
    /// </summary>

    public void DragRangeLimit()
    {
        // Each clamp also resets z to 0.
        rangeX = Mathf.Clamp(rt.position.x, minWidth, maxWidth);
        rangeY = Mathf.Clamp(rt.position.y, minHeight, maxHeight);
        rt.position = new Vector3(rangeX, rangeY, 0);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // 记录起始位置
        originalPos = rt.position;
        // Bumping the counter ends any move coroutine still running, so an old glide does not
        // fight the drag.
        moveCount++;

        Vector3 globalMousePos;
        // The offset keeps the grab point under the pointer instead of snapping the card's pivot
        // to it.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, null, out globalMousePos))
        {
            offset = rt.position - globalMousePos;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        DragRangeLimit();
        // 禁用射线检测
        // Raycasts are disabled so the pointer ray passes through the dragged card and hits what
        // is underneath at drop time.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        //获取鼠标位下存在的物体名字
        GameObject drop = eventData.pointerCurrentRaycast.gameObject;

        //当前鼠标下存在物体时
        if (drop)
        {
            Debug.Log(drop.name);


            // A drop on a slot glides the card onto the slot, swaps the equipped flags and then
            // deactivates the slot object.
            if (drop.CompareTag("slot"))
            {
                //查看装备索引，更新装备
                StartCoroutine(move(drop.GetComponent<RectTransform>().position));

                //将装备的装备状态，与拖入的UI物体的装备状态交换
                bool temp = drop.GetComponent<AddEquip>().equip.isEquiped;
                drop.GetComponent<AddEquip>().equip.isEquiped = gameObject.GetComponent<AddEquip>().equip.isEquiped;
                gameObject.GetComponent<AddEquip>().equip.isEquiped = temp;

                Debug.Log("将装备" + gameObject.GetComponent<AddEquip>().equip.equipName + "装备上");

                //填充并切换面部照片
                drop.SetActive(false);
            }
            //被拖入的物体是拖拽物
            else if (drop.CompareTag("paper"))
            {
                // Both cards use their stored originalPos: the other card goes to where this drag
                // began, and this card goes to the other card's resting place.
                Debug.Log("paper");
                // 获取拖拽物当前位置
                Vector3 currentPos = drop.GetComponent<face_drag>().originalPos;
                // 获取交换目标位置
                Vector3 targetPos = originalPos;

                // 交换位置
                //将拖拽物位置赋值为被拖入拖拽物的位置
                drop.GetComponent<face_drag>().StartCoroutine(drop.GetComponent<face_drag>().move(targetPos));
                //将被拖入拖拽物的位置赋值为拖拽物的当前位置
                StartCoroutine(move(currentPos));

                //将拖拽物的装备状态和被拖拽物的装备状态交换
                bool temp = drop.GetComponent<AddEquip>().equip.isEquiped;
                Debug.Log("slot 装备状态：" + temp.ToString());

                drop.GetComponent<AddEquip>().equip.isEquiped = gameObject.GetComponent<AddEquip>().equip.isEquiped;
                Debug.Log("拖拽物装备状态：" + gameObject.GetComponent<AddEquip>().equip.isEquiped.ToString());

                gameObject.GetComponent<AddEquip>().equip.isEquiped = temp;
                Debug.Log("拖拽物装备状态：" + gameObject.GetComponent<AddEquip>().equip.isEquiped.ToString());
            }
            else
            {
                Debug.Log("no slot");
                // 恢复原始位置
                StartCoroutine(move(originalPos));
            }
        }
        else
        {
            Debug.Log("no slot");
            // 恢复原始位置
            StartCoroutine(move(originalPos));
        }


        // Restored on every path so the card can be picked up again.
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // Raised after every drop, whether or not anything was swapped, so the human bar is
        // refreshed.
        MainProgram.Instance.eventMgr.TriggerEvent("updateHumanBar");
    }


    /// <summary>
    /// 设置拖拽装备的位置
    /// </summary>
    /// <param name="eventData"></param>
    private void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, null, out globalMousePos))
        {
            rt.position = offset + globalMousePos;
        }
    }

    private void startMove(Vector3 target)
    {
        StartCoroutine(move(target));
    }

    /// <summary>
    /// 将装备移动到指定位置
    /// </summary>
    public IEnumerator move(Vector3 target)
    {

        Debug.Log( this.transform.name + "move to" + target.ToString());
        // Each move takes a new id; the loop stops as soon as another move or a drag raises
        // moveCount past it.
        int moveId = ++moveCount;
        // The target is recorded at once, so a later drop that returns the card home sends it
        // here.
        originalPos = target;
        //运动的持续时间（秒）
        float duration = 1f;
        //计时器作为t值，用来描述现在画面显示到哪里
        float timer = 0f;
        // The loop ends when the card arrives, when a newer move starts, or when time runs out.
        // Because the last iteration always runs with timer above 1, Lerp clamps t to 1 and the
        // card lands on the target unless it was interrupted.
        while (target != rt.position && timer <= duration && moveId == moveCount)
        {
            timer += Time.deltaTime;
            rt.position = Vector3.Lerp(rt.position, target, timer / duration);
            yield return null;
        }
    }
}
