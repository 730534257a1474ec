/*
 * Runs a typewriter-style intro conversation when the player enters this trigger, then hands over
 * to the turn state machine. InitDialogue resets to the first line and starts a coroutine that
 * appends one character every printSpeed seconds. Space is ignored while the conversation is
 * inactive or timeScale is 0; otherwise it completes the line being printed or advances to the
 * next. After the last line, EndDialogue hides the chat panel and shows the typing panel. It then
 * gives its NPC to TurnFSMManager, switches it to TurnStartState and toggles the hide and show
 * lists.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class startChat : MonoBehaviour
{

    public GameObject _panel;
    public GameObject typepanel;
    public TurnFSMManager ten;
    public NPC npc;
    public List<GameObject> hide;
    public List<GameObject> show;

    [Header("打印机效果参数")]
    [Tooltip("逐字显示的速度（秒/字），值越小越快")]
    public float printSpeed = 0.05f;
    [Tooltip("是否允许跳过打印机效果（按空格直接显示整句）")]
    public bool canSkipPrint = true;

    [Header("对话文本组件（拖拽赋值）")]
    [Tooltip("显示对话姓名的TextMeshPro组件")]
    public TMP_Text nameText;
    [Tooltip("显示对话内容的TextMeshPro组件")]
    public TMP_Text contentText;

    [Header("对话列表（在Inspector面板添加/编辑）")]
    public List<DialogueItem> dialogueList = new List<DialogueItem>();

    [System.Serializable]
    public struct DialogueItem
    {
        public string speakerName;
        [TextArea(2, 5)]
        public string dialogueContent;
    }

    private int currentDialogueIndex = 0;
    private Coroutine printCoroutine;
    private bool isPrinting = false;
    private bool isDialogueActive = false;

    void OnEnable()
    {
    }

    void Awake()
    {
        currentDialogueIndex = 0;
    }

    private void InitDialogue()
    {

        currentDialogueIndex = 0;
        isDialogueActive = true;
        // Stopping any running print first means re-entering the trigger mid-line restarts cleanly
        // from line one.
        StopPrintCoroutine();
        nameText.text = "";
        contentText.text = "";

        PlayCurrentDialogue();
    }

    void Update()
    {
        if (isDialogueActive == false || Time.timeScale == 0)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("1");
            OnSpaceDown();
        }
    }

    private void OnSpaceDown()
    {

        // The first press completes the current line; a second press advances to the next. Without
        // canSkipPrint a press is ignored until the line is printed.
        if (isPrinting && canSkipPrint)
        {
            StopPrintCoroutine();
            ShowFullDialogue(dialogueList[currentDialogueIndex]);
        }
        else if (!isPrinting)
        {
            currentDialogueIndex++;

            // With three lines, the press after line index 2 raises the index to 3 and ends the
            // conversation.
            if (currentDialogueIndex < dialogueList.Count)
            {
                PlayCurrentDialogue();
            }
            else
            {
                EndDialogue();
            }
        }
    }

    private void PlayCurrentDialogue()
    {
        // This guards an empty list: InitDialogue then prints nothing, and the first Space press
        // ends the conversation.
        if (currentDialogueIndex >= dialogueList.Count)
        {
            return;
        }

        DialogueItem currentDialogue = dialogueList[currentDialogueIndex];
        printCoroutine = StartCoroutine(PrintDialogueCoroutine(currentDialogue));
    }

    private IEnumerator PrintDialogueCoroutine(DialogueItem dialogue)
    {
        isPrinting = true;

        nameText.text = dialogue.speakerName;
        contentText.text = "";

        for (int i = 0; i < dialogue.dialogueContent.Length; i++)
        {
            contentText.text += dialogue.dialogueContent[i];
            // WaitForSeconds uses scaled time, so printing halts while timeScale is 0. For
            // example, 40 characters at 0.05 s take about 2 s.
            yield return new WaitForSeconds(printSpeed);
        }

        isPrinting = false;
        // Cleared when the line finishes, so StopPrintCoroutine does not try to stop a completed
        // coroutine.
        printCoroutine = null;
    }

    private void StopPrintCoroutine()
    {
        if (printCoroutine != null)
        {
            StopCoroutine(printCoroutine);
            printCoroutine = null;
        }
        isPrinting = false;
    }

    private void ShowFullDialogue(DialogueItem dialogue)
    {
        nameText.text = dialogue.speakerName;
        contentText.text = dialogue.dialogueContent;
    }

    private void EndDialogue()
    {
        isDialogueActive = false;
        isPrinting = false;

        _panel.SetActive(false);
        typepanel.SetActive(true);

        // The turn machine takes this component's NPC before the switch, so the new state starts
        // with this NPC in place.
        ten.npc = npc;
        ten.SwitchState(ten.TurnStartState);

        foreach (GameObject gameobj in hide)
        {
            gameobj.SetActive(false);
        }
        foreach (GameObject gameobj in show)
        {
            gameobj.SetActive(true);
        }

        nameText.text = "";
        contentText.text = "";
    }

    private void OnValidate()
    {
        Debug.Log($"当前对话总数：{dialogueList.Count} 句", this);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            InitDialogue();
        }
    }
}
