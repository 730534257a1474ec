/*
 * Singleton that owns a tooltip panel, which tracks the mouse while shown, and toggles two panels
 * in response to events. Awake keeps only the first instance, caches the panel's RectTransform and
 * this object's Canvas, and calls HideTip. It then registers the setFlowPanelActive and
 * setequipActive listeners. Each frame, while the panel is active, the mouse position is converted
 * into the Canvas's local space and offset by mouseOffset.
 */
using UnityEngine;
using TMPro;
using Framework;

public partial class TipManager : MonoBehaviour
{
    // 全局单例
    public static TipManager Instance { get; private set; }

    [Header("提示框引用")]
    public GameObject tipPanel;       // 脚本创建的GameObject
    public TextMeshProUGUI tipText;   // 提示文本

    [Header("跟随鼠标配置")]
    public Vector2 mouseOffset; // 跟随偏移量

    [Header("分割面板")]
    public Transform flow_panel;         // 流

    [Header("身体面板")]
    public Transform equip_panel;         // 身体

    private RectTransform tipRect;
    private Canvas canvas;

    private void Awake()
    {
        // 单例初始化
        if (Instance != null && Instance != this)
        {
            // A second instance destroys its own GameObject and returns before registering
            // listeners, so each event is handled once.
            Destroy(gameObject);
            return;
        }
        Instance = this;

        // 初始化引用
        tipRect = tipPanel.GetComponent<RectTransform>();
        canvas = GetComponent<Canvas>();

        // 初始隐藏提示框
        HideTip();

        MainProgram.Instance.eventMgr.AddListener<bool>("setFlowPanelActive", setFlowPanelActive);
        MainProgram.Instance.eventMgr.AddListener<bool>("setequipActive", setequipActive);
    }

    private void Update()
    {
        // 提示框激活时，才跟随鼠标
        if (tipPanel.activeSelf)
        {
            FollowMouse();
        }
    }

    // 跟随鼠标
    private void FollowMouse()
    {
        Vector2 mousePos;
        // 计算鼠标在Canvas内的局部坐标（兼容Screen Space/World Space Canvas）
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            Input.mousePosition,
            canvas.worldCamera,
            out mousePos
        );

        // 应用偏移
        tipRect.localPosition = mousePos + mouseOffset;
    }

    private void setFlowPanelActive(bool active)
    {
        flow_panel.gameObject.SetActive(active);
    }

    private void setequipActive(bool active)
    {
        equip_panel.gameObject.SetActive(active);
    }

}
