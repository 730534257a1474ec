/*
 * Holds one option icon's text and to_type, set by TurnFSMManager.GenerateOptionIcons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
    public string optionContent;
    public string to_type;


    public string GetOptionContent() { return optionContent; }
    public string GetToType() { return to_type; }

    public void OnClick()
    {
    }
}
