using System.Collections.Generic;
using UnityEngine;
using XNode;

// 对话内容节点，DialogueMgr逐行播放；每行格式为 "name:portraitTag:slot:text"
[CreateNodeMenu("Content")]
public class Content : Node
{
    /// <summary>
    /// Name that GetNode and save slots look for.
    /// </summary>
    public string Info;
    public TextAsset textAsset;
    public List<string> Dialogues;

    // 输入端口
    [Input]
    public float In;
    // 输出端口
    [Output]
    public float Out;

    /// <summary>
    /// Fills Dialogues with the non-empty lines of textAsset.
    /// </summary>
    public void ReadFile()
    {
        Dialogues = new List<string>();
        foreach (var line in textAsset.text.Split('\n'))
        {
            if (line.Trim().Length > 0)
            {
                Dialogues.Add(line.TrimEnd('\r'));
            }
        }
    }
}
