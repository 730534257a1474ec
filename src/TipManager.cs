/*
 * Shows and hides one hover tooltip. HoverTip components on UI elements call the shared
 * TipManager.Instance on pointer enter and exit, passing their own tipContent.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class TipManager : MonoBehaviour
{
    [Header("核心组件")]
    public GameObject tipCanvas;      // 提示框容器（需Canvas）
    public CanvasGroup canvasGroup;   // 用于透明度控制

    // 显示提示
    public void ShowTip(string content)
    {
        RectTransform panelRect = tipCanvas.GetComponent<RectTransform>();
        // Width is 20 units per character with the height unchanged; for example, a 5-character
        // tip gives width 100 and an empty string gives width 0.
        panelRect.sizeDelta = new Vector2(content.Length * 20 , panelRect.sizeDelta.y); // 水平改变

        tipText.text = content;
        canvasGroup.alpha = 1;  // 完全显示
        tipPanel.SetActive(true);
    }

    // 隐藏提示
    public void HideTip()
    {
        canvasGroup.alpha = 0;  // 完全隐藏
        tipPanel.SetActive(false);
    }
}

[RequireComponent(typeof(UnityEngine.EventSystems.UIBehaviour))]
public class HoverTip : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerEnterHandler, UnityEngine.EventSystems.IPointerExitHandler
{
    [Header("悬停提示文本")]
    public string tipContent = "我是描述";

    // 核心交互方法
    public void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // 当鼠标进入时显示提示
        if (TipManager.Instance != null)
            TipManager.Instance.ShowTip(tipContent);
    }

    // 当鼠标离开时隐藏提示
    public void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Hides whatever tip is showing, not just this element's.
        if (TipManager.Instance != null)
            TipManager.Instance.HideTip();
    }

    // 可选：允许外部动态修改提示内容
    public void UpdateTipContent(string newContent)
    {
        // Takes effect on the next pointer enter; a tip already on screen keeps its old text.
        tipContent = newContent;
    }
}
