using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Typewriter: writes a text into its target one character every printSpeed seconds.
/// </summary>
public class Printer : MonoBehaviour
{
    public static Printer instance;

    [Tooltip("逐字显示的速度（秒/字）")]
    public float printSpeed = 0.05f;

    public bool IsOnPrinting { get; private set; }

    private Coroutine printCoroutine;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A print under way stops; IsOnPrinting stays true until the last character is written.
    /// </summary>
    public void StartPrintText(string text, TextMeshProUGUI target)
    {
        if (printCoroutine != null)
        {
            StopCoroutine(printCoroutine);
        }
        printCoroutine = StartCoroutine(PrintText(text, target));
    }

    IEnumerator PrintText(string text, TextMeshProUGUI target)
    {
        IsOnPrinting = true;
        target.text = "";
        for (int i = 0; i < text.Length; i++)
        {
            if (i > 0)
            {
                yield return new WaitForSeconds(printSpeed);
            }
            target.text += text[i];
        }
        IsOnPrinting = false;
        printCoroutine = null;
    }
}
