/*
 * Plays xNode dialogue graphs loaded from the "dia" bundle, one line per PlayNode call, driven
 * through EventMgr events. StartDialogue picks a graph and a node, and setCurrentNode resets index
 * to -1. Each PlayNode then steps index within a Content node or follows the "Out" port, and
 * afterwards shows a line, lays out option buttons or handles an EndNode. CurrentNode and index
 * are the shared state, and OnSelect and EndNode handling re-enter setCurrentNode, PlayNode or
 * StartDialogue. The parameterless StartDialogue resumes from GameSLMgr.saveData.
 */
using System.Xml.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using XNode;

namespace Framework
{
public class DialogueMgr : Mgr
{

    AssetBundle assetBundle;
    SpriteAtlas atlas;

    private Node CurrentNode;
    NodeGraph CurrentNodeGraph;
  public int index = 0;
    public DialogueMgr(MainProgram gameMain) : base(gameMain)
    { }
    public override void Awake()
    {

        MainProgram.Instance.eventMgr.AddListener("PlayNode", PlayNode);
        MainProgram.Instance.eventMgr.AddListener<Node>("setCurrentNode", setCurrentNode);
        // Registered as a parameterless action, so this binds the StartDialogue overload that
        // resumes from saveData.
        MainProgram.Instance.eventMgr.AddListener("startDialogue", StartDialogue);
        atlas = MainProgram.Instance.aBloaderMgr.getAsset("characterimg", "character") as SpriteAtlas;
    }
    // ========== 对话系统方法 ==========
    public void StartDialogue(string GraphName)
    {
        MainProgram.Instance.eventMgr.TriggerEvent("cleanButton");
        CurrentNodeGraph = GetGraph(GraphName);
        if (CurrentNodeGraph == null) return;
        Debug.Log("正在读取章节：" + CurrentNodeGraph.name);


        InitContentNode(CurrentNodeGraph);
        Debug.Log("初始化对话节点完成");

        setCurrentNode(GetStartNode(CurrentNodeGraph));
        Debug.Log("起始节点设置完成");

        PlayNode();
    }

    public void StartDialogue()
    {
        CurrentNodeGraph = GetGraph(MainProgram.Instance.gameSLMgr.saveData.GraphName);
        if (CurrentNodeGraph == null) return;
        Debug.Log("正在读取章节：" + CurrentNodeGraph.name);
        Node startNode = GetNode(CurrentNodeGraph, MainProgram.Instance.gameSLMgr.saveData.graphNode);
        MainProgram.Instance.eventMgr.TriggerEvent("cleanButton");
        InitContentNode(CurrentNodeGraph);
        setCurrentNode(startNode);
        index = MainProgram.Instance.gameSLMgr.saveData.DialogIndex-1;
        PlayNode();
    }


    public void PlayNode()
    {
        Debug.Log("播放节点");
        Node beforenode = CurrentNode;
        CurrentNode = CheckNodeUpdate(index, CurrentNode);
        index += (CurrentNode == beforenode) ? 1 : -index;
        // If the Out port was unconnected, CurrentNode is now null and no branch runs.
        if ( CurrentNode is Content)
        {
            playContent( CurrentNode as Content, index);
            MainProgram.Instance.eventMgr.TriggerEvent("printText");
            return;
        }
        else if (CurrentNode is Options)
        {
            playOption(CurrentNode as Options);
        }
        else if (CurrentNode is EndNode)
        {
            // The next graph is checked for every end type, so a missing graph returns here after
            // GetGraph has fired ClosePanel.
            if (GetGraph((CurrentNode as EndNode).nextGraph) == null) return;
            if ((CurrentNode as EndNode).endType == EndType.playNextNow)
            {
                StartDialogue((CurrentNode as EndNode).nextGraph);
            }
            else if ((CurrentNode as EndNode).endType == EndType.pause)
            {
                Debug.Log("对话暂停，等待下一次触发");
            }
            else
            {
                // Reached by fadeout, black, none and Action.
                MainProgram.Instance.eventMgr.TriggerEvent("triggerend");
            }
        }


    }

    public void playContent(Content content, int index)
    {
        // Fields are shown name, sprite tag, image slot and text. Example: "A:happy:0:Hi" shows A,
        // puts sprite happy in slot 0 and shows Hi, and a colon inside the text would cut it
        // short.
        var fields = content.Dialogues[index].Split(':');
        DialogManager.instance.Name.text = fields[0];
        DialogManager.instance.Characterimage[int.Parse(fields[2])].image.sprite = GetCharacterImg(fields[1]);
        DialogManager.instance.Text.text = fields[3];
    }

    /// <summary>
    /// Needs at least as many buttons as options. A button's earlier listeners are taken off
    /// before the new one is added.
    /// </summary>
    public void playOption(Options option)
    {
        int i = 0;
        foreach (var item in option.options)
        {
            var button= DialogManager.instance.button[i];
            button.SetActive(true);
            button.GetComponentInChildren<TextMeshProUGUI>().text = item;
            button.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            // button is declared inside the loop, so each handler captures its own button.
            button.GetComponentInChildren<Button>().onClick.AddListener(()=>OnSelect(option, button));
         
            i++;
        }
    }
    /// <summary>
    /// The sibling index of the clicked button picks the "options N" port, so button order must
    /// match option order. The buttons are cleared before the next node plays, so an Options node
    /// keeps its own; an unconnected port only clears them.
    /// </summary>
    void OnSelect(Options options, GameObject button)
    {
        var index = button.GetComponentInChildren<Button>().transform.GetSiblingIndex();
        var nextNodePort = options.GetOutputPort($"options {index}");
        MainProgram.Instance.eventMgr.TriggerEvent("cleanButton");
        if (nextNodePort.IsConnected)
        {
            MainProgram.Instance.eventMgr.TriggerEvent<Node>("setCurrentNode", nextNodePort.Connection.node);
            MainProgram.Instance.eventMgr.TriggerEvent("PlayNode");
        }
    }
    /// <summary>
    /// 获取起始节点
    /// </summary>
    
    public Node GetStartNode(NodeGraph nodeGraph)
    {

        
        foreach (var node in nodeGraph.nodes)
        {
            if (node is StartNode)
            {
                Debug.Log("找到起始节点");
                return node; // 找到起始节点
            }
        }
        Debug.LogError("未找到起始节点");
        return null; // 如果没有找到起始节点，返回null

    }
    /// <summary>
    /// 根据当前节点找下一个节点
    /// </summary>
    /// <param name="currentNode"></param>
    /// <returns></returns>
    public Node GetNextNode(Node currentNode)
    {
        // A missing or unconnected "Out" port yields null.
        NodePort nextPort = currentNode.GetOutputPort("Out");
        if (nextPort!=null &&nextPort.IsConnected)
        {
            return nextPort.Connection.node;
        }
        Debug.Log("对话结束");
        return null;
    }
    /// <summary>
    /// 检测是否需要下一节点
    /// </summary>
    /// <param name="index"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    public Node CheckNodeUpdate(int index, Node node)
    {
        if (node is Content)
        {
            
            // index is the line just shown, so the node ends once index reaches Count - 1. With an
            // empty list, -1 >= -1 moves on at once.
            if (index >= (node as Content).Dialogues.Count-1)
            {

                return  GetNextNode(node); // 如果是最后一条对话，返回下一个节点
            }
            return node; // 否则返回当前节点
        }
       
        return node;
    }
    /// <summary>
    /// 设置起始节点
    /// </summary>
    /// <param name="node"></param>
    private void setCurrentNode(Node node)
    {
        if (node is StartNode)
        {
            Debug.Log("起始节点，获取下一个节点");
            node = GetNextNode(node);
        }
        index = -1;
        CurrentNode = node;
        Debug.Log("当前节点设置为：" + CurrentNode.name);
    }
    public Node getCurrentNode() => CurrentNode;


    public void InitContentNode(NodeGraph nodeGraph)
    {
        foreach (var node in nodeGraph.nodes)
        {
            // Runs on every Content node each time a graph starts, before any line plays.
            if(node is Content)
            {
                  ( node as Content).ReadFile();
            }
        }
    }



    public NodeGraph GetGraph(string GraphName)
    {
        
        // graph is null when the asset is missing or is not a NodeGraph, and both cases fire
        // ClosePanel.
        var graph= MainProgram.Instance.aBloaderMgr.getAsset("dia", GraphName) as NodeGraph;
            
        if (graph != null)
        {
            Debug.Log("找到" + GraphName);
            return graph;
        }
        else
        {
            Debug.LogError("未找到" + GraphName);
            MainProgram.Instance.eventMgr.TriggerEvent("ClosePanel");
            return null;
        }
    }

    public Node GetNode(NodeGraph nodeGraph, string NodeName)
    {
        foreach (var node in nodeGraph.nodes)
        {
            // Only Content nodes are searched, matched by Info against the saved node name.
            if (node is Content && (node as Content).Info == NodeName)
            {
                return node;
            }
        }
        Debug.LogError("未找到" + NodeName);
        return null ;
    }

    public Sprite GetCharacterImg(string imgTag)
    {
        // "-" is mapped to the sprite "-_0", and every other tag is used as the sprite name
        // unchanged.
        if (imgTag == "-") return atlas.GetSprite("-_0");
        return atlas.GetSprite(imgTag);
}
}
}
