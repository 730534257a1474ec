/*
 * Button hook whose ShowText sets the label of the first child TextMeshProUGUI.
 */
using Framework;
using TMPro;
using UnityEngine;

// 用于接入按钮插件的事件系统
public class OptionEvent : MonoBehaviour
{
    public void OnClick()
    {

    }
    void ShowText(string text)
    {

        gameObject.GetComponentInChildren<TextMeshProUGUI>().text = text;


    }
}
