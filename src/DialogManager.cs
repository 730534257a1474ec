/*
 * Drives the dialogue panel UI. It keeps a static instance, pools ten hidden option buttons under
 * buttonpanel, and listens for events that hide the buttons, start typing the current text and
 * close the panel. Space advances the dialogue by firing PlayNode, but only while the Printer is
 * not typing, so a line can't be skipped mid-print.
 */
using System.Collections.Generic;
using UnityEngine;
using XNode;
using Framework;
using TMPro;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
    public List<GameObject> toHide;
    public List<GameObject> toshow;

    public GameObject optionbutton;
    public GameObject buttonpanel;

    // 单例实例
    public static DialogManager instance;

    // UI 组件
    [SerializeField][Header("角色名")] public TextMeshProUGUI Name;         // 输入角色名称
    [SerializeField][Header("文本")] public TextMeshProUGUI Text;         // 输入对话内容

    // 添加 Image 组件引用
    [Header("图像选项")]
    public bool HideAvatarWhenShowingCG = true;
    public bool HighlightAvatar = true;
    [SerializeField]
    [Header("图像选项")]
    public CharacterImage[] Characterimage;
    [System.Serializable]
    public class CharacterImage// 必要变量，否则什么都改不了
    {
        public Image image;
        public imgTag imgTag;
    }
    public enum imgTag
    {
        avater, cg
    }


    [SerializeField]
    public GameObject[] button = null;
    /// <summary>
    /// 实现单例实例，保证DialogueManager的唯一实例
    /// </summary>
    private void Awake()
    {
        // Only the first instance becomes the static one, yet every instance still subscribes its
        // handlers below.
        if (instance == null)
        {
            instance = this;
        }
        MainProgram.Instance.eventMgr.AddListener("cleanButton", cleanButton);
        MainProgram.Instance.eventMgr.AddListener("printText", printText);
        MainProgram.Instance.eventMgr.AddListener("ClosePanel", ClosePanel);
    }

    void Start()
    {
        // Replaces any inspector array with ten fresh, inactive copies of optionbutton parented to
        // buttonpanel.
        button = new GameObject[10];
        for (int i = 0; i < button.Length; i++)
        {
            button[i] = createButton();
        }
    }

    /// <summary>
    /// 检测游戏中的玩家输入，用于继续对话
    /// </summary>
    void Update()
    {
        // 当对话框处于打印状态时，停止检测玩家输入
        if (Printer.instance.IsOnPrinting)
        {
            return;
        }

        // 监听空格按键，继续播放下一个对话节点
        if (Input.GetKeyDown(KeyCode.Space))
        {
            MainProgram.Instance.eventMgr.TriggerEvent("PlayNode");
        }

    }

    // 点击测试开始对话按钮后执行的操作
    public void GameStartPlay(string graphName)
    {

        MainProgram.Instance.dialogMgr.StartDialogue(graphName);

    }
    public GameObject createButton()
    {
        var button = Instantiate(optionbutton, buttonpanel.transform);
        button.SetActive(false);
        return button;
    }

    void cleanButton()
    {
        // Hides every child of buttonpanel, pooled buttons included, without destroying them, so
        // they can be reused.
        foreach (Transform item in buttonpanel.transform)
        {
            item.gameObject.SetActive(false);
        }
    }

    void printText()
    {
        // Reprints whatever Text already holds into the same component, so Text must be filled
        // before printText fires.
        Printer.instance.StartPrintText(Text.text, Text);
    }

    public void ClosePanel()
    {
        // Hiding runs before showing, so an object listed in both lists ends up active.
        foreach (var item in toHide)
        {
            item.SetActive(false);
        }
        foreach (var item in toshow)
        {
            item.SetActive(true);
        }
    }


}
