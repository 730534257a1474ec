/*
 * A standalone typing drill: it shows a fixed sentence, advances through it one matching key at a
 * time, scores each hit, and colors the typed characters each frame. Hits raise a streak that
 * boosts later scores; a miss or a one-second pause without a hit resets it. The correct, wrong
 * and completion events let other components react, and completion fires only once.
 */
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class typing : MonoBehaviour
{
    [Header("默认文本")]
    public TMP_Text defaultText; // 显示文本的TMP组件
    [Header("文本颜色")]
    public Color targetCharColor = Color.yellow; // 已输入正确字符的颜色
    private string targetText = "The quick brown fox jumps over the lazy dog."; // 目标文本

    [Header("分数")]
    public TMP_Text scoreText; // 分数TMP组件
    [Header("连击数")]
    public TMP_Text streakText; // 连击TMP组件
    private int score = 0; // 当前分数
    private int streak = 0; // 当前连击数
    private int maxStreak = 0; // 历史最大连击数
    private float streakTime = 0; // 连击计时器
    private float streakCooldown = 1f; // 连击取消间隔

    private string playerInput = ""; // 玩家输入的字符串
    private int currentCharIndex = 0; // 当前输入到的字符索引
    private bool isGameOver = false; // 是否已结束

    // 事件
    public UnityEvent inputIsCorrect;
    public UnityEvent inputIsWrong;
    public UnityEvent onGameOver;

    private string ColorPrefix => $"<color=#{ColorUtility.ToHtmlStringRGBA(targetCharColor)}>";
    private const string ColorSuffix = "</color>";


    void Start()
    {
        defaultText.text = targetText;
    }

    void Update()
    {
        // The timer runs every frame and is reset only by a correct key, so pausing a full second
        // drops the streak even mid-word.
        streakTime += Time.deltaTime;
        if (streakTime >= streakCooldown)
            streak = 0;

        HandleKeyboardInput();
        scoreText.text = score.ToString(); // 显示分数
        streakText.text = streak.ToString(); // 显示连击数
        UpdateTextColor();
        CheckGameOver();
    }

    /// <summary>
    /// 处理键盘输入
    /// </summary>
    private void HandleKeyboardInput()
    {
        // After the last character nothing more is read, so keys pressed after completion earn
        // nothing.
        if (currentCharIndex >= targetText.Length) return;

        // 1. 检测本次输入的字符（支持一次按多个键）
        string inputStr = Input.inputString;
        if (inputStr.Length > 0)
        {
            // 2. 只检测第一个字符（简化逻辑，避免多键同时按）
            char targetChar = targetText[currentCharIndex];
            if (inputStr[0] == targetChar)
            {
                // The bonus uses the streak before this hit: the first hit scores 10, the fourth
                // in a row 10 + 3×10 = 40.
                score += 10 + streak * 10;
                streakTime = 0; // 重置计时器
                streak++; // 更新连击
                currentCharIndex++;
                inputIsCorrect.Invoke();
            }
            else
            {
                streak = 0;
                inputIsWrong.Invoke();
            }
        }
    }

    /// <summary>
    /// 更新文本颜色，标记已输入的字符
    /// </summary>
    private void UpdateTextColor()
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < targetText.Length; i++)
        {
            if (i < currentCharIndex)
                sb.Append($"{ColorPrefix}{targetText[i]}{ColorSuffix}");
            else
                sb.Append($"<color=white>{targetText[i]}</color>");
        }
        // The colored string overwrites the plain text set in Start from the first frame on.
        defaultText.text = sb.ToString();
    }

    /// <summary>
    /// 判断是否输入完成
    /// </summary>
    private void CheckGameOver()
    {
        // This condition stays true once the text is completed, so the flag lets it fire once.
        if (currentCharIndex >= targetText.Length && !isGameOver)
        {
            isGameOver = true;
            onGameOver.Invoke();
            Debug.Log("Congratulations! You've typed the entire text correctly!");
        }
    }
}
