/*
 * Each enable starts the Printer typing into the child TextMeshProUGUI, using either info or the
 * text already there. GetFromInspecter wins if both flags are set.
 */
using TMPro;
using UnityEngine;

public class PrinterGetText : MonoBehaviour
{
    public string info;



    public bool GetFromInspecter;



    public bool GetFromTMP;


    private void OnEnable()
    {
        if (GetFromInspecter)
            Printer.instance.StartPrintText(info, GetComponentInChildren<TextMeshProUGUI>());
        else if (GetFromTMP)
        {
            Printer.instance.StartPrintText(GetComponentInChildren<TextMeshProUGUI>().text, GetComponentInChildren<TextMeshProUGUI>());
        }
        else Debug.Log("未选定");

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
